// Replacement for the studio's Ethereal library (com.ethereal.util.EthUtils): the static helpers Eth
// for components, renderers, probabilities and numbers.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace com.ethereal.util.EthUtils {

	public static class Eth {
		// The components of go that implement T, in order.
		public static void GetInterfaces<T>(out List<T> list, GameObject go) {
			list = new List<T>();
			foreach (Component c in go.GetComponents<Component>()) {
				if (c is T t) list.Add(t);
			}
		}

		private static IEnumerable<Material> materials(GameObject go) {
			if (go == null) yield break;
			foreach (Renderer r in go.GetComponentsInChildren<Renderer>())
				foreach (Material m in r.materials)
					if (m != null) yield return m;
		}

		public static void TintGameObject(GameObject go, Color color) {
			foreach (Material m in materials(go)) m.color = color;
		}

		public static void SetAlphaGameObject(GameObject go, float alpha) {
			foreach (Material m in materials(go)) {
				Color c = m.color;
				c.a = alpha;
				m.color = c;
			}
		}

		public static void SetVisibleGameObject(GameObject go, bool visible) {
			if (go == null) return;
			foreach (Renderer r in go.GetComponentsInChildren<Renderer>()) r.enabled = visible;
		}

		// True with the given probability (percent).
		public static bool isMeetingProbability(int percent, bool unused) {
			return Random.Range(0, 100) < percent;
		}

		public static int toInt(string s) {
			int v;
			return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
		}
	}
}
