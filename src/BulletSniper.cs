/*
 * Piercing bullet that never destroys itself on contact. It deals full damage when it enters an
 * enemy, flyer or boss, then half damage on every physics step it stays inside.
 */
using UnityEngine;

public class BulletSniper : Bullet
{
	protected override void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.tag == "Enemy Object")
		{
			col.GetComponent<Enemy>().OnBulletHit(-damage);
		}
		
		if (col.gameObject.tag == "Flying Enemy Object")
		{
			col.GetComponent<Enemy>().OnBulletHit(-damage);
		}

		if (col.gameObject.tag == "Boss Object")
		{
			col.GetComponent<Enemy>().OnBulletHit(-damage);
		}
	}
	
	void OnTriggerStay (Collider col)
	{
		if (col.gameObject.tag == "Enemy Object")
		{
			// With damage 10, a target takes 10 on entry plus 5 for each overlapping step.
			col.GetComponent<Enemy>().OnBulletHit(-damage * 0.5f);
		}
		
		if (col.gameObject.tag == "Flying Enemy Object")
		{
			col.GetComponent<Enemy>().OnBulletHit(-damage * 0.5f);
		}

		if (col.gameObject.tag == "Boss Object")
		{
			col.GetComponent<Enemy>().OnBulletHit(-damage * 0.5f);
		}
	}
}
