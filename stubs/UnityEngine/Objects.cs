// Stand-in for the Unity 4 engine (UnityEngine.dll): objects of the scene. Object (a destroyed one reads
// as null), GameObject, Component, Behaviour, MonoBehaviour (coroutines), Transform (parent and children;
// a child keeps its own world position).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {

	public class Object {
		static int lastId;
		internal readonly int id = ++lastId;
		internal bool destroyed;
		internal string objName = "";

		Object owner() {
			Component c = this as Component;
			return c != null && (object)c.gameObject != null ? c.gameObject : this;
		}
		public string name {
			get { return owner().objName; }
			set { owner().objName = value; }
		}

		internal static bool dead(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !dead(o); }
		public static bool operator ==(Object a, Object b) {
			bool da = dead(a), db = dead(b);
			return da || db ? da && db : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && dead(this); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) {
			// Only GameObjects and components are queued for destruction here; any other Object,
			// such as a Material or a Texture, is left as it is, whereas Unity destroys those too.
			if (!dead(obj) && (obj is GameObject || obj is Component)) Engine.destroyLater(obj);
		}

		public static Object Instantiate(Object original) { return Resources.instantiate(original); }

		// An array of the element type asked for, of the components (or GameObjects) of active scene objects.
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.scene) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene, active = true;
		internal JsonElement? prefab; // set on what Resources.Load returns

		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when a tag that is not defined
		/// in the project is assigned.
		/// </summary>
		public string tag { get; set; }
		public int layer { get; set; }
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, true) {}
		internal GameObject(string name, bool scene) {
			this.name = name;
			tag = "Untagged";
			transform = (Transform)addRaw(typeof(Transform));
			inScene = scene;
			if (scene) Engine.scene.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy && inScene) Engine.awakeTree(this);
		}

		internal Component addRaw(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public Component AddComponent(Type componentType) {
			Component c = addRaw(componentType);
			if (inScene && activeInHierarchy) Engine.awake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		// By class name, searched in UnityEngine first, then in the other loaded assemblies.
		public Component AddComponent(string className) {
			Type t = Engine.componentType(className);
			if (t == null) throw new ArgumentException("AddComponent: no component class named " + className);
			return AddComponent(t);
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		// By class name (a base class's name finds the derived component too).
		public Component GetComponent(string type) {
			foreach (Component c in components)
				for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		// Self first, then the children, depth first; active objects only.
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			List<T> list = new List<T>();
			collect(transform, list, includeInactive);
			return list.ToArray();
		}
		static void collect<T>(Transform t, List<T> list, bool inactive) {
			if (!inactive && !t.gameObject.activeInHierarchy) return;
			list.AddRange(t.gameObject.components.OfType<T>());
			foreach (Transform child in t.children) collect(child, list, inactive);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		// Active objects only; "User1/Guantes" goes down to a child by name.
		public static GameObject Find(string name) {
			string[] parts = name.Split('/');
			foreach (GameObject go in Engine.scene) {
				if (go.objName != parts[0] || go.destroyed || !go.activeInHierarchy) continue;
				GameObject found = down(go, parts, 1);
				if (found != null) return found;
			}
			return null;
		}
		static GameObject down(GameObject go, string[] parts, int i) {
			if (i == parts.Length) return go;
			foreach (Transform child in go.transform.children) {
				if (child.gameObject.objName != parts[i] || !child.gameObject.active) continue;
				GameObject found = down(child.gameObject, parts, i + 1);
				if (found != null) return found;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			// A tag that is not defined gives an empty array here, unlike Unity, which throws.
			return Engine.scene.Where(go => !go.destroyed && go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component {
		/// <summary>
		/// Changing enabled only sets the flag here, while Unity also sends OnEnable or OnDisable
		/// to the behaviour of an active object when the flag changes.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		// Runs at once up to the first yield, then once a frame after Update; honours WaitForSeconds.
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine co = new Coroutine(this, routine);
			Engine.startCoroutine(co);
			return co;
		}
	}

	public sealed class Coroutine {
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal float wait;
		internal int frame;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component {
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 position { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform parent {
			get { return parentT; }
			set {
				if ((object)parentT != null) parentT.children.Remove(this);
				parentT = value;
				if ((object)value != null) value.children.Add(this);
			}
		}

		// Local space, degrees.
		public void Rotate(Vector3 eulerAngles) { rotation = (rotation * Quaternion.Euler(eulerAngles)).normalizedQ(); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.look(worldPosition - position); }
	}
}
