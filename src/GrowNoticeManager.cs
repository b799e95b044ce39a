/*
 * Listens for onBoot and onFinishEat and turns the GrowModel state at that moment into ticker
 * messages, adding an interstitial ad five seconds after a meal that leaves the pet nearly full.
 */
using GrowPackage;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Tack;
using TackAD;

namespace GrowPackage
{
	public class GrowNoticeManager : MonoBehaviour {
		GrowModel growModel;

		void Awake()
		{
			growModel = FindObjectOfType<GrowModel> ();
			NotificationCenter.DefaultCenter.AddObserver (this, "onBoot");
			NotificationCenter.DefaultCenter.AddObserver (this, "onFinishEat");
		}


		void onBoot()
		{
			// A dead pet gets no boot messages.
			if (growModel.param.isDead) {
				return;
			}
			
			// A last_size of 0 means no earlier size was saved, and growth must exceed 0.01 to be
			// reported. When no ticker is showing, this one is displayed at once and the hunger
			// message below, though added at the head, waits behind it.
			if (growModel.param.last_size > 0 && (growModel.param.size - growModel.param.last_size) > 0.01f) {
				float value = growModel.param.size - growModel.param.last_size;
				GrowTickerManager.Ticker ticker = new GrowTickerManager.Ticker ();
				ticker.message = "比上次见它时重了" + value.ToString () + GrowDefine.SIZE_UNIT + "！";
				GrowTickerManager.Instance.addHead (ticker);
			}

			if (growModel.param.fullness < 50) {
				GrowTickerManager.Ticker ticker = new GrowTickerManager.Ticker ();
				ticker.message = "它肚子好像饿扁了。";
				GrowTickerManager.Instance.addHead (ticker);
			}
		}

		void onFinishEat()
		{
			if (growModel.param.fullness > 99.0f) {
				GrowTickerManager.Ticker ticker = new GrowTickerManager.Ticker ();
				ticker.message = "它似乎因为吃饱了而变得很高兴！";
				GrowTickerManager.Instance.addHead (ticker);

				// The coroutine runs on this component, so it stops if the object is disabled or
				// destroyed before the five seconds pass.
				StartCoroutine(_wait (5.0f, () => {
					ADService.Instance.showInterstitial();
				}));
			}
		}

		IEnumerator _wait(float time, System.Action callback)
		{
			yield return new WaitForSeconds (time);
			callback ();
		}
	}
}
