/*
 * Plays a pop animation when AnimateMultiplierNotice is broadcast: the scale grows to 240 and then
 * settles back to 160. animationState drives the sequence in FixedUpdate, and 0 means idle.
 */
using UnityEngine;

public class MultiplierNotice : MonoBehaviour {
	
	public int animationState;
	
	// Use this for initialization
	private void Start () {
		Messenger.AddListener("AnimateMultiplierNotice", OnAnimateMultiplierNotice);
		gameObject.SetActiveRecursively(false);
	}
	
	private void FixedUpdate () {
		if(animationState == 1) {
			// In state 1 the scale grows toward 240 at 780 units per second. In state 2 it shrinks
			// at 750 units per second and snaps exactly to 160 before returning to idle.
			transform.localScale = Vector3.MoveTowards(transform.localScale, new Vector3(240,240,240), Time.deltaTime*780);
			if(transform.localScale.x >= 240) {
				animationState = 2;	
			}
		} else if(animationState == 2) {
			transform.localScale = Vector3.MoveTowards(transform.localScale, new Vector3(160,160,160), Time.deltaTime*750);
			if(transform.localScale.x <= 160) {
				transform.localScale = new Vector3(160,160,160);	
				animationState = 0;
			}
		}
	}
	
	/// <summary>
	/// A new broadcast restarts from state 1 even mid-animation, continuing from whatever the
	/// current scale is.
	/// </summary>
	private void OnAnimateMultiplierNotice() {
		animationState = 1;	
	}
	
}
