// Stand-in for the Unity 4 engine (UnityEngine.dll): the player loop and the state the host sets.
// Engine (host hooks reset and runFrame), messages sent by name, Time, Random, Debug, Input, Screen,
// Application, GUI, GUIUtility, Event.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static int frame;
		const float STEP = 0.02f;

		// Host hook: how many exceptions the scripts raised since the last reset.
		public static int scriptErrors { get; internal set; }

		// Host hook: an empty scene, no input, a 960 x 640 Android screen, Quit not called.
		public static void reset() {
			scriptErrors = 0;
			foreach (GameObject go in scene) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			scene.Clear();
			doomed.Clear();
			coroutines.Clear();
			Physics.reset();
			Input.reset();
			Screen.setSize(960, 640);
			Application.setPlatform(RuntimePlatform.Android);
			Application.quitCalled = false;
			Time.deltaTime = STEP;
			Event.current.type = EventType.Repaint;
			GUI.matrix = Matrix4x4.identity;
			GUIUtility.hotControl = 0;
		}

		// Host hook: one frame of that many seconds. Pending Starts; FixedUpdate and physics in steps of
		// 0.02 s; Update; coroutines; OnGUI (MouseDown pass when a button went down, then Repaint);
		// pending destroys; then the input's "down" flags and touch phases move on.
		public static void runFrame(float seconds) {
			Time.deltaTime = seconds;
			foreach (MonoBehaviour b in behaviours()) start(b);
			// Unlike Unity, which accumulates time and can run no FixedUpdate in a short frame,
			// this stub runs at least one step per frame and drops the remainder: 0.01 s gives one
			// step, and 0.05 s gives two.
			int steps = Math.Max(1, (int)Math.Floor(seconds / STEP + 0.001f));
			for (int i = 0; i < steps; i++) {
				Time.deltaTime = STEP;
				send("FixedUpdate");
				Physics.step(STEP);
			}
			Time.deltaTime = seconds;
			send("Update");
			runCoroutines(seconds);
			if (Input.mouseWentDown) {
				Event.current.type = EventType.MouseDown;
				send("OnGUI");
			}
			Event.current.type = EventType.Repaint;
			send("OnGUI");
			destroyPending();
			Input.advance();
			frame++;
		}

		static List<MonoBehaviour> behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in scene)
				if (go.activeInHierarchy) list.AddRange(go.components.OfType<MonoBehaviour>());
			return list;
		}
		internal static bool live(Component c) {
			Behaviour b = c as Behaviour;
			return !c.destroyed && c.awoken && (b == null || b.enabled) && c.gameObject.inScene && !c.gameObject.destroyed && c.gameObject.activeInHierarchy;
		}
		static void start(MonoBehaviour b) {
			if (b.started || !live(b)) return;
			b.started = true;
			Messages.send(b, "Start");
		}
		static void send(string message) {
			foreach (MonoBehaviour b in behaviours()) {
				if (!live(b)) continue;
				start(b);
				if (live(b)) Messages.send(b, message);
			}
		}

		internal static void awake(Component c) {
			if (c.awoken) return;
			c.awoken = true;
			Messages.send(c, "Awake");
		}
		internal static void awakeTree(GameObject go) {
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) awake(c);
			foreach (Transform child in go.transform.children.ToArray()) awakeTree(child.gameObject);
		}

		internal static void startCoroutine(Coroutine co) {
			co.frame = frame;
			coroutines.Add(co);
			stepCoroutine(co);
		}
		static void stepCoroutine(Coroutine co) {
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Messages.report(e, co.owner, "coroutine");
				more = false;
			}
			if (!more) {
				coroutines.Remove(co);
				return;
			}
			WaitForSeconds w = co.routine.Current as WaitForSeconds;
			// Here, any yielded value other than WaitForSeconds resumes on the next frame; Unity
			// makes a yielded Coroutine wait until that coroutine finishes.
			co.wait = w != null ? w.seconds : 0;
		}
		static void runCoroutines(float seconds) {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.frame == frame) continue;
				if (co.owner.destroyed || co.owner.gameObject.destroyed || !co.owner.gameObject.activeInHierarchy) {
					coroutines.Remove(co);
					continue;
				}
				co.wait -= seconds;
				if (co.wait <= 1E-05f) stepCoroutine(co);
			}
		}

		internal static void destroyLater(Object o) {
			if (!doomed.Contains(o)) doomed.Add(o);
		}
		static void destroyPending() {
			for (int i = 0; i < doomed.Count; i++) {
				if (doomed[i].destroyed) continue;
				if (doomed[i] is GameObject) kill((GameObject)doomed[i]);
				else kill((Component)doomed[i]);
			}
			doomed.Clear();
		}
		static void subtree(GameObject go, List<GameObject> list) {
			list.Add(go);
			foreach (Transform child in go.transform.children) subtree(child.gameObject, list);
		}
		static void kill(GameObject go) {
			List<GameObject> all = new List<GameObject>();
			subtree(go, all);
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray()) if (c.awoken) Messages.send(c, "OnDestroy");
			foreach (GameObject g in all) {
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
				scene.Remove(g);
			}
			go.transform.parent = null;
		}
		static void kill(Component c) {
			if (c is Transform) return;
			if (c.awoken) Messages.send(c, "OnDestroy");
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		// A component class by name: UnityEngine's first, then the other loaded assemblies'.
		internal static Type componentType(string name) {
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			t = searchType(name);
			if (t == null) {
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					foreach (AssemblyName r in a.GetReferencedAssemblies())
						try { Assembly.Load(r); } catch (Exception) {}
				t = searchType(name);
			}
			if (t != null) types[name] = t;
			return t;
		}
		static Type searchType(string name) {
			Assembly ours = typeof(Engine).Assembly;
			IEnumerable<Assembly> all = new[] { ours }.Concat(AppDomain.CurrentDomain.GetAssemblies().Where(a =>
				a != ours && a.GetReferencedAssemblies().Any(r => r.Name == ours.GetName().Name)));
			foreach (Assembly a in all) {
				Type[] ts;
				try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(x => x != null).ToArray(); }
				foreach (Type t in ts)
					if ((t.Name == name || t.FullName == name) && !t.IsAbstract && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}
	}

	// Messages by name, whatever the access: the most derived declaration wins.
	static class Messages {
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		static MethodInfo find(Type type, string name) {
			Dictionary<string, MethodInfo> byName;
			if (!cache.TryGetValue(type, out byName)) cache[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (byName.TryGetValue(name, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
			return byName[name] = m;
		}

		internal static void send(Component c, string name, object arg = null) {
			if (!(c is MonoBehaviour)) return;
			MethodInfo m = find(c.GetType(), name);
			if (m == null) return;
			try {
				m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
			} catch (TargetInvocationException e) {
				report(e.InnerException, c, name);
			} catch (ArgumentException e) {
				report(e, c, name);
			}
		}

		// As Unity does, an exception in a script is logged and the frame goes on.
		internal static void report(Exception e, Component c, string where) {
			Engine.scriptErrors++;
			Console.Error.WriteLine("Exception in " + c.GetType().Name + "." + where + " (" + c.name + "): " + e);
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; } = 0.02f;
	}

	public static class Random {
		static System.Random rng = new System.Random();
		static int seedValue;
		// Seeds the generator so a run can be repeated.
		public static int seed {
			get { return seedValue; }
			set { seedValue = value; rng = new System.Random(value); }
		}
		// The upper bound left out.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		// The upper bound included.
		public static float Range(float min, float max) { return min + (max - min) * (float)(rng.Next(0, (1 << 24) + 1) / (double)(1 << 24)); }
	}

	public static class Debug {
		// A line on standard error.
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	/// <summary>
	/// Only Escape is defined here; Unity's KeyCode has a value for every key.
	/// </summary>
	public enum KeyCode { None = 0, Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		internal bool release;
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input {
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3];
		static readonly List<Touch> touches = new List<Touch>();

		// Host hooks: keys, mouse buttons and fingers, as held now.
		public static void setKey(KeyCode key, bool held) {
			if (held && !keys.Contains(key)) keysDown.Add(key);
			if (held) keys.Add(key); else keys.Remove(key);
		}
		public static void setMouseButton(int button, bool held) {
			if (held && !buttons[button]) buttonsDown[button] = true;
			buttons[button] = held;
		}
		// A finger down (Began on its first frame) or moved (Moved on the next frame).
		public static void setTouch(int fingerId, Vector2 position) {
			int i = touches.FindIndex(t => t.fingerId == fingerId);
			if (i < 0 || touches[i].phase == TouchPhase.Ended) {
				if (i >= 0) touches.RemoveAt(i);
				touches.Add(new Touch { fingerId = fingerId, position = position, phase = TouchPhase.Began });
				return;
			}
			Touch touch = touches[i];
			if (touch.phase != TouchPhase.Began && touch.position != position) touch.phase = TouchPhase.Moved;
			touch.position = position;
			touches[i] = touch;
		}
		// Ended for one frame, then gone.
		public static void releaseTouch(int fingerId) {
			int i = touches.FindIndex(t => t.fingerId == fingerId);
			if (i < 0) return;
			Touch touch = touches[i];
			if (touch.phase == TouchPhase.Began) touch.release = true;
			else touch.phase = TouchPhase.Ended;
			touches[i] = touch;
		}

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		// As on a phone, a finger counts as mouse button 0.
		public static bool GetMouseButton(int button) {
			return button >= 0 && button < 3 && buttons[button] || button == 0 && touches.Any(t => t.phase != TouchPhase.Ended);
		}
		public static bool GetMouseButtonDown(int button) {
			return button >= 0 && button < 3 && buttonsDown[button] || button == 0 && touches.Any(t => t.phase == TouchPhase.Began);
		}
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		internal static bool mouseWentDown { get { return GetMouseButtonDown(0) || buttonsDown.Any(b => b); } }

		internal static void advance() {
			keysDown.Clear();
			Array.Clear(buttonsDown, 0, 3);
			touches.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < touches.Count; i++) {
				Touch t = touches[i];
				t.phase = t.release ? TouchPhase.Ended : TouchPhase.Stationary;
				touches[i] = t;
			}
		}
		internal static void reset() {
			keys.Clear();
			keysDown.Clear();
			Array.Clear(buttons, 0, 3);
			Array.Clear(buttonsDown, 0, 3);
			touches.Clear();
		}
	}

	public static class Screen {
		public static int width { get; private set; } = 960;
		public static int height { get; private set; } = 640;
		// Host hook.
		public static void setSize(int w, int h) { width = w; height = h; }
	}

	public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application {
		public static RuntimePlatform platform { get; private set; } = RuntimePlatform.Android;
		// Host hooks.
		public static void setPlatform(RuntimePlatform p) { platform = p; }
		public static bool quitCalled { get; internal set; }
		/// <summary>
		/// Here Quit only sets the flag the host loop checks; in a Unity player it closes the
		/// application.
		/// </summary>
		public static void Quit() { quitCalled = true; }
	}

	public static class GUI {
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which draws the texture during OnGUI.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) {}
	}

	public static class GUIUtility {
		public static int hotControl { get; set; }
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Used = 12 }

	public class Event {
		public static Event current { get; private set; } = new Event();
		public EventType type { get; set; } = EventType.Repaint;
	}
}
