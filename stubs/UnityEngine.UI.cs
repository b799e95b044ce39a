// Stand-in for Unity's UI components (UnityEngine.UI): only the members the game's scripts call.
// Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class InputField : Behaviour {
		public string text = "";
	}

	public class Button : Behaviour {
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent {
			List<Action> calls = new List<Action>();

			public void AddListener(Action call) { calls.Add(call); }
			public void RemoveAllListeners() { calls.Clear(); }

			public void Invoke() {
				foreach (Action call in calls.ToList()) {
					call();
				}
			}

			/// <summary>
			/// A copy whose calls on objects in the map go to their copies.
			/// </summary>
			internal ButtonClickedEvent copy(Dictionary<Object, Object> map) {
				ButtonClickedEvent e = new ButtonClickedEvent();
				foreach (Action call in calls) {
					e.calls.Add(call.Target is Object o && map.TryGetValue(o, out Object target)
						? (Action)Delegate.CreateDelegate(typeof(Action), target, call.Method) : call);
				}
				return e;
			}
		}
	}

}
