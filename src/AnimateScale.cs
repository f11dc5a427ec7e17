/*
 * Eases local scale between two multiples of the object's starting scale. Start records the base
 * scale, builds the from and to vectors, and snaps to the from vector. In ping-pong mode
 * FixedUpdate reverses direction near the target.
 */
using UnityEngine;

public class AnimateScale : MonoBehaviour 
{
	 public bool isAnimating;
	 public float duration;
	 public float scaleFrom;
	 public float scaleTo;
	 public bool isPingPong;

	 private float scaleTemp;
	 private Vector3 initialVector;
	 private Vector3 vectorFrom;
	 private Vector3 vectorTo;
	 private Vector3 vectorTemp;
	
	 void Start () 
	 {
	 	initialVector = this.transform.localScale;
	 	InitiateVectors();
	 	this.transform.localScale = vectorFrom;
	 }
	 
	 void FixedUpdate () 
	 {
	 	if(isAnimating)
	 	{
			 // 'duration' acts as a rate here: a larger value gives faster easing.
			 this.transform.localScale = Vector3.Lerp(this.transform.localScale, vectorTo, Time.deltaTime * duration);
			 
			 if(isPingPong)
			 {
			 	if(scaleTo > scaleFrom)
			 	{
				 	// Only x is tested, with a margin of 1% of the current x scale. For base x 2
				 	// and scaleTo 1.5, vectorTo.x is 3, so the swap happens once x reaches about
				 	// 2.97.
				 	if(this.transform.localScale.x >= vectorTo.x - (0.01f * this.transform.localScale.x))
				 	{
						scaleTemp = scaleTo;
						scaleTo = scaleFrom;
						scaleFrom = scaleTemp;
						// The vectors must be rebuilt after the swap, or the lerp would keep
						// aiming at the old target.
						InitiateVectors();
				 	}
			 	}
			 	else
			 	{
				 	if(this.transform.localScale.x <= vectorTo.x + (0.01f * this.transform.localScale.x))
				 	{
						scaleTemp = scaleTo;
						scaleTo = scaleFrom;
						scaleFrom = scaleTemp;
						InitiateVectors();
				 	}
			 	}
		 	}
	 	}
	 }
	 
	 private void InitiateVectors()
	 {
		vectorFrom = new Vector3(initialVector.x * scaleFrom, initialVector.y * scaleFrom, initialVector.z * scaleFrom);
		vectorTo = new Vector3(initialVector.x * scaleTo, initialVector.y * scaleTo, initialVector.z * scaleTo);
	 }
}
