/*
 * Stores the sound mute flag, which defaults to unmuted, applies it to AudioService when it is
 * set, and posts onChangeGrowSetting so observers can update.
 */
using GrowPackage;
using UnityEngine;
using Tack;

namespace GrowPackage
{
	public class GrowSettingManager : SingletonMonoBehaviour<GrowSettingManager> {

		public bool isMute()
		{
			return SaveWrapper.getBool (GrowSaveKey._SOUND_MUTE_SETTING, false);
		}

		public void setIsMute(bool flag)
		{
			AudioService.Instance.SetMuteMode (flag);
			// Saved under an underscore key, so GrowModel.reset leaves it in place.
			SaveWrapper.setBool (GrowSaveKey._SOUND_MUTE_SETTING, flag);
			_notify ();
		}

		void _notify()
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "onChangeGrowSetting");
		}
	}
}
