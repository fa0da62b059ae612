// Stand-in for the Facebook service (com.ethereal.social): nothing can be posted from here, so
// PostFB answers its callback at once that it could not post.
using System;

namespace com.ethereal.social {

	public class EthFacebook {
		private static EthFacebook instance;
		public static EthFacebook GetInstance() {
			if (instance == null) instance = new EthFacebook();
			return instance;
		}

		public void PostFB(string link, string name, string caption, string description, string picture, Action<bool, string> callback) {
			if (callback != null) callback(false, "Facebook is not available");
		}
	}
}
