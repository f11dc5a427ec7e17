/*
 * Eases a transform's local position toward targetVector on each fixed step. In ping-pong mode,
 * after 'duration' steps it swaps the target with the start point.
 */
using UnityEngine;

public class AnimatePosition : MonoBehaviour 
{
	public bool isAnimating;
	 public float speed;
	 public float duration;

	 private float durationCounter;
	 public Vector3 initialVector;
	 public Vector3 targetVector;
	 private Vector3 tempVector;
	 public bool isPingPong;
	
	 void Start () 
	 {
		// This overwrites any inspector value with the position at Start.
		initialVector = transform.localPosition;
	 }
	 
	 void FixedUpdate () 
	 {
	 	if(isAnimating)
	 	{
			 transform.localPosition = Vector3.Lerp(transform.localPosition, targetVector, Time.deltaTime * speed);
			 // This counts fixed steps, not seconds. At a 0.02 s step, a duration of 50 means one
			 // second per leg.
			 durationCounter++;
			 
			 if(isPingPong)
			 {
			 	if(durationCounter >= duration)
			 	{
				 	durationCounter = 0;

				 	tempVector = initialVector;
				 	initialVector = targetVector;
				 	targetVector = tempVector;
				}
		 	}
		 }
	 }
}
