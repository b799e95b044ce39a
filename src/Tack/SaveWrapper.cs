/*
 * Wraps PlayerPrefs with getters that take defaults and setters that call Save after each change,
 * so a value is written out before the call returns.
 */
using UnityEngine;

namespace Tack {
	/// <summary>
	/// Saved values over PlayerPrefs; every change is saved at once. A bool is kept as an int 1 or 0.
	/// </summary>
	public class SaveWrapper {

		public static string getString( string key, string defaultValue = "" ) {
			return PlayerPrefs.GetString( key, defaultValue );
		}

		public static void setString( string key, string value ) {
			PlayerPrefs.SetString( key, value );
			PlayerPrefs.Save();
		}

		public static float getFloat( string key, float defaultValue = 0f ) {
			return PlayerPrefs.GetFloat( key, defaultValue );
		}

		public static void setFloat( string key, float value ) {
			PlayerPrefs.SetFloat( key, value );
			PlayerPrefs.Save();
		}

		public static int getInt( string key, int defaultValue = 0 ) {
			return PlayerPrefs.GetInt( key, defaultValue );
		}

		public static void setInt( string key, int value ) {
			PlayerPrefs.SetInt( key, value );
			PlayerPrefs.Save();
		}

		public static bool getBool( string key, bool defaultValue = false ) {
			// Only a stored 1 reads as true; 0, 2 or any other int reads as false.
			return PlayerPrefs.GetInt( key, defaultValue ? 1 : 0 ) == 1;
		}

		public static void setBool( string key, bool value ) {
			// Goes through setInt, so the bool is saved at once like any int.
			setInt( key, value ? 1 : 0 );
		}

		public static void deleteKey( string key ) {
			PlayerPrefs.DeleteKey( key );
			PlayerPrefs.Save();
		}

		public static void deleteAll() {
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
		}

	}
}
