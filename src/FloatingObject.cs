/*
 * Drifting effect object whose velocity and growth rate decay on every physics step. It has a
 * timed self-destruct and can play a sound when it spawns.
 */
using UnityEngine;

public class FloatingObject : MonoBehaviour
{
	public float moveX;
	public float moveY;
	public float moveZ;
	
	public float decayX;
	public float decayY;
	public float decayZ;

	public float scaleSpeed;
	public float scaleDecay;
	public Vector3 scaleMax;

	public float duration;
	public float delayDuration;
	
	public string soundEffect;

	protected virtual void Start ()
	{
		if (duration > 0)
		{
			Destroy (gameObject, (duration + delayDuration));
		}

		if (Random.value > 0.5f)
		{
			moveX *= -1;
		}
		
		if (soundEffect != string.Empty)
		{
			AudioController.Play (soundEffect);
		}
	}

	protected virtual void FixedUpdate ()
	{
		transform.Translate(new Vector3(moveX * Time.deltaTime, moveY * Time.deltaTime, moveZ * Time.deltaTime));

		// Decay is subtracted per step, not per second: moveY 10 with decayY 1 reaches zero after
		// ten steps and then reverses.
		moveX -= decayX;
		moveY -= decayY;
		moveZ -= decayZ;

		transform.localScale = Vector3.MoveTowards(transform.localScale, scaleMax, Time.deltaTime * scaleSpeed);
		
		// Once scaleSpeed turns negative, MoveTowards pushes the scale away from scaleMax.
		scaleSpeed -= scaleDecay;
	}
}
