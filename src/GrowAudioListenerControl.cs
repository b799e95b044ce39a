/*
 * Turns the attached audio listener off whenever the setting manager reports mute, checking once
 * at wake and again on each settings-change notification.
 */
using UnityEngine;
using Tack;

namespace GrowPackage {
	public class GrowAudioListenerControl: MonoBehaviour {
		AudioListener audioListener;

		void Awake() {
			audioListener = GetComponent<AudioListener>();
			if ( SingletonMonoBehaviour<GrowSettingManager>.Instance.isMute() ) {
				audioListener.enabled = false;
			}
			NotificationCenter.DefaultCenter.AddObserver( this, "onChangeGrowSetting" );
		}

		void onChangeGrowSetting() {
			audioListener = GetComponent<AudioListener>();
			// Re-enabling first lets an unmute turn the sound back on.
			audioListener.enabled = true;
			if ( SingletonMonoBehaviour<GrowSettingManager>.Instance.isMute() ) {
				audioListener.enabled = false;
			}
		}
	}

}
