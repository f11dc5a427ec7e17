/*
 * An obstacle on the field. It scrolls past like every field item; bullets that do not pierce stop
 * on it when destroyBullet is set, and running into it hurts the player by damageValue and slows
 * the player by speedPenaltyRank (10% a rank) for a second. Falling objects and bites reuse its
 * values and ApplyEffect.
 */
using UnityEngine;

public class FieldObstacle : FieldItemController {
	
	public bool destroyBullet;
	public float damageValue;
	public float speedPenaltyRank;
	public int specialEffect;
	public bool plasma;
	public bool ignorePlayer;
	public bool ignoreEnemies;
	public bool destroyOnBulletContact;
	
	protected override void OnTriggerEnter(Collider col) {
		if(col.gameObject.tag == "Player Object" && !ignorePlayer) {
			if(specialEffect > 0) {
				ApplyEffect(specialEffect);
			}
			col.GetComponent<PlayerController>().isAttacked(damageValue);
			Messenger.Broadcast<float, float>("ChangePlayerSpeed", speedPenaltyRank, 1f);
			DestroyThis(deathTime);
		}
	}
	
	protected void ApplyEffect(int status) {
		if (status == 1) {
			Messenger.Broadcast("DebuffStun");
		}
		if (status == 2) {
			Messenger.Broadcast("DebuffWound");
		}
		if (status == 3) {
			Messenger.Broadcast("DebuffBurn");
		}
	}
}
