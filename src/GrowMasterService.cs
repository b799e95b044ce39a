/*
 * Loads title definitions from a JSON resource at wake and serves them as a list or by id.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System.Linq;
using Tack;

namespace GrowPackage {
	public class GrowMasterService : SingletonMonoBehaviour<GrowMasterService> {

		List<DegreeMaster> degreeMasterList = new List<DegreeMaster>();

		void Awake() {
			_initDegreeMasterList();
		}

		public List<DegreeMaster> getDegreeMasterList() {
			// Returns a new list holding the same entry objects, so callers can filter or reorder
			// it freely, but any change to an entry is shared.
			return new List<DegreeMaster>(degreeMasterList);
		}

		public DegreeMaster getDegreeMasterFromId( string id ) {
			if (string.IsNullOrEmpty(id)) {
				return null;
			}
			// First throws when no entry has the id; null or empty ids return null instead.
			return degreeMasterList.Where(d => d.id == id).First();
		}

		void _initDegreeMasterList() {

			JSONNode j = JSON.Parse(Resources.Load<TextAsset>("Jsons/degree_master").text);
			for (int i=0; i<j.Count; i++) {

				DegreeMaster t = new DegreeMaster();

				JSONNode dm = j[i];
				t.id = dm["id"].Value;
				t.title = dm["title"].Value;
				t.value = dm["value"].AsInt;
				t.description = dm["description"].Value;
				// An unknown type string leaves the enum default, FOOD, so such an entry counts as
				// a food title.
				switch( dm["type"].Value ) {
				case "food":
					t.type = DegreeMaster.TYPE.FOOD;
					break;
				case "capture":
					t.type = DegreeMaster.TYPE.CAPTURE;
					break;
				case "continue":
					t.type = DegreeMaster.TYPE.CONTINUE;
					break;
				case "size":
					t.type = DegreeMaster.TYPE.SIZE;
					break;
				case "days":
					t.type = DegreeMaster.TYPE.DAYS;
					break;
				}

				degreeMasterList.Add(t);
			}

		}

		public class DegreeMaster {

			public string id;
			public string title;
			public TYPE type;
			public int value;
			public string description;

			public enum TYPE {
				FOOD,
				CAPTURE,
				CONTINUE,
				SIZE,
				DAYS,
			}

		}

	}

}
