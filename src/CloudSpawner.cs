/*
 * Spawns a cloud at a random horizontal position each time the player's run distance has grown by
 * more than cloudCooldown since the last cloud. It checks every half second, and only in chapters
 * below 3.
 */
using UnityEngine;
using System.Collections;

public class CloudSpawner : MonoBehaviour {
	
	public GameObject gameData;
	public GameObject objPlayer;
	
	public GameObject objCloud;
	
	public bool isSpawningCloud;
	
	public float cloudCooldown;
	public float lastCloud;
	
	void Awake() {
		gameData = GameObject.FindGameObjectWithTag("Game Data");
		objPlayer = GameObject.FindGameObjectWithTag("Player Object");
	}
	
	void Start () {
		if(gameData.GetComponent<GameData>().chapter < 3) {
			isSpawningCloud = true;
			StartCoroutine(TimedCloudSpawner(cloudCooldown));
		}
	}
	
	IEnumerator TimedCloudSpawner (float cd) {
		// Starting at -cd makes the first check compare against 0, so the first cloud appears as
		// soon as runDistance is above zero; e.g. cd 20 gives a threshold of -20 + 20 = 0.
		lastCloud = -cd;
		while(isSpawningCloud) {
			yield return new WaitForSeconds(0.5f);
			if(objPlayer.GetComponent<PlayerController>().runDistance > (lastCloud + cd) ) { // if player distance is greater than last cloud spawn distance plus cooldown
				lastCloud = objPlayer.GetComponent<PlayerController>().runDistance;
				Instantiate(objCloud, new Vector3(Random.Range(-100.0f, 50), 50.0f, 200), Quaternion.Euler(0, 0, 0));
			}
		}
	}
}
