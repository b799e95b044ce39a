/*
 * Spawns food thrown from the camera, tracks the live food objects for animals to find, and counts
 * feedings in saved data.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Tack;

namespace GrowPackage {
	public class GrowFoodManager : MonoBehaviour {

		public GameObject[] foodPrefabs;
		public GameObject[] rewardFoodPrefabs;

		List<GameObject> foods = new List<GameObject>();

		public GameObject getFood( AnimalBaseController controller ) {
			if (foods.Count == 0) {
				return null;
			}
			return _getMostNearFood(controller.transform.position);
		}

		public void createFood () {
			GameObject prefab = _getPrefab();
			GameObject o = Instantiate( prefab, Camera.main.transform.position, prefab.transform.rotation );
			Rigidbody r = o.GetComponent<Rigidbody>();
			r.velocity = Camera.main.transform.forward * 5f;
			foods.Add(o);
			
			// The food count is saved before the notification so that listeners read the new
			// total.
			int foodCount = SaveWrapper.getInt(GrowSaveKey.FOOD_COUNT);
			foodCount ++;
			SaveWrapper.setInt(GrowSaveKey.FOOD_COUNT, foodCount);
			NotificationCenter.DefaultCenter.PostNotification( this, "onCreateFood" );
		}

		public void removeFood(GameObject o) {
			// Removing the object from the list first keeps getFood from returning a destroyed
			// object.
			foods.Remove(o);
			Destroy(o);
		}

		GameObject _getMostNearFood( Vector3 position ) {

			return foods[0];
		}

		GameObject _getPrefab() {

			List<GameObject> ps = foodPrefabs.ToList();

			if ( SaveWrapper.getBool(GrowSaveKey.REWARD_FOOD) ) {
				foreach( GameObject rp in rewardFoodPrefabs ) {
					ps.Add( rp );
				}
			}

			// Integer Random.Range excludes the max, so with 3 normal and 2 reward prefabs the
			// index runs from 0 to 4. Reward food joins the pool only once its saved flag is set.
			return ps[Random.Range(0, ps.Count)];
		}
		
	}

}
