// Stand-in for the Unity engine (UnityEngine): only the parts the game's scripts call, with the
// engine's semantics they rely on. Not Unity. Transforms move by translation only, and physics is
// a Rigidbody falling onto the ground plane y = 0. The host program drives it through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b) {
			return ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal Object copy() { return (Object)MemberwiseClone(); }

		/// <summary>
		/// Only GameObjects can be copied here; any other original is passed on as null. Unity also
		/// instantiates components and other objects.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object {
			return Host.clone(original as GameObject) as T;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject o = Host.clone(original as GameObject);
			o.transform.position = position;
			o.transform.rotation = rotation;
			return o as T;
		}

		/// <summary>
		/// Destroys at once, detaching and marking the whole tree. Unity destroys at the end of the
		/// frame, and it also accepts components, which this cast rejects.
		/// </summary>
		public static void Destroy(Object o) {
			Host.destroy((GameObject)o);
		}

		public static T FindObjectOfType<T>() where T : Object {
			return Host.components().OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform { get; internal set; }
		internal bool active = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Host.roots.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only runs Awake on what newly becomes active. Unity also calls OnEnable and OnDisable.
		/// </summary>
		public void SetActive(bool value) {
			active = value;
			Host.awake(this);
		}

		/// <summary>
		/// A RectTransform takes the place of the Transform; add it before anything is parented.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			if (c is Transform t) {
				components.Remove(transform);
				transform = t;
			}
			components.Add(c);
			Host.awake(this);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Compares the name only. Unity also accepts a "/"-separated path.
		/// </summary>
		public static GameObject Find(string name) {
			return Host.objects().FirstOrDefault(o => o.name == name);
		}

		/// <summary>
		/// An undefined tag gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) {
			return Host.objects().FirstOrDefault(o => o.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		internal bool awoken, started;

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public T GetComponentInChildren<T>() where T : Component {
			return Host.objects(gameObject).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
		}
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain field here, so changing it calls no OnEnable or OnDisable as Unity would.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) {
			Host.startRoutine(this, routine);
		}
	}

	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation;
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Transform parent { get { return parentT; } }
		public int childCount { get { return children.Count; } }
		public Vector3 forward { get { return rotation.forward; } }

		/// <summary>
		/// Adds only parent offsets and ignores parent rotation and scale, which Unity applies.
		/// </summary>
		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}

		public void LookAt(Vector3 target) {
			rotation = new Quaternion(target - position);
		}

		public void SetParent(Transform p, bool worldPositionStays = true) {
			Vector3 world = position;
			Host.detach(gameObject);
			parentT = p;
			p.children.Add(this);
			if (worldPositionStays) {
				position = world;
			}
		}

		public void SetSiblingIndex(int index) {
			List<Transform> list = parentT.children;
			list.Remove(this);
			list.Insert(Math.Min(index, list.Count), this);
		}

		/// <summary>
		/// By name or "A/B" path, among the children whether active or not.
		/// </summary>
		public Transform Find(string path) {
			Transform t = this;
			foreach (string n in path.Split('/')) {
				t = t?.children.FirstOrDefault(c => c.gameObject.name == n);
			}
			return t;
		}

		public Transform FindChild(string path) { return Find(path); }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m == 0f ? zero : this * (1f / m); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	/// <summary>
	/// A rotation kept as the direction it turns forward to.
	/// </summary>
	public struct Quaternion {
		Vector3 direction;
		internal Quaternion(Vector3 direction) { this.direction = direction; }
		internal Vector3 forward { get { return direction.magnitude == 0f ? Vector3.forward : direction.normalized; } }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
		/// <summary>
		/// The maximum is exclusive here, because NextDouble is below 1. Unity's float Range
		/// includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
	}

	public class Camera : Behaviour {
		public static Camera main {
			get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); }
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;

		/// <summary>
		/// Runs in Update at the frame's delta, with no collisions except the y = 0 floor. Unity
		/// simulates bodies in fixed steps with full collision.
		/// </summary>
		void Update() {
			velocity.y -= 9.81f * Time.deltaTime;
			Vector3 p = transform.position + velocity * Time.deltaTime;
			if (p.y <= 0f) {
				p.y = 0f;
				velocity = Vector3.zero;
			}
			transform.position = p;
		}
	}

	public class AudioListener : Behaviour { }

	public class Sprite : Object { }

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Application {
		public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
	}

	public static class Resources {
		/// <summary>
		/// A TextAsset from the file of that name under the output's Resources folder; a GameObject
		/// from the prefabs the host registered.
		/// </summary>
		public static T Load<T>(string path) where T : Object {
			// Reads text files under the output folder, and for a GameObject returns the
			// registered prefab itself. Unity loads assets built into the player.
			if (typeof(T) == typeof(TextAsset)) {
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
				string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
				return file == null ? null : new TextAsset { text = File.ReadAllText(file) } as T;
			}
			return Host.prefabs.TryGetValue(path, out GameObject prefab) ? prefab as T : null;
		}
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;
		static readonly CultureInfo inv = CultureInfo.InvariantCulture;

		internal static void open(string path) {
			file = path;
			values.Clear();
			if (path == null || !File.Exists(path)) {
				return;
			}
			foreach (string line in File.ReadAllLines(path)) {
				string[] p = line.Split('\t', 3);
				values[p[0]] = p[1] == "i" ? int.Parse(p[2], inv) : p[1] == "f" ? float.Parse(p[2], inv) : (object)p[2];
			}
		}

		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }

		public static void Save() {
			if (file == null) {
				return;
			}
			File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + (kv.Value is int i ? "i\t" + i.ToString(inv)
				: kv.Value is float f ? "f\t" + f.ToString("R", inv) : "s\t" + kv.Value)));
		}
	}

	/// <summary>
	/// The host program's side of the stand-in: scenes, prefabs, frames and the PlayerPrefs file.
	/// </summary>
	public static class Host {
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static List<Routine> routines = new List<Routine>();
		static bool loading;
		static int frame;
		static double time;
		internal static string sceneName, nextScene;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public double due;
			public int frame;
		}

		public static IReadOnlyList<GameObject> Roots { get { return roots; } }

		/// <summary>
		/// null keeps the values in memory only.
		/// </summary>
		public static void OpenPrefs(string path) { PlayerPrefs.open(path); }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>
		/// Takes the object out of the scene as a prefab, loadable by path when one is given.
		/// </summary>
		public static GameObject RegisterPrefab(string path, GameObject prefab) {
			roots.Remove(prefab);
			if (path != null) {
				prefabs[path] = prefab;
			}
			return prefab;
		}

		/// <summary>
		/// Destroys the loaded scene, builds the named one, then wakes it.
		/// </summary>
		public static void LoadScene(string name) {
			foreach (GameObject o in roots.ToList()) {
				destroy(o);
			}
			routines.Clear();
			sceneName = name;
			loading = true;
			try {
				scenes[name]();
			} finally {
				loading = false;
			}
			foreach (Component c in components()) {
				wake(c);
			}
		}

		public static void Step(float deltaTime) {
			Time.deltaTime = deltaTime;
			time += deltaTime;
			frame++;
			foreach (Component c in components().Where(c => c.awoken && !c.started && live(c))) {
				c.started = true;
				call(c, "Start");
			}
			foreach (Component c in components().Where(c => c.started)) {
				if (live(c)) {
					call(c, "Update");
				}
			}
			foreach (Routine r in routines.ToList()) {
				if (r.owner == null) {
					routines.Remove(r);
				} else if (r.frame != frame && time + 1e-4 >= r.due) {
					advance(r);
				}
			}
			if (nextScene != null) {
				string n = nextScene;
				nextScene = null;
				LoadScene(n);
			}
		}

		internal static void startRoutine(MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			advance(r);
		}

		static void advance(Routine r) {
			if (!r.body.MoveNext()) {
				routines.Remove(r);
				return;
			}
			r.frame = frame;
			r.due = time + (r.body.Current is WaitForSeconds w ? w.seconds : 0f);
		}

		static bool live(Component c) {
			return !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
		}

		static void call(Component c, string name) {
			Type type = c.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo m)) {
				for (Type t = type; m == null && t != null; t = t.BaseType) {
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[(type, name)] = m;
			}
			m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		static void wake(Component c) {
			if (!c.awoken && !c.destroyed && c.gameObject.activeInHierarchy) {
				c.awoken = true;
				call(c, "Awake");
			}
		}

		/// <summary>
		/// Wakes what has become active under o, unless the scene is still being built or o is a
		/// prefab.
		/// </summary>
		internal static void awake(GameObject o) {
			Transform root = o.transform;
			while (root != null && root.parent != null) {
				root = root.parent;
			}
			if (loading || root == null || !roots.Contains(root.gameObject)) {
				return;
			}
			foreach (Component c in objects(o).SelectMany(x => x.components).ToList()) {
				wake(c);
			}
		}

		/// <summary>
		/// The active objects of the scene, or of the tree under top, parents before children.
		/// </summary>
		internal static IEnumerable<GameObject> objects(GameObject top = null) {
			Stack<Transform> stack = new Stack<Transform>();
			IEnumerable<GameObject> start = top == null ? roots : new[] { top };
			foreach (GameObject o in start.Reverse()) {
				stack.Push(o.transform);
			}
			List<GameObject> list = new List<GameObject>();
			while (stack.Count > 0) {
				Transform t = stack.Pop();
				if (!t.gameObject.activeSelf || t.destroyed) {
					continue;
				}
				list.Add(t.gameObject);
				for (int i = t.children.Count - 1; i >= 0; i--) {
					stack.Push(t.children[i]);
				}
			}
			return list;
		}

		internal static List<Component> components() {
			return objects().SelectMany(o => o.components).ToList();
		}

		internal static void detach(GameObject o) {
			roots.Remove(o);
			o.transform.parentT?.children.Remove(o.transform);
			o.transform.parentT = null;
		}

		internal static void destroy(GameObject o) {
			detach(o);
			markDestroyed(o);
		}

		static void markDestroyed(GameObject o) {
			o.destroyed = true;
			foreach (Component c in o.components) {
				c.destroyed = true;
			}
			foreach (Transform t in o.transform.children) {
				markDestroyed(t.gameObject);
			}
		}

		/// <summary>
		/// Copies the whole hierarchy with its components and field values, pointing references into
		/// the original (click listeners too) at their copies, then wakes the copy.
		/// </summary>
		internal static GameObject clone(GameObject original) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = copyTree(original, null, map);
			foreach (Component c in map.Values.OfType<Component>()) {
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(c);
						if (v is Object o && map.TryGetValue(o, out Object mapped)) {
							f.SetValue(c, mapped);
						} else if (v is UI.Button.ButtonClickedEvent e) {
							f.SetValue(c, e.copy(map));
						}
					}
				}
			}
			copy.name = original.name + "(Clone)";
			roots.Add(copy);
			awake(copy);
			return copy;
		}

		static GameObject copyTree(GameObject original, Transform parent, Dictionary<Object, Object> map) {
			GameObject o = (GameObject)original.copy();
			o.components = new List<Component>();
			map[original] = o;
			foreach (Component c in original.components) {
				Component cc = (Component)c.copy();
				cc.gameObject = o;
				cc.awoken = cc.started = false;
				o.components.Add(cc);
				map[c] = cc;
			}
			o.transform = (Transform)map[original.transform];
			o.transform.children = new List<Transform>();
			o.transform.parentT = parent;
			parent?.children.Add(o.transform);
			foreach (Transform child in original.transform.children) {
				copyTree(child.gameObject, o.transform, map);
			}
			return o;
		}
	}

}
