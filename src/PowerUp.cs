/*
 * Runs a power-up pickup: it spins while play is live, expires after timeActive seconds outside
 * the tutorial, and on contact with a Character attaches the component named by power, binds it to
 * that character, registers it there and removes itself.
 */
using System;

using UnityEngine;
using com.ethereal.audio.ethAudio;

public class PowerUp : MonoBehaviour {
	public float timeActive;
	public string power;

	private float timeToDestroy;

	protected void Start() {
		this.timeToDestroy = 0;
	}

	protected void OnTriggerEnter(Collider other) {
		if (other.gameObject.GetComponent<Character>() != null) {

			Character character = other.gameObject.GetComponent<Character>();
			
			// power must name a component type that implements IPower.
			IPower p = (IPower) character.gameObject.AddComponent(this.power);
			p.setBotReference(character);
			character.addPower(p);

			UnityEngine.Object.Destroy(this.gameObject);

            // Unity defers Destroy to the end of the frame, so this tutorial callback still runs.
            if (GameController.type == GameController.TYPE_TUTORIAL) {
                GameTutorial game = (GameTutorial) GameController.instance.getCurrentGame();
                game.powerUpTaken();
            }
        }
	}

	protected void FixedUpdate() {
		if (GameController.instance.getGameOver() || GameController.instance.getPause()) 
			return;

		this.transform.Rotate(Vector3.down * Time.deltaTime * 100f);

        if (GameController.type != GameController.TYPE_TUTORIAL) {

            this.timeToDestroy += Time.deltaTime;

            if (this.timeToDestroy > this.timeActive) {
                UnityEngine.Object.Destroy(this.gameObject);
            }
        }
	}
}
