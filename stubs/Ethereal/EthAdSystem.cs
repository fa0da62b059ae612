// Stand-in for the ad service (com.ethereal.ethAdSystem, over AdMob, Vungle and AdColony): shows no ad;
// there is never a video, so OnVirtualCurrencyWon is never raised by itself.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.ethereal.ethAdSystem {

	public class EthAdSystem {
		private static EthAdSystem instance;
		public static EthAdSystem getInstance() {
			if (instance == null) instance = new EthAdSystem();
			return instance;
		}

#pragma warning disable 67 // a won video would raise it; there is none
		public event Action<int> OnVirtualCurrencyWon;
#pragma warning restore 67

		// Networks, priorities and switches change nothing: no ad is shown either way.
		public void initNetwork(string network, Dictionary<string, string> info, MonoBehaviour owner) {}
		public void setPriorityBanner(ArrayList networks) {}
		public void setPriorityInterstitial(ArrayList networks) {}
		public void setPriorityVideo(ArrayList networks) {}
		public void setEnabledBanner(bool enabled) {}
		public void setEnabledInterstitial(bool enabled) {}

		public void initBanner(MonoBehaviour owner) {}
		public void hideBanner() {}
		public void requestInterstitial(MonoBehaviour owner) {}
		public void initInterstitial(MonoBehaviour owner) {}
		// No video to be had.
		public bool initVideo(MonoBehaviour owner) { return false; }
	}
}
