/*
 * Keeps the item five units above the player and five lower in z, strikes the player once after
 * attackDuration, then returns to normal field movement once hangTime has passed. For example,
 * with attackDuration 2 and hangTime 3, the hit lands two seconds after Start and the item starts
 * drifting one second later.
 */
using UnityEngine;

public class FieldEnemyAttacked : FieldItemController {
	
	public GameObject sprite;
	public float attackPower;
	public float attackTime;
	public float hangTime;
	public float attackDuration;
	
	public bool attacked;

	protected override void Start()
    {
		// Set before base.Start so both timers count from the moment the item starts.
		attackTime = Time.time;
		base.Start();
	}

	protected override void FixedUpdate() {
		
		
		if(Time.time >= attackTime + attackDuration && !attacked) {
			// The flag limits the hit to one, even though the time condition stays true on every
			// later step.
			attacked = true;
			objPlayer.GetComponent<PlayerController>().isAttacked(attackPower);
		}
		
		
		if(Time.time >= attackTime + hangTime) {
			base.FixedUpdate();
		} else {
			// hang mid air and begin charging to attack
			transform.position = new Vector3(objPlayer.transform.position.x, objPlayer.transform.position.y + 5f, objPlayer.transform.position.z - 5f);
		}

	}
	
	/// <summary>
	/// Only a melee hit removes it; all other contacts are ignored.
	/// </summary>
	protected override void OnTriggerEnter (Collider col) {
		// close combat with melee weapon
		if (col.gameObject.tag == "Melee") {
			if (objCorpse != null) {
				Instantiate(objCorpse, transform.position, Quaternion.Euler(0,0,0)); 							
			}
			Destroy(this.gameObject);
		}
	}
}
