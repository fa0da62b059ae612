// Stand-in for the Unity 4 engine (UnityEngine.dll): what the game sees of drawing and animation, drawing
// and playing nothing. Camera (orthographic ScreenPointToRay), Animator (parameters and the state last
// played), Renderer, Material, Texture, Texture2D.
using System.Collections.Generic;

namespace UnityEngine {

	public class Camera : Behaviour {
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5;

		// The first active object tagged MainCamera that has a Camera.
		public static Camera main {
			get {
				foreach (GameObject go in Engine.scene) {
					if (go.destroyed || go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position) {
			float half = Screen.height / 2f;
			Transform t = transform;
			return new Ray(t.position + t.right * ((position.x - Screen.width / 2f) / half) * orthographicSize
				+ t.up * ((position.y - half) / half) * orthographicSize, t.forward);
		}
	}

	public struct AnimatorStateInfo {
		readonly string state;
		internal AnimatorStateInfo(string state) { this.state = state; }
		// "Base.x" (or "x") when x was the state last played.
		public bool IsName(string name) {
			return !string.IsNullOrEmpty(state) && (name == state || name.EndsWith("." + state));
		}
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		string state = "";

		public float speed { get; set; } = 1;
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) {
			bool v;
			return bools.TryGetValue(name, out v) && v;
		}
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) {
			state = stateName.Substring(stateName.LastIndexOf('.') + 1);
		}
		public void StopPlayback() {}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
	}

	public class Renderer : Component {
		public bool enabled { get; set; } = true;
		public Material[] materials { get; set; } = new Material[0];
		// The first material, one made if there is none.
		public Material material {
			get {
				if (materials == null || materials.Length == 0) materials = new[] { new Material() };
				return materials[0];
			}
			set {
				if (materials == null || materials.Length == 0) materials = new[] { value };
				else materials[0] = value;
			}
		}
	}

	public class Material : Object {
		internal Material() {}
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
	}

	public class Texture : Object {}
	public class Texture2D : Texture {}
}
