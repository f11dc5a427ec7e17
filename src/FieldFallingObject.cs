/*
 * Moves an obstacle by fallSpeed on y and minus fallSpeed on z every physics step, then resolves
 * what it hits by tag. The base movement is not called, so player speed and sideways drift do not
 * affect it.
 */
using UnityEngine;

public class FieldFallingObject : FieldObstacle {
	
	public float fallSpeed;
	
	protected override void FixedUpdate(){
		
		// The offset is not scaled by time, so fallSpeed is a distance per fixed step.
		transform.Translate(new Vector3(0,fallSpeed,-fallSpeed));
		
	}
	
	protected override void OnTriggerEnter(Collider col)
	{
		
		if(col.gameObject.tag == "Player Object" && !ignorePlayer) {
			if(specialEffect > 0) {
				ApplyEffect(specialEffect);
			}
			DestroyThis(deathTime);
		}
		
		if(col.gameObject.tag == "Ground") {
			// The ground object it hits is destroyed along with this one.
			Destroy(col.gameObject);
			DestroyThis(deathTime);
		}
		
		if(col.gameObject.tag == "Enemy Object" && !ignoreEnemies) {
			col.GetComponent<Enemy>().UpdateHealth(-damageValue);
			// The second knockback value is five times the rank; rank 2 gives 2 and 10.
			col.GetComponent<Enemy>().KnockBack(speedPenaltyRank, speedPenaltyRank*5f);
			DestroyThis(deathTime);
		}
		
		if(col.gameObject.tag == "Explosion") {
			DestroyThis(deathTime);
		}
		
		if(col.gameObject.tag == "Player Bullet" && destroyOnBulletContact) {
			DestroyThis(deathTime);
		}

        // Boss contact always ends the object; only a plasma object deals damage, at double value,
        // and broadcasts PlasmaHit.
        if (col.gameObject.tag == "Boss Object")
        {
            if (plasma)
            {
                Debug.Log("Plasma Hit!");
                col.GetComponent<Enemy>().UpdateHealth(-damageValue*2);
                Messenger.Broadcast("PlasmaHit");
            }
            DestroyThis(deathTime);
        }
	}
}
