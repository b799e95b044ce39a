// Stand-in for the uTools tween library: moves localPosition or localScale from `from` to `to`
// over `duration` on the frames, linearly whatever the ease type. Not the library itself.
using UnityEngine;

namespace uTools {

	public enum EaseType {
		easeOutBounce,
		easeInBack,
		easeOutBack,
		easeInOutBack,
	}

	public enum PlayDirection {
		Forward,
	}

	public abstract class uTweener : MonoBehaviour {
		public float duration = 1f;
		public EaseType easeType;
		float factor;

		// Waits for Play.
		protected uTweener() { enabled = false; }

		public void Reset() { factor = 0f; }

		public void Play(PlayDirection dir = PlayDirection.Forward) { enabled = true; }

		void Update() {
			factor = Mathf.Clamp(factor + Time.deltaTime / duration, 0f, 1f);
			apply(factor);
			if (factor >= 1f) {
				enabled = false;
			}
		}

		protected abstract void apply(float t);
	}

	public class uTweenPosition : uTweener {
		public Vector3 from, to;
		protected override void apply(float t) { transform.localPosition = from + (to - from) * t; }
	}

	public class uTweenScale : uTweener {
		public Vector3 from = Vector3.one, to = Vector3.one;
		protected override void apply(float t) { transform.localScale = from + (to - from) * t; }
	}

}
