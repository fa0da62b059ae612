// Replacement for the studio's Ethereal library (com.ethereal.display.screen): the MonoBehaviour that
// owns the root GUI manager and fits the design size to the screen. Draws nothing.
using System;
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

		public virtual void OnGUI() { EthOnGUI(); }
		protected virtual void Update() {}
		protected virtual void EthOnGUI() {}
	}
}
