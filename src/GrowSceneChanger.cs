/*
 * Static helper that loads a scene by name through SceneManager.
 */
using GrowPackage;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GrowPackage
{
	public class GrowSceneChanger : MonoBehaviour {

		public static void load(string s)
		{
			SceneManager.LoadScene (s);
		}
	}
}
