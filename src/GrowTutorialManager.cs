/*
 * Shows one-time tutorial dialogs on the onBoot, onFinishEat and onStartWatchMode notifications.
 * Each is guarded by a saved GrowSaveKey flag that is set before the dialog is queued, so it
 * appears once. GrowModel.reset clears these flags, so the tutorials repeat after a reset. The
 * full-stomach tutorial chains two dialogs; the last click schedules push reminders and, three
 * seconds later, queues a walk suggestion.
 */
using GrowPackage;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Tack;

namespace GrowPackage
{
	public class GrowTutorialManager : MonoBehaviour {
		GrowModel growModel;

		void Awake()
		{
			growModel = FindObjectOfType<GrowModel> ();
			NotificationCenter.DefaultCenter.AddObserver (this, "onBoot");
			NotificationCenter.DefaultCenter.AddObserver (this, "onFinishEat");
			NotificationCenter.DefaultCenter.AddObserver (this, "onStartWatchMode");
		}

		void onBoot()
		{
			if (!SaveWrapper.getBool (GrowSaveKey.TUTO_FIRST_DESC)) {
				SaveWrapper.setBool (GrowSaveKey.TUTO_FIRST_DESC, true);
				GrowDialogManager.Dialog dialog = new GrowDialogManager.Dialog ();
				dialog.message = "这头大家伙照顾起来非常简单！首先请给它喂食看看~";
				GrowDialogManager.Instance.addTail (dialog);
				return;
			}
		}

		void onFinishEat()
		{
			// Returning here means the first meal never also triggers the full-stomach tutorial,
			// which can only appear on a later meal.
			if (!SaveWrapper.getBool (GrowSaveKey.TUTO_FIRST_FOOD)) {
				SaveWrapper.setBool (GrowSaveKey.TUTO_FIRST_FOOD, true);
				GrowDialogManager.Dialog dialog = new GrowDialogManager.Dialog ();
				dialog.message = "这大个子吃了我们仍给它的水果呢！就像这样，多给它喂一些吃的吧！";
				GrowDialogManager.Instance.addTail (dialog);
				return;
			}

			// Uses the same 99 threshold as GrowNoticeManager's full message.
			if (!SaveWrapper.getBool (GrowSaveKey.TUTO_FIRST_FULL) && growModel.param.fullness > 99.0f) {
				SaveWrapper.setBool (GrowSaveKey.TUTO_FIRST_FULL, true);
				GrowDialogManager.Dialog dialog = new GrowDialogManager.Dialog ();
				dialog.message = "大象的肚子变得鼓鼓地了！请至少每4天给它喂食1次哦！";
				// The follow-up dialog is queued only when this one is clicked, and its own click
				// passes the current param to GrowPush.
				dialog.onClick = (res) => {
					GrowDialogManager.Dialog _dialog = new GrowDialogManager.Dialog();
					_dialog.message = "它肚子饿了时会通知你的！(不确定有没有此功能)";
					_dialog.onClick = (_res) => {
						GrowPush.setGrowNotifications(growModel.param);

						_osanpoDialog();
					};

					GrowDialogManager.Instance.addTail(_dialog);
				};
				GrowDialogManager.Instance.addTail (dialog);
				return;
			}
		}

		void onStartWatchMode()
		{
			if (!SaveWrapper.getBool (GrowSaveKey.TUTO_FIRST_WATCH_MODE)) {
				SaveWrapper.setBool (GrowSaveKey.TUTO_FIRST_WATCH_MODE, true);
				GrowDialogManager.Dialog dialog = new GrowDialogManager.Dialog ();
				dialog.message = "在散步模式下您能够自己控制大象的行走！快来陪它一起散散步吧！";
				GrowDialogManager.Instance.addTail (dialog);
				return;
			}
		}

		void _osanpoDialog()
		{
			StartCoroutine (_wait (3.0f, () => {
				GrowDialogManager.Dialog _dialog = new GrowDialogManager.Dialog();
				_dialog.message = "大块头吃饱啦。不妨再陪它一起散散步吧？";

				GrowDialogManager.Instance.addTail(_dialog);
			}));
		}

		IEnumerator _wait(float time, System.Action callback)
		{
			yield return new WaitForSeconds (time);
			callback ();
		}
	}
}
