/*
 * Explosive variant that deals no direct damage. Its damage reaches targets only through the
 * explosion object that OnDestroy spawns.
 */
using UnityEngine;

public class BulletExplosive : Bullet
{
	protected override void OnTriggerEnter (Collider col)
	{
		// This runs before any tag test, so explosion must be assigned, and it then carries this
		// bullet's damage.
		explosion.GetComponent<FieldObstacle>().damageValue = damage;

		if (col.gameObject.tag == "Enemy Object" || col.gameObject.tag == "Flying Enemy Object")
		{
			if (penetrate == false)
			{
				Destroy (gameObject);
			}
			else
			{
				// A penetrating round calls OnDestroy directly to spawn the blast while the bullet
				// keeps flying.
				OnDestroy();
			}
		}

		if (col.gameObject.tag == "Boss Object" && penetrate == false)
		{
			Destroy (gameObject);
		}
		
		if (col.gameObject.tag == "Obstacle" && penetrate == false && col.GetComponent<FieldObstacle>().destroyBullet == true)
		{
			Destroy (gameObject);
		}
		
		if (col.gameObject.tag == "Enemy Shield")
		{
			Destroy (gameObject);
		}
	}
}
