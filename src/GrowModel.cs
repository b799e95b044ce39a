/*
 * Keeps the pet's state in a Param object, rebuilding it from saved values and elapsed time in
 * Awake and then about once per second in Update. Days, size and scale come from the time since a
 * saved start time. Fullness and cleaness decay linearly from their last saved values by the time
 * since they were saved, and each refresh saves them back with a fresh timestamp. Public calls
 * change fullness or cleaness, rename the pet or delete saved keys, and every change except reset
 * posts onChangeGrowModel so observers re-read param.
 */
using GrowPackage;
using System.Reflection;
using UnityEngine;
using Tack;
using System;
using System.Linq;

namespace GrowPackage
{
	public class GrowModel : MonoBehaviour {
		public class Param {
			public string name;
			public int days;
			public float size;
			public float last_size;
			public float scale;
			public float fullness;
			public float cleaness;

			public bool isDead;
		}

		/// <summary>
		/// Read directly by GrowScaler, GrowNoticeManager and GrowTutorialManager; it is created
		/// once in Awake, so a held reference sees every later refresh.
		/// </summary>
		public Param param;

		/// <summary>
		/// Seconds gathered since the last refresh; see Update.
		/// </summary>
		float _update_time;

		void Awake () 
		{
			// param must exist before _updateParam writes its fields.
			param = new Param();

			_updateParam ();
		}

		void Update () 
		{
			_update_time += Time.deltaTime;

			// Refreshes once more than a second has built up; resetting to 0 drops the overshoot,
			// so refreshes come slightly less often than once per second.
			if (_update_time > 1.0f) {
				_updateParam ();
				_update_time = 0;
			}
		}

		void _updateParam()
		{
			string name     = _getNameSaved ();
			int days        = _makeDays ();
			float size      = _makeSize ();
			float scale     = _makeScale ();
			float fullness  = _makeFullness ();
			float cleaness  = _makeCleaness ();

			param.name      = name;
			param.days      = days;
			param.size      = size;
			// Read before _saveSize below overwrites the key, so last_size is the size stored by
			// the previous refresh (from the previous run, on the first refresh of a run) and 0 if
			// none was ever saved.
			param.last_size = _getLastSizeSaved ();
			param.scale     = scale;
			param.fullness  = fullness;
			param.cleaness  = cleaness;
			// Only fullness decides death; see _isDead.
			param.isDead = _isDead (param);

			// Saving fullness and cleaness with a new timestamp means the next refresh decays only
			// from now, so decay builds up step by step rather than from one fixed starting point.
			_saveSize     ( size );
			_saveFullness ( fullness );
			_saveCleaness ( cleaness );

			_notify ();
		}

		public void changeName(string name)
		{
			_saveName (name);
			_notify ();
		}

		/// <summary>
		/// With the default of 100, any current value becomes the maximum after clamping; a
		/// negative argument lowers it. isDead is not recalculated here, only on the next refresh.
		/// </summary>
		public void attachFullness(float attach=100)
		{
			float fullness = param.fullness;
			fullness += attach;
			fullness = Mathf.Clamp( fullness, 0, 100 );
			param.fullness = fullness;

			_saveFullness ( fullness );
			_notify ();
		}

		public void attachCleaness(float attach=100)
		{
			float cleaness = param.cleaness;
			cleaness += attach;
			cleaness = Mathf.Clamp( cleaness, 0, 100 );
			param.cleaness = cleaness;

			_saveCleaness ( cleaness );
			_notify ();
		}

		/// <summary>
		/// Deletes the saved value of every public static field of GrowSaveKey whose name does not
		/// start with an underscore, so _SOUND_MUTE_SETTING and _DEGREE_ID_ are kept. The in-memory
		/// param is left as is; the next refresh finds no start time and restarts the lifetime from
		/// now.
		/// </summary>
		public void reset()
		{
			string[] keys = typeof (GrowSaveKey)
				.GetFields (BindingFlags.Static | BindingFlags.Public)
				.Select (f => f.Name)
				.ToArray ();
			
			foreach (string key in keys) {
				if (key.IndexOf ("_") != 0) {
					// The fields are static, so the object passed to GetValue is not used; the
					// deleted key is the field's value, not its name.
					string k = typeof (GrowSaveKey).GetField (key, BindingFlags.Public | BindingFlags.Static).GetValue (typeof (GrowSaveKey)).ToString ();
					SaveWrapper.deleteKey (k);
				}
			}
		}

		int _makeDays()
		{
			float lifeTime = _getLifeTimeSaved ();
			float oneday = GrowDefine.ONEDAY_TIME;
			// Day 1 begins at lifetime 0: a lifetime of 2.5 times ONEDAY_TIME floors to 2, giving
			// day 3.
			int days = Mathf.FloorToInt (lifeTime / oneday) + 1;
			return days;
		}

		float _makeSize()
		{
			float max  = GrowDefine.SIZE_MAX;
			float min  = GrowDefine.SIZE_MIN;
			float span = GrowDefine.SIZE_SPAN;
			// Size rises linearly from SIZE_MIN at lifetime 0 to SIZE_MAX at lifetime SIZE_SPAN
			// and stays there; halfway through the span it is (SIZE_MIN + SIZE_MAX) / 2.
			float slope = (max-min) / span;
			float life = _getLifeTimeSaved ();
			float k = life * slope;
			float size = k + min;
			size = Mathf.Clamp (size, min, max);

			return size;
		}

