/*
 * Enemy projectile that moves the opposite way to the base bullet, hurts the player on contact and
 * can optionally break obstacles. It keeps Bullet's Awake, Start and OnDestroy, so it also gets
 * the randomized lifetime and the hit effect on destroy.
 */
using UnityEngine;

public class BulletEnemy : Bullet
{
	public float damageSta;
	
	public bool destroyOnPlayer;
	public bool destroyOnObstacle;
	public bool destroyObstacle;
	
	// Special effects
	public int specialEffects;

	protected override void FixedUpdate ()
	{
		transform.Translate(new Vector3(0, -Time.deltaTime * speed, Time.deltaTime * speed));

		// There is no reverse mode here, and the bullet is culled once its local z exceeds 90.
		if (transform.localPosition.z > 90)
		{
			Destroy(gameObject);
		}
	}
	
	protected override void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.tag == "Player Object")
		{
			// ScoreCalculator listens for ComboBreak and closes the running combo when it arrives.
			Messenger.Broadcast("ComboBreak");
			Messenger.Broadcast<int, float>("ChangeStatusPortrait", 2, 0.5f);
			col.GetComponent<PlayerController>().UpdateHealth(-damage);

			if (explosion != null)
			{
				Instantiate (explosion, transform.position, Quaternion.identity);
			}
			
			if (specialEffects > 0)
			{
				// Codes 1 to 3 broadcast the stun, wound and burn debuffs, and any other positive
				// code does nothing.
				ApplyEffect (specialEffects);
			}
			
			if (destroyOnPlayer == true)
			{
				Destroy (gameObject);
			}
		}
		
		if (col.gameObject.tag == "Obstacle")
		{
			if (destroyObstacle == true)
			{
				col.GetComponent<FieldItemController>().DestroyThis(col.GetComponent<FieldItemController>().deathTime);

				if (explosion != null)
				{
					Instantiate (explosion, transform.position, Quaternion.identity);
				}
			}

			if (destroyOnObstacle == true && col.GetComponent<FieldObstacle>().destroyBullet == true)
			{
				Destroy (gameObject);
			}
		}
	}
	
	void ApplyEffect (int status)
	{
		if (status == 1)
		{
			Messenger.Broadcast("DebuffStun");
		}
		if (status == 2)
		{
			Messenger.Broadcast("DebuffWound");
		}
		if (status == 3)
		{
			Messenger.Broadcast("DebuffBurn");
		}
	}
}
