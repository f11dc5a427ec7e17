/*
 * A food or drink on the field. It scrolls past like every field item; running into it gives the
 * player its damage boost and its score multiplier (0 = none), shows the contact effect at the item
 * and ends the item.
 */
using UnityEngine;

public class FieldPowerUp : FieldItemController {
	
	public float damageBoost;
	public float scoreMultiplier;
	
	protected override void OnTriggerEnter(Collider col) {
		if(col.gameObject.tag == "Player Object") {
			if(damageBoost > 0) {
				Messenger.Broadcast<float>("ActivateDamageBoost", damageBoost);
			}
			if(scoreMultiplier > 0) {
				Messenger.Broadcast<float>("ActivateScoreMultiplier", scoreMultiplier);
				Messenger.Broadcast("AnimateMultiplierNotice");
			}
			if(objContact != null) {
				Instantiate(objContact, transform.position, transform.rotation);
			}
			DestroyThis(deathTime);
		}
	}
}
