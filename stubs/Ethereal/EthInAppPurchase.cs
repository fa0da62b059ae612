// Stand-in for the in-app purchase service (com.ethereal.ethInAppPurchase): keeps the catalogue and
// answers every purchase at once, unpaid; only a test's own setTestAnswer(true) makes it answer paid.
using System.Collections.Generic;

namespace com.ethereal.ethInAppPurchase {

	public delegate void PurchaseCallback(string id, bool paid);

	public class EthInAppPurchase {
		private static EthInAppPurchase instance;
		public static EthInAppPurchase getInstance() {
			if (instance == null) instance = new EthInAppPurchase();
			return instance;
		}

		private readonly Dictionary<string, string[]> items = new Dictionary<string, string[]>();
		private bool testAnswer;

		public void addItem(string id, string androidId, string iosId) { items[id] = new[] { androidId, iosId }; }
		public void start() {}
		public void purchase(string id, PurchaseCallback callback) {
			if (callback != null) callback(id, testAnswer);
		}

		// Host/test hook: the answer of the next purchases (nothing in the product calls it).
		public void setTestAnswer(bool paid) { testAnswer = paid; }
	}
}
