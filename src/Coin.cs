/*
 * Runs a collectible coin: it spins while play is live, reports its position to GameController and
 * destroys itself when an object with a User component enters its trigger, and outside the
 * tutorial it expires after 30 seconds of unpaused play.
 */
using System;

using UnityEngine;
using com.ethereal.audio.ethAudio;

public class Coin : MonoBehaviour {

	private float lastTime;
    private GameObject arrowPrefab;

	protected void Start() {
		lastTime = 0;
        // Only in the tutorial, a marker arrow is spawned as a separate object beside the coin and
        // turned to face the main camera, so OnDestroy has to remove it along with the coin.
        if (GameController.type == GameController.TYPE_TUTORIAL && this.arrowPrefab == null) {
            this.arrowPrefab = (GameObject)Instantiate(Resources.Load("Flecha"));

            Vector3 pos = this.transform.position;
            pos.z += 0.25f;
            pos.x += 0.12f;
            pos.y += 0.25f;

            this.arrowPrefab.transform.position = pos;
            this.arrowPrefab.transform.LookAt(Camera.main.transform.position);
        }
	}

	protected void OnTriggerEnter(Collider other) {
		if (other.gameObject.GetComponent("User") != null) {
            GameController.instance.coinTaken(this.transform.position);
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}

	protected void FixedUpdate() {
		if (GameController.instance.getGameOver() || GameController.instance.getPause()) {
            return;
        }
        
		this.transform.Rotate(Vector3.left * Time.deltaTime * 100f);

        if (GameController.type != GameController.TYPE_TUTORIAL) {
            // Paused and game-over steps return early above, so they do not count toward the 30
            // seconds.
            this.lastTime += Time.deltaTime;
            if (this.lastTime > 30f) {
                UnityEngine.Object.Destroy(this.gameObject);
            }
        }
	}

    protected void OnDestroy() {
        if (this.arrowPrefab != null) {
            UnityEngine.Object.Destroy(this.arrowPrefab);
        }
    }
}
