// Replacement for the studio's Ethereal library (com.ethereal.display.screen): the MonoBehaviour that
// owns the root GUI manager and fits the design size to the screen. Draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine;
using com.ethereal.display.components;

namespace com.ethereal.display.screen {

	public class EthGUIScreen : MonoBehaviour {
		public EthComponentManager gui = new EthComponentManager(null);
		public float wOffset;

		// wOffset: the horizontal margin, in design units, when w x h is fitted to the screen.
		public void centerScreen(float w, float h) {
			float scale = Math.Min(Screen.width / w, Screen.height / h);
			wOffset = Math.Max(0f, (Screen.width / scale - w) / 2);
		}

		public void setOffsetComponents(Vector2 offset) {} // looks: nothing is drawn

		private static readonly List<Action> pressed = new List<Action>();
		internal static void atGUI(Action press) { pressed.Add(press); }

		// The host's presses are handled here first; an exception they raise is the script's, like OnGUI's own.
		public virtual void OnGUI() {
			while (pressed.Count > 0) {
				Action press = pressed[0];
				pressed.RemoveAt(0);
				press();
			}
			EthOnGUI();
		}
		protected virtual void Update() {}
		protected virtual void EthOnGUI() {}
	}
}
