// Replacement for the studio's Ethereal library (com.ethereal.util.ethTimer): a timer counting game
// time (Time.deltaTime) through an EthTimerGO on a GameObject of its own; destroying it cancels it.
using System;
using UnityEngine;

namespace com.ethereal.util.ethTimer {

	public class EthTimer {
		public EthTimer(int ms, Action<object> function, object argument = null, int times = 1) {
			EthTimerGO t = new GameObject("EthTimer").AddComponent<EthTimerGO>();
			t.ms = ms; t.function = function; t.argument = argument; t.times = times;
		}
	}

	public class EthTimerGO : MonoBehaviour {
		internal int ms, times;
		internal Action<object> function;
		internal object argument;
		private double elapsed; // ms
		private bool done;

		private void Update() {
			if (done) return;
			elapsed += Time.deltaTime * 1000.0;
			while (times > 0 && elapsed >= ms - 0.01) { // tolerance for float frame steps
				elapsed -= Math.Max(ms, 1);
				times--;
				if (function != null) function(argument);
			}
			if (times <= 0) {
				done = true;
				Destroy(gameObject);
			}
		}
	}
}
