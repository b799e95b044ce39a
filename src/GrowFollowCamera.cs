/*
 * Each frame, moves the camera toward a fixed offset from the object tagged "Player", easing in
 * over time, and keeps it aimed at the player at a set height.
 */
using UnityEngine;

namespace GrowPackage {
	public class GrowFollowCamera : MonoBehaviour {

		public Vector3 position;	// deltaPosition
		public float minZ;

		float SPEED = 1f;
		GameObject followTarget;
		bool is_out;

		void Awake () {
			followTarget = GameObject.FindWithTag("Player");
		}

		void Start () {

		}
		
		void Update () {

			if (followTarget != null) {

				Vector3 tp = _makeTargetPosition();
				_move( tp );
				_lookAt();

			}
		}

		public void zoomToggle() {
			is_out = ! is_out;
			if ( is_out ) {
				position.z *= 2f;
			} else {
				position.z /= 2f;
			}
		}

		void _move( Vector3 targetPosition ) {
			Vector3 diff = targetPosition - transform.position;
			// Covers SPEED × deltaTime of the remaining gap per frame, which is about 1/60 of it
			// at 60 fps, so the camera slows as it closes in.
			transform.position = transform.position + diff * SPEED * Time.deltaTime;
		}

		void _lookAt() {
			Vector3 tp = followTarget.transform.position;
			tp.y = 2f;
			transform.LookAt(tp);
		}

		Vector3 _makeTargetPosition() {
			Vector3 tp = followTarget.transform.position + position;
			// A minZ of 0 turns the limit off.
			if ( minZ != 0f ) {
				tp.z = Mathf.Max( tp.z, minZ );
			}
			return tp;
		}

	}

}
