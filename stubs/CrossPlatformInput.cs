// Stand-in for the standard assets' joystick input (UnityStandardAssets.CrossPlatformInput): the
// axes of the on-screen stick, set by the host. Not the standard assets.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput {

	public static class CrossPlatformInputManager {
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }

		public static void SetAxis(string name, float value) { axes[name] = value; }
	}

}
