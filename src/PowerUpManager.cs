/*
 * Spawns power-ups on a timer through a static instance set in Awake: while started, Update counts
 * unpaused time and calls putPowerUp once timeActivation is reached, and putPowerUp restarts the
 * count. putPowerUp can also be called directly to place a chosen power-up near the SpawnPoint
 * object.
 */
using System;

using UnityEngine;

public class PowerUpManager : MonoBehaviour {
	public float timeActivation;
	public Vector3 spawnPoints;
	private float timeToActivate;
	private bool activated;

	public static PowerUpManager instance;
	
	protected void Awake() {
		this.activated = false;
		PowerUpManager.instance = this;
	}
	
	protected void Update() {
		if (GameController.instance.getGameOver() || GameController.instance.getPause()) 
			return;
		
		if (this.activated) {
			
			if (this.timeToActivate < this.timeActivation) {
				
				this.timeToActivate += Time.deltaTime;
			} else {
				putPowerUp();
			}
		}
	}

	public static void putPowerUp(int powerUpNumber = 0) {
        GameObject prefabPowerUp;
		Vector3 pos = GameObject.Find("SpawnPoint").transform.position;
		// Random offset of up to 3 units on x and z; the prefab keeps its own y.
		pos += new Vector3(UnityEngine.Random.Range(-3.0F, 3.0F), 0.0f, UnityEngine.Random.Range(-3.0F, 3.0F));

        // 0 or less picks PowerUp1 to PowerUp4, since integer Random.Range excludes its upper
        // bound.
        if (powerUpNumber <= 0) {
            prefabPowerUp = (GameObject)GameObject.Instantiate(
                Resources.Load("Game/PowerUpPrefab/PowerUp" + UnityEngine.Random.Range(1, 5)));
        } else {
            prefabPowerUp = (GameObject)GameObject.Instantiate(
                Resources.Load("Game/PowerUpPrefab/PowerUp" + powerUpNumber));
        }

        prefabPowerUp.transform.position = new Vector3(pos.x, prefabPowerUp.transform.position.y, pos.z);

        // Any spawn, whether timed or direct, restarts the countdown.
        if (PowerUpManager.instance != null) {
            PowerUpManager.instance.timeToActivate = 0;
        }
    }
	
	public void startManager() {
		this.activated = true;
        this.timeToActivate = 0;
	}
	
	public void stopManager() {
		this.activated = false;
	}

}
