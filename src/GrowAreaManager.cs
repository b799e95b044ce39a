/*
 * Uses a tagged box object as the play area, picks random ground spots inside it, and keeps
 * objects within its bounds. The bounds are read from the box's transform on every call, so moving
 * or scaling the box takes effect at once.
 */
using UnityEngine;
using Tack;

namespace GrowPackage {
	public class GrowAreaManager : SingletonMonoBehaviour<GrowAreaManager> {

		GameObject area;
		string SUPPORTER_OBJECT_NAME = "AreaSizeSupporter";
	
		void Awake() {
			area = GameObject.FindWithTag(SUPPORTER_OBJECT_NAME);
		}

		/// <summary>
		/// The bounds are the centre plus half the local scale on each axis. A centre of (0,0,0)
		/// with scale (10,1,20) gives (5,0.5,10), and getAreaMin gives (-5,-0.5,-10).
		/// </summary>
		public Vector3 getAreaMax() {

			// If the lookup failed, it is retried for later calls, but this call returns zero.
			if( area == null ) {
				area = GameObject.FindWithTag(SUPPORTER_OBJECT_NAME);
				return Vector3.zero;
			}

			Vector3 p = area.transform.position;
			float x = area.transform.localScale.x/2;
			float y = area.transform.localScale.y/2;
			float z = area.transform.localScale.z/2 ;
			return new Vector3( p.x+x, p.y+y, p.z+z);
		}

		public Vector3 getAreaMin() {

			if( area == null ) { 
				area = GameObject.FindWithTag(SUPPORTER_OBJECT_NAME);
				return Vector3.zero;
			}

			Vector3 p = area.transform.position;
			float x = area.transform.localScale.x/2;
			float y = area.transform.localScale.y/2;
			float z = area.transform.localScale.z/2;
			return new Vector3( p.x-x, p.y-y, p.z-z);
		}

		public Vector3 makeRandomPosition() {
			Vector3 max = getAreaMax();
			Vector3 min = getAreaMin();
			float rx = Random.Range( min.x, max.x );
			float ry = 0f;
			float rz = Random.Range( min.z, max.z );
			return new Vector3(rx, ry, rz);
		}

		public void clampPosition( GameObject o ) {
			Transform t = o.transform;
			Vector3 max = getAreaMax();
			Vector3 min = getAreaMin();
			float cx = Mathf.Clamp( t.position.x, min.x, max.x );
			// Height uses fixed limits rather than the area's y range.
			float cy = Mathf.Clamp( t.position.y, -10f, 0.2f );
			float cz = Mathf.Clamp( t.position.z, min.z, max.z );

			if (t.position.x != cx || t.position.y != cy || t.position.z != cz) {
				t.position = new Vector3( cx, cy, cz );
			}
		}

	}

}
