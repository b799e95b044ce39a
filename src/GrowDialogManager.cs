/*
 * Queues dialogs and shows them one at a time in a single view built from a prefab under the
 * scene's canvas. Each frame, Update takes the next task only when no dialog is current. The
 * current slot is cleared only after the hide animation ends, so the next dialog waits for it.
 * Button listeners are attached per dialog in _show and all removed in _hide, so handlers do not
 * carry over to the next dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Tack;
using System;
using UnityEngine.UI;
using uTools;

namespace GrowPackage {

	public class GrowDialogManager : SingletonMonoBehaviour<GrowDialogManager> {

		List<Dialog> tasks = new List<Dialog>();
		Dialog current;

		Transform canvas;
		Transform dialogView;

		Transform container;
		Transform singleButtons;
		Transform selectButtons;

		uTweenScale tw;

		Image dialogViewImage;
		Text messageText;

		Button singleYesButton;
		Button selectYesButton;
		Button selectNoButton;

		Text singleYesButtonText;
		Text selectYesButtonText;
		Text selectNoButtonText;


		void Awake() {

			// Requires an object named "Canvas" in the scene at wake.
			canvas = GameObject.Find("Canvas").transform;
			dialogView = _instantiate().transform;

			dialogView.SetParent(canvas, false);

			container = dialogView.FindChild("Container");
			singleButtons = container.FindChild("SingleButtons");
			selectButtons = container.FindChild("SelectButtons");

			tw = container.GetComponent<uTweenScale>();
			tw.enabled = false;

			dialogViewImage = dialogView.GetComponent<Image>();
			messageText = container.FindChild("MessageFrame/MessageText").GetComponent<Text>();

			singleYesButton = singleButtons.FindChild("YesButton").GetComponent<Button>();

			selectYesButton = selectButtons.FindChild("YesButton").GetComponent<Button>();
			selectNoButton = selectButtons.FindChild("NoButton").GetComponent<Button>();

			singleYesButtonText = singleButtons.FindChild("YesButton/Text").GetComponent<Text>();
			selectYesButtonText = selectButtons.FindChild("YesButton/Text").GetComponent<Text>();
			selectNoButtonText = selectButtons.FindChild("NoButton/Text").GetComponent<Text>();

			// Setting the index to the child count moves the view to the end of the canvas, so it
			// draws over earlier siblings; _show repeats this for anything added since.
			dialogView.SetSiblingIndex(canvas.transform.childCount);
		}
		
		void Update() {
			_check();
		}

		public static Dialog create() {
			return new Dialog();
		}

		public void addTail( Dialog task ) {
			tasks.Add(task);
		}

		/// <summary>
		/// Puts the dialog next in line; it does not replace one already on screen.
		/// </summary>
		public void addHead( Dialog task ) {
			tasks.Insert(0, task);
		}

		GameObject _instantiate() {
			GameObject prefab = Resources.Load<GameObject>("UIs/DialogView");
			return Instantiate(prefab);
		}

		void _check() {

			if (current != null) {
				return;
			}
			if (tasks.Count == 0) {
				return;
			}
			
			// Taking and removing the head keeps the order first-in first-out, with items from
			// addHead jumping the queue.
			current = tasks[0];
			tasks.RemoveAt(0);
			_show();

		}

		void _show() {

			// The click lambdas capture this local, so each handler reports to the dialog it was
			// shown for.
			Dialog task = current;
			
			messageText.text = task.message;

			switch( task.type ) {
			case TYPE.SINGLE:

				singleButtons.gameObject.SetActive(true);
				selectButtons.gameObject.SetActive(false);
				singleYesButtonText.text = task.yesButton;

				singleYesButton.onClick.AddListener(() => { 

					// Hiding runs before the callback, so a dialog that the callback queues
					// appears only after the hide finishes.
					_hide();

					if (task.onClick != null) {
						task.onClick(true);
					}

				});

				break;
			case TYPE.SELECT:

				singleButtons.gameObject.SetActive(false);
				selectButtons.gameObject.SetActive(true);
				selectYesButtonText.text = task.yesButton;
				selectNoButtonText.text = task.noButton;

				selectYesButton.onClick.AddListener(() => {

					_hide();

					if (task.onClick != null) {
						task.onClick(true);
					}

				});

				selectNoButton.onClick.AddListener(() => { 

					_hide();

					if (task.onClick != null) {
						task.onClick(false);
					}

				});

				break;

			}

			dialogView.SetSiblingIndex(canvas.transform.childCount);
			// _hide switches this image off again when the close animation starts.
			dialogViewImage.enabled = true;

			_showAnimation();
		}

		void _hide() {

			singleYesButton.onClick.RemoveAllListeners();
			selectYesButton.onClick.RemoveAllListeners();
			selectNoButton.onClick.RemoveAllListeners();

			dialogViewImage.enabled = false;

			StartCoroutine(_hideAnimation( delegate {
				current = null;
			} ));

		}

		void _showAnimation() {

			float anime_time = 0.5f;
			tw.Reset();
			tw.from.x = 0f;
			tw.from.y = 0f;
			tw.to.x = 1f;
			tw.to.y = 1f;
			tw.duration = anime_time;
			tw.easeType = uTools.EaseType.easeOutBounce;
			tw.Play(PlayDirection.Forward);

		}

		IEnumerator _hideAnimation( Action callback ) {

			float anime_time = 0.5f;
			tw.Reset();
			tw.from.x = 1f;
			tw.from.y = 1f;
			tw.to.x = 0f;
			tw.to.y = 0f;
			tw.duration = anime_time;
			tw.easeType = uTools.EaseType.easeInBack;
			tw.Play(PlayDirection.Forward);
			// Waits as long as the tween runs before clearing current, which lets the next queued
			// dialog appear.
			yield return new WaitForSeconds(anime_time);
			callback();

		}

		IEnumerator _wait(float time, Action callback) {

			yield return new WaitForSeconds(time);
			callback();
		}

		public class Dialog {
			public string id;
			public TYPE type;
			public string message = "message text";
			public string yesButton = "OK";
			public string noButton = "NO";
			public Action<bool> onClick;
		}

		/// <summary>
		/// SINGLE shows one button that always reports true; SELECT reports true for yes and false
		/// for no.
		/// </summary>
		public enum TYPE {
			SINGLE,
			SELECT,
		}

	}

}
