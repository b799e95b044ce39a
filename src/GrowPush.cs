/*
 * Replaces all scheduled local notifications with up to three fullness reminders, timed for when
 * the current fullness would decay to 50, 20 and 10 points at the rate GrowModel uses.
 */
using GrowPackage;
using UnityEngine;

namespace GrowPackage
{
	public class GrowPush : MonoBehaviour {
		public static void setGrowNotifications(GrowModel.Param param)
		{
			// Clearing first keeps repeated calls from stacking reminders.
			Tack.LocalPushWrapper.clear ();
			_setFullnessNotifications (param.fullness, GrowDefine.FULLNESS_SPAN);
		}

		static void _setFullnessNotifications(float current, float base_time)
		{
			float timing = 50;
			int min = _makeMinutes (current, base_time, timing);

			if (min > 0) {
				Tack.LocalPushWrapper.setNotification (
					_makeNotification ("ぞうが呼んでいます", "りんご食べたいな", min)
				);
			}


			timing = 20;
			min = _makeMinutes (current, base_time, timing);

			if (min > 0) {
				Tack.LocalPushWrapper.setNotification (
					_makeNotification ("ぞうが呼んでいます", "おなかすいたよ", min)
				);
			}

			timing = 10;
			min = _makeMinutes (current, base_time, timing);

			if (min > 0) {
				Tack.LocalPushWrapper.setNotification (
					_makeNotification ("ぞうが呼んでいます", "死にそうです。どうかエサを・・・", min)
				);
			}
		}


		static Tack.LocalPushWrapper.Notification _makeNotification(string title, string message, int minutes)
		{
			Tack.LocalPushWrapper.Notification not = Tack.LocalPushWrapper.create ();
			not.title   = title;
			not.message = message;
			not.minutes = minutes;

			return not;
		}

		/// <summary>
		/// Treats base_time as the seconds needed to lose 100 points. Example: base_time 6000 gives
		/// 60 s per point; current 80 and timing 50 leave 30 points, so 1800 s, which is 30
		/// minutes. A threshold already reached, or less than a minute away, gives 0 and the caller
		/// skips that reminder.
		/// </summary>
		static int _makeMinutes(float current, float base_time, float timing)
		{
			float seconds_per_point = base_time / 100.0f;
			float dif = current - timing;

			if (dif <= 0) {
				return 0;
			}

			float elapse_minute = (dif * seconds_per_point) / 60.0f;

			return Mathf.FloorToInt (elapse_minute);
		}
	}
}
