// Stand-in for Unity's engine (UnityEngine): objects, components and the transform hierarchy.
// A destroyed object compares equal to null and is false in if (obj), as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return (!a || !b) ? !a && !b : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Copies original's whole object with children and components; returns the copy of the same
		/// kind (a GameObject, or the copy's matching component).
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return PlayerLoop.Clone(original, position, rotation);
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) { PlayerLoop.Doom(obj); }
		public static void DestroyObject(Object obj) { PlayerLoop.Doom(obj); }
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		bool activeSelf = true;

		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool join) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			if (join)
				PlayerLoop.Join(this, false);
		}

		public bool active {
			get { return activeSelf; }
			set { activeSelf = value; }
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActiveRecursively(bool state) {
			activeSelf = state;
			foreach (Transform child in transform.children)
				child.gameObject.SetActiveRecursively(state);
		}

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Attach(c);
			PlayerLoop.Awaken(c);
			return c;
		}

		public Component AddComponent(string className) {
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = a.GetType("UnityEngine." + className) ?? a.GetType(className);
				if (t != null) {
					Component c = (Component)Activator.CreateInstance(t);
					Attach(c);
					PlayerLoop.Awaken(c);
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components)
				if (c is T)
					return (T)c;
			return null;
		}

		/// <summary>
		/// Calls the method of that name on every script of this object.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			if (PlayerLoop.Send(this, methodName, value) == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// SendMessage to this object and all of its children.
		/// </summary>
		public void BroadcastMessage(string methodName) {
			if (Broadcast(methodName) == 0)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		int Broadcast(string methodName) {
			int n = PlayerLoop.Send(this, methodName, null);
			foreach (Transform child in transform.children.ToArray())
				n += child.gameObject.Broadcast(methodName);
			return n;
		}

		/// <summary>
		/// Matches a whole name only; Unity's GameObject.Find also accepts a slash-separated path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in PlayerLoop.Live())
				if (go.name == name)
					return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null here, and an empty array from
		/// FindGameObjectsWithTag, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject go in PlayerLoop.Live())
				if (go.tag == tag)
					return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in PlayerLoop.Live())
				if (go.tag == tag)
					found.Add(go);
			return found.ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag {
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			gameObject.SendMessage(methodName, value, options);
		}

		public void BroadcastMessage(string methodName) { gameObject.BroadcastMessage(methodName); }
	}

	/// <summary>
	/// Scripts: Awake, Start, Update, LateUpdate and OnCollisionEnter are called by name, private
	/// ones too.
	/// </summary>
	public class MonoBehaviour : Component {
		internal bool awoken, started;

		public void Invoke(string methodName, float time) { PlayerLoop.Schedule(this, methodName, time); }
	}

	/// <summary>
	/// Position and rotation relative to the parent; scale is not modelled.
	/// </summary>
	public sealed class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			// Setting parent here keeps localPosition and localRotation, so the world position
			// changes; Unity's parent setter keeps the world position and rotation instead.
			set {
				if (!(parentTransform is null))
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (!(value is null))
					value.children.Add(this);
			}
		}

		public Vector3 position {
			get { return parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		/// <summary>
		/// Moves along the object's own axes.
		/// </summary>
		public void Translate(Vector3 translation) { position = position + rotation * translation; }

		/// <summary>
		/// Turns by Euler angles about the object's own axes.
		/// </summary>
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
	}
}
