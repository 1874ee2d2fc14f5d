// Stand-in for the Unity player's frame loop: the running scene, script lifecycle, Invoke, plain
// physics and end-of-frame destruction, for the start (host/) and the tests to drive.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class PlayerLoop {
		public const float step = 0.02f;

		/// <summary>
		/// Set by Application.Quit; no further frames run.
		/// </summary>
		public static bool quit;

		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly HashSet<Collider> known = new HashSet<Collider>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool running;
		static long frame;

		/// <summary>
		/// Empties the scene before a new one is built.
		/// </summary>
		public static void Reset() {
			scene.Clear(); doomed.Clear(); invokes.Clear(); touching.Clear(); known.Clear();
			AudioSource.started.Clear();
			running = quit = false;
			frame = 0;
			Time.time = 0;
		}

		/// <summary>
		/// Takes a built object and its children out of the scene, to be copied by Instantiate.
		/// </summary>
		public static void MakePrefab(GameObject go) {
			go.inScene = false;
			scene.Remove(go);
			foreach (Transform child in go.transform.children)
				MakePrefab(child.gameObject);
		}

		/// <summary>
		/// Starts the scene: Awake for every active script, in the order the objects were built.
		/// </summary>
		public static void Begin() {
			running = true;
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components.ToArray())
					Awaken(c);
		}

		/// <summary>
		/// The key counts as pressed during the next frame only.
		/// </summary>
		public static void Press(KeyCode key) { Input.down = key; }

		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds / step); i > 0 && !quit; i--)
				Step();
		}

		public static void Step() {
			frame++;
			Time.deltaTime = step;
			Time.time = (float)(frame * (double)step);
			GameObject[] objects = scene.ToArray();
			foreach (string phase in new[] { "Start", "Update", "LateUpdate" })
				foreach (GameObject go in objects)
					if (go && go.activeInHierarchy)
						foreach (Component c in go.components.ToArray()) {
							MonoBehaviour mb = c as MonoBehaviour;
							if (!mb)
								continue;
							Awaken(mb);
							if (phase != "Start")
								Call(mb, phase, null);
							else if (!mb.started) {
								mb.started = true;
								Call(mb, phase, null);
							}
						}
			for (int i = 0; i < invokes.Count; i++) {
				var inv = invokes[i];
				if (inv.time <= Time.time + 1e-4f) {
					invokes.RemoveAt(i--);
					if (inv.target)
						Call(inv.target, inv.method, null);
				}
			}
			// Physics and OnCollisionEnter run once per frame, after LateUpdate and the Invoke
			// calls; Unity steps physics before Update.
			Simulate();
			foreach (Object o in doomed) {
				o.destroyed = true;
				GameObject go = o as GameObject;
				if (!(go is null)) {
					scene.Remove(go);
					foreach (Component c in go.components)
						c.destroyed = true;
				} else
					((Component)o).gameObject.components.Remove((Component)o);
			}
			doomed.Clear();
			Input.down = KeyCode.None;
		}

		static void Simulate() {
			foreach (GameObject go in Live()) {
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if (rb && !rb.isKinematic) {
					if (rb.useGravity)
						rb.velocity = rb.velocity + Physics.gravity * step;
					// Velocity goes straight into position with no drag and no contact response,
					// so bodies pass through each other, unlike Unity's physics.
					go.transform.position = go.transform.position + rb.velocity * step;
				}
			}
			List<Collider> colliders = Colliders();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					var pair = (a, b);
					// A rigidbody on either object, kinematic or not, lets the pair collide here;
					// Unity sends OnCollisionEnter only when one of the two has a non-kinematic
					// body.
					if ((a.rigidbody || b.rigidbody) && a.Overlaps(b)) {
						// A pair that already overlaps when a collider first appears never enters.
						if (touching.Add(pair) && known.Contains(a) && known.Contains(b))
							entered.Add(pair);
					} else
						touching.Remove(pair);
				}
			foreach (Collider c in colliders)
				known.Add(c);
			touching.RemoveWhere(p => !p.Item1 || !p.Item2);
			known.RemoveWhere(c => !c);
			foreach (var (a, b) in entered) {
				Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
				Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
			}
		}

		internal static List<GameObject> Live() {
			List<GameObject> live = new List<GameObject>();
			foreach (GameObject go in scene)
				if (go && go.activeInHierarchy)
					live.Add(go);
			return live;
		}

		internal static List<Collider> Colliders() {
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in Live()) {
				// Only the first collider on each object takes part; Unity tests every collider.
				Collider c = go.GetComponent<Collider>();
				if (c)
					colliders.Add(c);
			}
			return colliders;
		}

		internal static void Join(GameObject go, bool awaken) {
			go.inScene = true;
			scene.Add(go);
			foreach (Transform child in go.transform.children)
				Join(child.gameObject, false);
			if (awaken)
				Wake(go);
		}

		static void Wake(GameObject go) {
			foreach (Component c in go.components.ToArray())
				Awaken(c);
			foreach (Transform child in go.transform.children.ToArray())
				Wake(child.gameObject);
		}

		internal static void Awaken(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (running && !(mb is null) && !mb.awoken && c.gameObject.inScene && c.gameObject.activeInHierarchy) {
				mb.awoken = true;
				Call(mb, "Awake", null);
			}
		}

		internal static void Doom(Object obj) {
			if (!obj)
				return;
			doomed.Add(obj);
			GameObject go = obj as GameObject;
			if (!(go is null))
				foreach (Transform child in go.transform.children)
					Doom(child.gameObject);
		}

		internal static void Schedule(MonoBehaviour target, string method, float delay) {
			invokes.Add((target, method, Time.time + delay));
		}

		/// <summary>
		/// Calls the method on every script of go; returns how many had it.
		/// </summary>
		internal static int Send(GameObject go, string method, object value) {
			int n = 0;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && Call((MonoBehaviour)c, method, value))
					n++;
			return n;
		}

		/// <summary>
		/// A method with no parameter, or with one that takes value. An exception thrown inside is
		/// logged and the frame goes on, as in Unity.
		/// </summary>
		static bool Call(MonoBehaviour target, string method, object value) {
			MethodInfo m;
			if (!methods.TryGetValue((target.GetType(), method), out m)) {
				for (Type t = target.GetType(); m == null && t != null; t = t.BaseType)
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (candidate.Name == method && candidate.GetParameters().Length <= 1)
							m = candidate;
				methods[(target.GetType(), method)] = m;
			}
			if (m == null)
				return false;
			try {
				m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Console.WriteLine("[exception] " + target.GetType().Name + "." + method + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
			return true;
		}

		internal static Object Clone(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			Join(copy, true);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			// Every copy keeps its source's name; Unity adds "(Clone)" to the name of the
			// instantiated root.
			GameObject go = new GameObject(source.name, false) { tag = source.tag, layer = source.layer, active = source.active };
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
				if (!(c is Transform)) {
					Component copy = (Component)Activator.CreateInstance(c.GetType());
					go.Attach(copy);
					map[c] = copy;
				}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		/// <summary>
		/// Field by field, but for [NonSerialized] ones, which keep what the constructor gave them;
		/// references into the original's hierarchy point at the copy's.
		/// </summary>
		static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map) {
			// Private fields are copied whatever their attribute, and lists, dictionaries and
			// arrays of plain values are shared with the original, not copied. Unity clones only
			// public or [SerializeField] fields and gives the copy its own lists and arrays.
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					object value = f.GetValue(source);
					Array array = value as Array;
					if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) {
						Array mapped = (Array)array.Clone();
						for (int i = 0; i < array.Length; i++)
							mapped.SetValue(Map(array.GetValue(i), map), i);
						value = mapped;
					}
					f.SetValue(copy, Map(value, map));
				}
		}

		static object Map(object value, Dictionary<Object, Object> map) {
			Object mapped;
			return value is Object && map.TryGetValue((Object)value, out mapped) ? mapped : value;
		}
	}
}