		float _makeScale()
		{
			float max  = GrowDefine.SCALE_MAX;
			float min  = GrowDefine.SCALE_MIN;
			// Scale follows the same timeline as size, SIZE_SPAN, but moves between SCALE_MIN and
			// SCALE_MAX.
			float span = GrowDefine.SIZE_SPAN;
			float slope = (max-min) / span;
			float life = _getLifeTimeSaved ();
			float k = life * slope;
			float scale = k + min;
			scale = Mathf.Clamp (scale, min, max);

			return scale;
		}

		float _makeFullness()
		{
			float max  = 100;
			float min  = 0;
			float span = GrowDefine.FULLNESS_SPAN;
			// Fullness falls by 100 points over FULLNESS_SPAN of passed time: from the default 50,
			// half a span later the result is 50 - 50 = 0, which _isDead reports as dead.
			float slope = (max-min) / span;
			float value  = _getLastFullnessSaved ();
			float passed = _getPassedTimeLastFullnessSaved ();
			float k = passed * slope;
			float res = value - k;

			res = Mathf.Clamp (res, min, max);
			return res;
		}

		float _makeCleaness()
		{
			// Same decay as _makeFullness, spread over CLEANESS_SPAN and starting from a default
			// of 90.
			float max  = 100;
			float min  = 0;
			float span = GrowDefine.CLEANESS_SPAN;
			float slope = (max-min) / span;
			float value  = _getLastCleanessSaved ();
			float passed = _getPassedTimeLastCleanessSaved ();
			float k = passed * slope;
			float res = value - k;

			res = Mathf.Clamp (res, min, max);
			return res;
		}

		bool _isDead(Param param)
		{
			if (param.fullness <= 0) {
				return true;
			}

			return false;
		}

		string _getNameSaved()
		{
			return SaveWrapper.getString (GrowSaveKey.NAME, GrowDefine.DEFAULT_NAME);
		}

		float _getLifeTimeSaved()
		{
			// With no saved start time, stores now as the start, so a new game begins at a
			// lifetime near 0. Each refresh calls this three times, from _makeDays, _makeSize and
			// _makeScale.
			string startTimeSaved = SaveWrapper.getString (GrowSaveKey.START_TIME);

			if (string.IsNullOrEmpty(startTimeSaved)) {
				startTimeSaved = DateUtil.toBinaryStr( DateUtil.getNow() );
				SaveWrapper.setString (GrowSaveKey.START_TIME, startTimeSaved);
			}

			DateTime t = DateUtil.parseFromBinaryStr (startTimeSaved);
			double passed = DateUtil.getPassedTime (t);

			return (float)passed;
		}

		float _getLastSizeSaved()
		{
			return SaveWrapper.getFloat (GrowSaveKey.SIZE_VALUE, 0);
		}

		float _getLastFullnessSaved()
		{
			// Used when nothing is saved yet, so a new pet starts half full.
			float defaultValue = 50;
			return SaveWrapper.getFloat (GrowSaveKey.FULLNESS_VALUE, defaultValue);
		}

		float _getPassedTimeLastFullnessSaved()
		{
			return _getPassedTimeFromKey (GrowSaveKey.FULLNESS_MODIFIED);
		}

		float _getLastCleanessSaved()
		{
			float defaultValue = 90;
			return SaveWrapper.getFloat (GrowSaveKey.CLEANESS_VALUE, defaultValue);
		}

		float _getPassedTimeLastCleanessSaved()
		{
			return _getPassedTimeFromKey (GrowSaveKey.CLEANESS_MODIFIED);
		}

		void _saveName(string s)
		{
			SaveWrapper.setString (GrowSaveKey.NAME, s);
		}

		void _saveSize(float f)
		{
			SaveWrapper.setFloat (GrowSaveKey.SIZE_VALUE, f);
			string binary = DateUtil.toBinaryStr (DateUtil.getNow ());
			// SIZE_MODIFIED is written here but not read in this class.
			SaveWrapper.setString (GrowSaveKey.SIZE_MODIFIED, binary);
		}

		void _saveFullness(float f)
		{
			SaveWrapper.setFloat (GrowSaveKey.FULLNESS_VALUE, f);
			string binary = DateUtil.toBinaryStr (DateUtil.getNow ());
			SaveWrapper.setString (GrowSaveKey.FULLNESS_MODIFIED, binary);
		}

		void _saveCleaness(float f)
		{
			SaveWrapper.setFloat (GrowSaveKey.CLEANESS_VALUE, f);
			string binary = DateUtil.toBinaryStr (DateUtil.getNow ());
			SaveWrapper.setString (GrowSaveKey.CLEANESS_MODIFIED, binary);
		}

		float _getPassedTimeFromKey(string key)
		{
			// A missing timestamp is stored as now and 0 is returned, so a value with no record
			// starts decaying from this moment.
			string timeSaved = SaveWrapper.getString (key);

			if (string.IsNullOrEmpty(timeSaved)) {
				timeSaved = DateUtil.toBinaryStr( DateUtil.getNow() );
				SaveWrapper.setString (key, timeSaved);

				return 0;
			}

			DateTime t = DateUtil.parseFromBinaryStr (timeSaved);
			double passed = DateUtil.getPassedTime (t);

			return (float)passed;
		}

		void _notify()
		{
			// GrowScaler observes this name to re-render its scale.
			NotificationCenter.DefaultCenter.PostNotification(this, "onChangeGrowModel");
		}
	}
}
