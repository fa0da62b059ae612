// Stand-in for the free iTween animation script: Hash builds the argument table and ScaleTo brings
// the object to the given "scale" at once (no animation).
using System.Collections;
using UnityEngine;

public class iTween {
	public enum EaseType { linear, easeInSine, easeOutSine, easeInOutSine }

	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ScaleTo(GameObject target, Hashtable args) {
		if (target != null && args["scale"] is Vector3) target.transform.localScale = (Vector3)args["scale"];
	}
}
