/*
 * Moves with the inherited obstacle movement until it reaches fallPos, then spawns one falling
 * object. It grows or shrinks every step while that object falls and removes itself once the
 * object is gone.
 */
using UnityEngine;

public class FieldFallingObjectSpawner : FieldObstacle {
	
	public GameObject objFalling;
	public GameObject fallingObj;
	public float fallHeight;
	public float fallPos;
	public bool falling;
	public bool fallen;
	public bool reverseScale;
	
	protected override void FixedUpdate(){
		
		base.FixedUpdate();
		
		// fallen allows a single spawn; fallingObj keeps the spawned instance for the check below.
		if(transform.position.z <= fallPos && !fallen) {
			fallen = true;
			falling = true;
			// Spawned fallHeight below and fallHeight further along z than this marker.
			fallingObj = (GameObject) Instantiate(objFalling, new Vector3(transform.position.x, transform.position.y - fallHeight, transform.position.z + fallHeight), Quaternion.identity);			
		}
		if(falling) {
			if(!reverseScale) {
				// Each step adds 0.1 to every axis, so a scale of 1 reaches 2 after ten steps.
				transform.localScale = new Vector3(transform.localScale.x + 0.1f, transform.localScale.y + 0.1f, transform.localScale.z + 0.1f);				
			} else {
				transform.localScale = new Vector3(transform.localScale.x - 0.1f, transform.localScale.y - 0.1f, transform.localScale.z - 0.1f);				
			}
		}
		
		// A destroyed Unity object compares equal to null, so this runs once the falling object
		// has been destroyed.
		if(fallen && fallingObj == null) {
			Destroy(this.gameObject);
		}
	}
}
