/*
 * Moves one ground tile toward the camera every physics step, at a speed taken from the player's.
 * When the tile reaches z = 0 it requests the next tile once, and it destroys itself one full tile
 * length past that point.
 */
using UnityEngine;

public class GroundScroll : MonoBehaviour {
	
	[HideInInspector]
	public GameObject objPlayer;
	public GameObject levelController;
	public GameObject objGround;
	public GameObject tileSprite;
	
	[HideInInspector]
	public Vector3 offset;
	[HideInInspector]
	public Vector3 offsetSpeed;
	
	[HideInInspector]
	public float playerSpeed;
	[HideInInspector]
	public float scrollSpeed;
	[HideInInspector]
	public float minSpeed;
	
	[HideInInspector]
	public int lastGround;
	
	public bool tiled;
	
	public float groundDistance;

	void Awake () {
		objPlayer = GameObject.FindGameObjectWithTag("Player Object");
		levelController = GameObject.FindGameObjectWithTag("Level Controller");
	}
	
	void Start () {
		playerSpeed = 100.0f;
		groundDistance = levelController.GetComponent<GroundSpawner>().groundDistance;
		offset = Vector3.zero;
		offsetSpeed = new Vector3(0, 0, scrollSpeed);
		
		minSpeed = objPlayer.GetComponent<PlayerController>().minEnvSpeed * 0.1f;
		
	}
	
	void FixedUpdate () {
		
		// E.g. playerSpeed 200 gives 200 / 40 = 5 per step; the result is floored at a tenth of
		// minEnvSpeed, which is read once in Start.
		scrollSpeed = objPlayer.GetComponent<PlayerController>().playerSpeed / 40.0f;
		
		if(scrollSpeed < minSpeed) { scrollSpeed = minSpeed; }
		
		offsetSpeed = new Vector3(0, -scrollSpeed, 0);
		offset -= offsetSpeed * Time.deltaTime;
		
		// if in intro state, ground is stationary
		if(objPlayer.GetComponent<PlayerController>().CurrentState.ToString() != typeof(PlayerController.Intro).ToString()) {
			// Translate works in local space and is not scaled by deltaTime. With the 90 degree X
			// rotation given at spawn, local -Y points along world -Z, which is what the z checks
			// below rely on.
			transform.Translate(offsetSpeed);
		}
		
		
		
		if(transform.position.z <= 0 && !tiled) {
			// The next tile goes one groundDistance further back, so tiles stay end to end; tiled
			// limits this to one request per tile.
			Messenger.Broadcast("SpawnGround", transform.position.z + groundDistance);
			tiled = true;
		}
		
		if(transform.position.z <= -groundDistance) {
			Destroy(gameObject);
		}
		
		
	}
}
