using UnityEngine;

namespace Tack {
	/// <summary>
	/// Instance is the scene's object of type T. A reload destroys the old one, which then compares
	/// equal to null, so the new scene's object is found again.
	/// </summary>
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {

		static T instance;

		public static T Instance {
			get {
				if ( instance == null ) {
					instance = FindObjectOfType<T>();
				}
				return instance;
			}
		}

	}
}
