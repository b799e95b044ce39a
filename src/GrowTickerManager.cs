/*
 * Shows queued ticker messages one at a time on a button loaded from the UIs/TickerButton resource
 * and placed under the scene's Canvas. addHead and addTail queue a Ticker and call _check, which
 * starts the next one only when none is current. Each ticker slides in for 0.5 s, stays 3 s,
 * slides out for 0.5 s, and after another 1 s current is cleared and _check shows the next, so
 * each takes about five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Tack;
using UnityEngine.UI;
using uTools;

namespace GrowPackage
{
	public class GrowTickerManager : SingletonMonoBehaviour<GrowTickerManager> {
		public class Ticker {
			public string id;
			public Sprite sprite;
			public string message;
			public System.Action onClick;
		}

		float CANVAS_WIDTH = 640;
		/// <summary>
		/// Waiting tickers; current is the one on screen and stays set until its hide sequence
		/// ends.
		/// </summary>
		List<Ticker> tasks = new List<Ticker>();
		Ticker current;

		Transform canvas;
		Transform tickerButton;
		Transform icon;

		RectTransform tickerButtonRect;
		Vector3 tickerButtonPos;
		Vector3 tickerButtonSize;
		Button  tickerButtonUI;
		Image   iconUI;
		Text    tickerTextUI;

		void Awake()
		{
			canvas       = GameObject.Find ("Canvas").transform;
			tickerButton = _instantiate ().transform;
			tickerButton.gameObject.SetActive (false);
			icon         = tickerButton.FindChild ("Icon");


			// worldPositionStays false keeps the prefab's local layout under the canvas.
			tickerButton.SetParent (canvas, false);

			tickerButtonRect = tickerButton.GetComponent<RectTransform> ();
			// The button rests at x = CANVAS_WIDTH, and tickerButtonPos keeps that point as where
			// each slide starts and ends.
			tickerButtonRect.localPosition = new Vector2 (CANVAS_WIDTH, tickerButtonRect.localPosition.y);
			tickerButtonPos   = tickerButtonRect.localPosition;
			tickerButtonSize = tickerButtonRect.sizeDelta;
			tickerButtonUI = tickerButton.GetComponent<Button> ();
			iconUI         = icon.GetComponent<Image> ();

			tickerTextUI = tickerButton.FindChild ("Text").GetComponent<Text> ();
		}

		public static Ticker create()
		{
			return new Ticker ();
		}

		public void addTail(Ticker ticker)
		{
			tasks.Add (ticker);
			_check ();
		}

		public void addHead(Ticker ticker)
		{
			// Goes ahead of waiting tickers but never interrupts the current one.
			tasks.Insert (0, ticker);
			_check ();
		}

		GameObject _instantiate()
		{
			GameObject prefab = Resources.Load<GameObject> ("UIs/TickerButton");
			return Instantiate (prefab);
		}

		void _check()
		{
			// current acts as the lock that keeps two tickers from showing at once.
			if (current != null || tasks.Count == 0) {
				return;
			}

			current = tasks [0];
			tasks.RemoveAt (0);

			_show ();
		}

		void _show()
		{
			tickerButton.gameObject.SetActive (true);
			Ticker ticker = current;
			tickerTextUI.text = ticker.message;

			if (ticker.sprite != null) {
				iconUI.sprite = ticker.sprite;
				icon.gameObject.SetActive (true);
			} else {
				iconUI.sprite = null;
				icon.gameObject.SetActive (false);
			}

			// A ticker with no onClick leaves the button disabled, so it does not respond to taps.
			tickerButtonUI.enabled = true;

			if (ticker.onClick == null) {
				tickerButtonUI.enabled = false;
			}

			// Clearing old listeners keeps earlier tickers' handlers from firing; the new listener
			// captures this ticker.
			tickerButtonUI.onClick.RemoveAllListeners ();
			tickerButtonUI.onClick.AddListener (() => {
				if (ticker.onClick != null) {
					ticker.onClick();
				}
			});

			StartCoroutine(_showAnimation(() => {
				StartCoroutine(_wait(3.0f, () => {
					_hide ();
				}));
			}));
		}

		void _hide()
		{
			StartCoroutine(_hideAnimation(() => {
				StartCoroutine(_wait(1.0f, () => {
					tickerButton.gameObject.SetActive (false);
					current = null;
					_check ();
				}));
			}));
		}

		IEnumerator _showAnimation(System.Action callback)
		{
			float anime_time = 0.5f;
			Vector3 pos  = tickerButtonPos;
			Vector3 size = tickerButtonSize;

			// Centres the button horizontally: with a width of 400 the target x is 320 - 200 =
			// 120.
			float to_x = CANVAS_WIDTH/2 - size.x/2;

			// Needs a uTweenPosition on the prefab; Reset before setting from and to restarts it
			// for each ticker.
			uTweenPosition tw = tickerButton.GetComponent<uTweenPosition> ();
			tw.Reset ();
			tw.from.x = pos.x;
			tw.from.y = pos.y;
			tw.to.x   = to_x;
			tw.to.y   = tw.from.y;
			tw.duration = anime_time;
			tw.easeType = uTools.EaseType.easeOutBack;
			tw.Play(PlayDirection.Forward);

			// The wait matches the tween duration, so the callback fires when the slide ends.
			yield return new WaitForSeconds (anime_time);
			callback ();
		}

		IEnumerator _hideAnimation(System.Action callback)
		{
			float anime_time = 0.5f;
			Vector3 pos  = tickerButtonPos;
			Vector3 size = tickerButtonSize;

			float from_x = CANVAS_WIDTH/2 - size.x/2;

			uTweenPosition tw = tickerButton.GetComponent<uTweenPosition> ();
			tw.Reset ();
			tw.from.x = from_x;
			tw.from.y = pos.y;
			tw.to.x   = pos.x;
			tw.to.y   = tw.from.y;
			tw.duration = anime_time;
			tw.easeType = uTools.EaseType.easeInBack;
			tw.Play(PlayDirection.Forward);

			yield return new WaitForSeconds (anime_time);
			callback ();
		}

		IEnumerator _wait(float time, System.Action callback)
		{
			yield return new WaitForSeconds (time);
			callback ();
		}
	}
}
