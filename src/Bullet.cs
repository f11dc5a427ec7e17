/*
 * Moves a player projectile along a local y/z diagonal, applies damage and slow to enemy colliders
 * it enters, and spawns impact effects when it is destroyed. Awake reads the shared reverse flag.
 * Start loads the hit effect that OnDestroy later spawns. Subclasses override movement and hit
 * handling but keep these lifecycle steps.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public GameObject explosion;
	public GameObject gameData;
	public GameObject hitEffect;
	
	public float speed;
	public float damage;
	public bool penetrate;
	public float duration;
	
	public float slowEffect;
	public float slowDuration;
	public float poisonDamage;
	public float poisonDuration;
	public bool poisonOverride;
	
	public bool reverse;
	
	protected virtual void Awake ()
	{
		gameData = GameObject.FindGameObjectWithTag("Game Data");
		reverse = gameData.GetComponent<GameData>().reverse;
	}
	
	protected virtual void Start ()
	{
		hitEffect = (GameObject)Resources.Load ("projectile/effectBulletHit");
		
		if (duration > 0)
		{
			// Lifetime is jittered by up to 25% either way, so duration 4 gives between 3 and 5
			// seconds. With zero or negative duration, only the range checks in FixedUpdate remove
			// the bullet.
			Destroy (gameObject, duration + Random.Range (-duration * 0.25f, duration * 0.25f));
		}
	}

	protected virtual void FixedUpdate ()
	{
		if (reverse == false)
		{
			// Distance per step is frame time times speed, and the bullet is culled once its local
			// z passes -120. Reverse mode flies the opposite way four times faster and is culled
			// past +120.
			transform.Translate (new Vector3 (0, Time.deltaTime * speed, -Time.deltaTime * speed));
			
			if (transform.localPosition.z < -120)
			{
				Destroy (gameObject);
			}
		}
		else
		{
			transform.Translate (new Vector3 (0, -Time.deltaTime * speed * 4, Time.deltaTime * speed * 4));
			
			if (transform.localPosition.z > 120)
			{
				Destroy (gameObject);
			}
		}
	}

	protected virtual void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.tag == "Enemy Object" || col.gameObject.tag == "Flying Enemy Object")
		{
			Instantiate (Resources.Load("floating/hit_effect"), col.transform.position, Quaternion.Euler(0, 0, 0));
			col.GetComponent<Enemy>().OnBulletHit(-damage);
			
			if (slowDuration > 0)
			{
				col.GetComponent<Enemy>().ApplySlow(slowEffect, slowDuration);
			}
			
			// Destroy is deferred to the end of the frame, so the tag checks below still run for
			// this collider.
			if (penetrate == false)
			{
				Destroy (gameObject);
			}
		}
		
		if (col.gameObject.tag == "Boss Object")
		{
			col.GetComponent<Enemy>().OnBulletHit(-damage);
			
			if (slowDuration > 0)
			{
				// Bosses get half the slow strength for half as long.
				col.GetComponent<Enemy>().ApplySlow(slowEffect/2, slowDuration/2);
			}
			
			if (penetrate == false)
			{
				Destroy (gameObject);
			}
		}
		
		// Because of the && order, FieldObstacle is only looked up for non-penetrating bullets.
		if (col.gameObject.tag == "Obstacle" && penetrate == false && col.GetComponent<FieldObstacle>().destroyBullet == true)
		{
			Destroy (gameObject);
		}
		
		if (col.gameObject.tag == "Enemy Shield")
		{
			Destroy (gameObject);
		}
	}

	public void OnDestroy ()
	{
		if (hitEffect != null)
		{
			Instantiate (hitEffect, transform.position, transform.rotation);
		}
		
		if (explosion != null)
		{
			Instantiate (explosion, new Vector3(transform.position.x, transform.position.y + 10, transform.position.z), Quaternion.identity);
		}
	}
}
