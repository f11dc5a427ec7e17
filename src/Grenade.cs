/*
 * Thrown projectile that flies in a straight line toward a target point. It swells until it passes
 * the halfway z, shrinks back after that, and on reaching the target z spawns its death and corpse
 * objects and removes itself. Start fixes the target x from throwType and accuracy, and
 * FixedUpdate does the motion, scaling and arrival test.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{
	public GameObject objPlayer;
	public GameObject death;
	public GameObject corpse;

	public float speed;
	[HideInInspector]
	public float originScaleX, originScaleY, originScaleZ;
	public float scaleMultiplier;
	[HideInInspector]
	public int animationPhase;
	[HideInInspector]
	public float explodePosX;
	public float explodePosZ;
	public float midPoint;

	public int throwType;
	public float accuracy;
	[HideInInspector]
	public float variance;
	
	void Awake ()
	{
		objPlayer = GameObject.FindGameObjectWithTag("Player Object");
	}

	void Start ()
	{
		originScaleX = transform.localScale.x;
		originScaleY = transform.localScale.y;
		originScaleZ = transform.localScale.z;

		// This is the halfway z between the spawn point and the target, and the phase and arrival
		// tests assume z increases toward explodePosZ.
		midPoint = ((transform.position.z + explodePosZ) * 0.5f);
		
		// Accuracy 80 gives variance 10, so x lands within ±10 of the aim point, while accuracy
		// 100 is exact.
		variance = (100 - accuracy) * 0.5f;

		// Type 0 aims at the thrower's own x, type 1 anywhere within ±40, and type 2 at the
		// player's x. Any other type keeps the existing explodePosX.
		if (throwType == 0)
		{
			explodePosX = transform.position.x + Random.Range(-variance, variance);
		}
		else if (throwType == 1)
		{
			explodePosX = Random.Range(-40f, 40f);
		}
		else if (throwType == 2)
		{
			explodePosX = objPlayer.transform.position.x + Random.Range(-variance, variance);
		}
	}

	void FixedUpdate ()
	{
		transform.position = Vector3.MoveTowards(transform.position, new Vector3(explodePosX, -explodePosZ/2, explodePosZ), Time.deltaTime * speed);
		
		if (animationPhase == 0)
		{
			transform.localScale = Vector3.MoveTowards(transform.localScale, new Vector3(originScaleX * scaleMultiplier, originScaleY * scaleMultiplier, originScaleZ * scaleMultiplier), Time.deltaTime * speed/10);
		}
		else
		{
			transform.localScale = Vector3.MoveTowards(transform.localScale, new Vector3(originScaleX, originScaleY, originScaleZ), Time.deltaTime * speed/10);
		}
		
		if (transform.position.z >= midPoint)
		{
			animationPhase = 1;
		}

		if (transform.position.z >= explodePosZ)
		{
			if (death != null)
			{
				Instantiate (death, new Vector3(transform.position.x, transform.position.y + 20, transform.position.z), Quaternion.identity);
			}

			if (corpse != null)
			{
				Instantiate (corpse, transform.position, Quaternion.identity);
			}
			
			Destroy (gameObject);
		}
	}
}
