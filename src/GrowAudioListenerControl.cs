using UnityEngine;
using Tack;

namespace GrowPackage {
	public class GrowAudioListenerControl: MonoBehaviour {
		AudioListener auidoListener;

		void Awake() {
			auidoListener = GetComponent<AudioListener>();
			// Mute state is applied once here and again whenever "onChangeGrowSetting" is posted.
			if ( SingletonMonoBehaviour<GrowSettingManager>.Instance.isMute() ) {
				auidoListener.enabled = false;
			}
			NotificationCenter.DefaultCenter.AddObserver( this, "onChangeGrowSetting" );
		}

		void onChangeGrowSetting() {
			auidoListener = GetComponent<AudioListener>();
			// Re-enables first so that unmuting turns the listener back on.
			auidoListener.enabled = true;
			if ( SingletonMonoBehaviour<GrowSettingManager>.Instance.isMute() ) {
				auidoListener.enabled = false;
			}
		}
	}

}
