/*
 * Fades a tk2dSprite's alpha toward a target while keeping its RGB unchanged. Start sets the alpha
 * to alphaFrom, and FixedUpdate then eases it toward alphaTo. In ping-pong mode the two endpoints
 * are swapped once the target is nearly reached.
 */
using UnityEngine;

public class AnimateAlpha : MonoBehaviour 
{
	 public bool isAnimating;
	 public float duration;
	 public float alphaFrom;
	 public float alphaTo;
	 public bool isPingPong;

	 private float alphaTemp;
	
	 void Start () 
	 {
	 	Debug.Log("ANIMATE ALPHA SCRIPT EXISTS");
		
		// The component's current r, g and b are kept, so only transparency is reset.
		this.GetComponent<tk2dSprite>().color = new Color
		(
				this.GetComponent<tk2dSprite>().color.r,
				this.GetComponent<tk2dSprite>().color.g,
				this.GetComponent<tk2dSprite>().color.b,
				alphaFrom
		);
	}
	 
	 void FixedUpdate () 
	 {
	 	if(isAnimating)
	 	{
			// This eases toward the target, not a fixed-length tween: 'duration' is a rate. At a
			// 0.02 s step with duration 5, t is 0.1, so each step closes 10% of the remaining gap,
			// and a larger value gives a faster fade.
			this.GetComponent<tk2dSprite>().color = Color.Lerp
			(
					new Color
					(
						this.GetComponent<tk2dSprite>().color.r,
						this.GetComponent<tk2dSprite>().color.g,
						this.GetComponent<tk2dSprite>().color.b,
						this.GetComponent<tk2dSprite>().color.a
					),
					new Color
					(
						this.GetComponent<tk2dSprite>().color.r,
						this.GetComponent<tk2dSprite>().color.g,
						this.GetComponent<tk2dSprite>().color.b,
						alphaTo
					),
					Time.deltaTime * duration
			);
			
	 		// The easing slows as it nears the target, so the swap fires within 0.1 of alphaTo
	 		// rather than waiting for an exact match.
	 		if(isPingPong)
	 		{
			 	if(alphaTo > alphaFrom)
			 	{
			 		if(this.GetComponent<tk2dSprite>().color.a >= alphaTo - 0.1f)
				 	{
						alphaTemp = alphaTo;
						alphaTo = alphaFrom;
						alphaFrom = alphaTemp;
				 	}
			 	}
			 	else
			 	{
			 		if(this.GetComponent<tk2dSprite>().color.a <= alphaTo + 0.1f)
				 	{
						alphaTemp = alphaTo;
						alphaTo = alphaFrom;
						alphaFrom = alphaTemp;
				 	}
			 	}
		 	}
	 	}
	 }
}
