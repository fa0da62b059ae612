/*
 * Runs a placed mine: it arms after timeToActivate seconds of unpaused play, then explodes when a
 * trigger contact comes from any object other than its owner. The blast stops and pushes away
 * nearby rigidbodies, flags characters as hit by an explosion, spawns an effect, plays a sound and
 * removes the mine.
 */
using System;

using UnityEngine;
using com.ethereal.audio.ethAudio;

public class Mine : MonoBehaviour {

	private float lastTime;
	private bool activated;
	
	private GameObject owner;
	private float timeToActivate;
	private float radiusMine = 2.0f;
	
	/// <summary>
	/// timeToActivate defaults to 0, so a mine that never gets setTimeToActivate arms on its first
	/// unpaused fixed step.
	/// </summary>
	protected void Start() {
		lastTime = 0;
		activated = false;
	}

	protected void OnTriggerEnter(Collider other) {
		
		// explotar
		if (this.activated && other.gameObject != owner) {
			
			explode();
		}
	}

    private void explode() {

        Vector3 pos = this.transform.position;
        // The sphere is centred at GameController's user height instead of the mine's own height.
        pos.y = GameController.posYUser;
        Collider[] hitColliders = Physics.OverlapSphere(pos, this.radiusMine);
        for (int i = 0; i < hitColliders.Length; i++) {
            // Skips the mine's own collider; the owner is kept out only of triggering, not of the
            // blast.
            if (hitColliders[i] && hitColliders[i].rigidbody && hitColliders[i] != this.gameObject.collider) {
                hitColliders[i].rigidbody.velocity = Vector3.zero;

                Character character = hitColliders[i].gameObject.GetComponent<Character>();
                if (character != null) {
                    character.setForceByExplosion(true);
                }

                pos = this.transform.position;
                // The push origin is moved one unit along the hit object's forward vector, with
                // 40000 force and an upward modifier of 2.
                pos += hitColliders[i].transform.forward;
                hitColliders[i].rigidbody.AddExplosionForce(40000f, pos, this.radiusMine, 2f);
            }
        }

        // colocar efecto de explosion
        GameObject go = (GameObject)Instantiate(Resources.Load("Game/Powers/Explosion"));
		go.transform.position = this.transform.position;
        EthAudio.getInstance(null).playEffect("Audio/fx/blast");

        UnityEngine.Object.Destroy(this.gameObject);
	}
	
	private void activate() {

		this.activated = true;

	}
	
	protected void FixedUpdate() {
        if (GameController.instance.getGameOver() || GameController.instance.getPause()) return;
        if (!activated) {
			this.lastTime += Time.deltaTime;
	        if (this.lastTime > timeToActivate) {
				this.activate ();
			}
		}
	}
	
	public void setOwner(GameObject owner) {
		this.owner = owner;
	}
	
	public void setTimeToActivate(float timeToActivate) {
		this.timeToActivate = timeToActivate;
	}
}
