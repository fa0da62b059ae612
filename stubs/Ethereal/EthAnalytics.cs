// Stand-in for the analytics service (com.ethereal.analytics, over Google Analytics and the studio's
// own backend): each call logs a line through Debug.Log and sends nothing; there are no remote variables.
using UnityEngine;

namespace com.ethereal.analytics {

	public class EthAnalytics {
		private static EthAnalytics instance;
		public static EthAnalytics getInstance() {
			if (instance == null) instance = new EthAnalytics();
			return instance;
		}

		public void ConfigureGoogleAnalytics(string trackingId, string appName, string bundleId, string version, GoogleAnalyticsV3.DebugMode mode) {
			Debug.Log("Analytics: Google Analytics " + trackingId + " for " + bundleId + " (not sent)");
		}
		public void ConfigureEthSystem(string url, MonoBehaviour owner) {
			Debug.Log("Analytics: backend " + url + " (not sent)");
		}
		public void LogEvent(string category, string action, string label, long value, MonoBehaviour owner) {
			Debug.Log("Analytics event: " + category + " / " + action + " / " + label + " / " + value);
		}
		public void LogScreen(string screen, MonoBehaviour owner) {
			Debug.Log("Analytics screen: " + screen);
		}
		// No remote variables here.
		public string GetVariable(string name) { return null; }
	}
}
