/*
 * Replaces the base movement entirely. Drift is horSpeed / 10, ten times the base rate, and there
 * is no vertical motion. Speed never drops below minSpeed, and clouds are removed past z -500
 * rather than -140.
 */
using UnityEngine;

public class CloudController : FieldItemController {
	
	protected override void FixedUpdate () {
		
		speed = objPlayer.GetComponent<PlayerController>().playerSpeed * 0.75f;
		
		if( speed < minSpeed ) {
			speed = minSpeed;
		}
		
		transform.Translate(new Vector3(horSpeed / 10f, 0f, -Time.deltaTime*speed));
		
		if(transform.position.z < -500) {
			Destroy(this.gameObject);	
		}
		
	}
	
}
