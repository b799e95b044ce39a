/*
 * Holds the string keys under which SaveWrapper stores the game's values. GrowModel.reset lists
 * these public static fields by reflection and deletes each one whose field name does not begin
 * with an underscore.
 */
using GrowPackage;
using UnityEngine;
using Tack;

namespace GrowPackage
{
	public class GrowSaveKey {
		public static string NAME     = "grow_name";
		public static string START_TIME = "grow_start_time";

		public static string SIZE_VALUE    = "grow_last_size_value";
		public static string SIZE_MODIFIED = "grow_last_size_modified";

		public static string FULLNESS_VALUE    = "grow_last_fullness_value";
		public static string FULLNESS_MODIFIED = "grow_last_fullness_modified";

		public static string CLEANESS_VALUE    = "grow_last_cleaness_value";
		public static string CLEANESS_MODIFIED = "grow_last_cleaness_modified";

		public static string FOOD_COUNT = "grow_food_count";
		public static string CAPTURE_COUNT = "grow_capture_count";

		public static string CONTINUE_FOOD_DAYS_COUNT = "grow_continue_food_days_count";
		public static string LAST_FOOD_DAYS = "grow_last_food_days";


		/// <summary>
		/// The leading underscore in the field name keeps this setting through GrowModel.reset.
		/// </summary>
		public static string _SOUND_MUTE_SETTING = "grow_sound_toggle";
		public static string DEGREE_SETTING      = "grow_degree";

		public static string TUTO_FIRST_DESC       = "grow_tuto_first_desc";
		public static string TUTO_FIRST_FOOD       = "grow_tuto_first_food";
		public static string TUTO_FIRST_FULL       = "grow_tuto_first_full";
		public static string TUTO_FIRST_WATCH_MODE = "grow_tuto_first_watch_mode";
		public static string TUTO_FIRST_ADAPP      = "grow_tutorial_first_adapp";
		public static string _DEGREE_ID_      = "grow_degree_id_";

		public static string REWARD_FOOD = "grow_reward_food";

		/// <summary>
		/// Takes REWARD_FOOD's value when the type is initialised, so both names address the same
		/// saved entry; a later assignment to REWARD_FOOD does not change this field.
		/// </summary>
		public static string REVIEW = REWARD_FOOD;
	}
}
