// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): the loaded scene is destroyed at
// the end of the frame and the scene the host registered under the name is built again. Not Unity.
namespace UnityEngine.SceneManagement {

	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		public static void LoadScene(string name) { Host.nextScene = name; }

		public static Scene GetActiveScene() { return new Scene { name = Host.sceneName }; }
	}

}
