using GrowPackage;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GrowPackage
{
	/// <summary>
	/// Posts "onBoot" once the scene is awake, and reloads the scene after a reset.
	/// </summary>
	public class GrowAppManager : MonoBehaviour {
		void Start()
		{
			NotificationCenter.DefaultCenter.PostNotification (this, "onBoot");
		}

		public void reload()
		{
			GrowSceneChanger.load (SceneManager.GetActiveScene ().name);
		}
	}
}
