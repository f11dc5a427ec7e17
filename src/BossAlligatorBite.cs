/*
 * Each physics step grows the obstacle by 0.5 until its x scale reaches 50. Once it reaches z 20
 * or below, it spawns the bite five units higher, only once, and destroys itself.
 */
using UnityEngine;

public class BossAlligatorBite : FieldObstacle {
	public GameObject objBite;
	
	public bool biten;

	protected override void FixedUpdate () {
		base.FixedUpdate ();
		
		if (transform.localScale.x < 50) {
			transform.localScale = new Vector3(transform.localScale.x + 0.5f, transform.localScale.y + 0.5f, transform.localScale.z + 0.5f);
		}
		
		if (transform.position.z <= 20 && !biten) {
			biten = true;
			Instantiate(objBite, new Vector3(transform.position.x, transform.position.y + 5, transform.position.z), Quaternion.identity);
			Destroy(gameObject);
		}
	}
}
