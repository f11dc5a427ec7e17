/*
 * Power-up pickup that drifts like FloatingObject, then after duration seconds homes toward the
 * player's x and z while keeping its own height. Touching the player broadcasts the power-up's
 * type and removes the pickup.
 */
using UnityEngine;
using System.Collections;

public class FloatingPowerUp : FloatingObject
{
	public int type;
	
	public GameObject objPlayer;
	public bool isMoving;

	/// <summary>
	/// Start does not call the base, so there is no timed destroy and no sound, and duration only
	/// sets the homing delay.
	/// </summary>
	protected override void Start ()
	{
		objPlayer = GameObject.FindGameObjectWithTag("Player Object");

		if (Random.value < 0.5f)
		{
			moveX *= -1;
		}
		
		StartCoroutine(MoveToSlot(duration));
	}
	
	protected override void FixedUpdate ()
	{
		if (isMoving == false)
		{
			base.FixedUpdate ();
		}
		else
		{
			transform.position = Vector3.Lerp(transform.position, new Vector3(objPlayer.transform.position.x, transform.position.y, objPlayer.transform.position.z), Time.deltaTime * 10);
		}
	}
	
	IEnumerator MoveToSlot (float after)
	{
		yield return new WaitForSeconds(after);

		isMoving = true;
	}
	
	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.tag == "Player Object")
		{
			Messenger.Broadcast<int> ("ReceivePowerUp", type);
			Destroy (gameObject);
		}
	}
}
