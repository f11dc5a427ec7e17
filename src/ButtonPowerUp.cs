/*
 * Power-up slot button that grows to scale 3 and shrinks back to 1 each time it is enabled. On
 * click it broadcasts UsePowerUp with its slot, deactivates itself and re-allows movement;
 * pressing it under control type 1 blocks movement, with a 0.5 second coroutine as fallback.
 */
using UnityEngine;
using System.Collections;

// This is the power up button script!
public class ButtonPowerUp : MonoBehaviour {
	public GameObject objPlayer;
	
	public int slot;
	
	/// <summary>
	/// 0 is idle, 1 growing, 2 shrinking; OnEnable restarts at 1.
	/// </summary>
	public int animationState;
	
	void Awake () {
		objPlayer = GameObject.FindGameObjectWithTag("Player Object");
	}
	
	void FixedUpdate () {
		if (animationState == 1) {
			// At 15 units per second the scale climbs from 1 to 3 in about 0.13 seconds.
			transform.localScale = Vector3.MoveTowards(transform.localScale, new Vector3(3,3,3), Time.deltaTime * 15);
			if (transform.localScale.x >= 3) {
				animationState = 2;
			}
		}
		else if (animationState == 2) {
			transform.localScale = Vector3.MoveTowards(transform.localScale, new Vector3(1,1,1), Time.deltaTime * 15);
			if (transform.localScale.x <= 1) {
				transform.localScale = new Vector3(1,1,1);
				animationState = 0;
			}
		}
	}
	
	void OnEnable() {
		animationState = 1;
	}
	
	void OnPress(bool isPressed) {
		if (!isPressed) return;
		if (objPlayer.GetComponent<PlayerController>().gameData.GetComponent<GameData>().controlType == 1) {
			Messenger.Broadcast<bool>("SwitchAllowMovement", false);
			StartCoroutine(HardAllow(0.5f));
		}
	}
	
	void OnClick() {
		Messenger.Broadcast<int>("UsePowerUp", slot);
		gameObject.SetActiveRecursively(false);
		Messenger.Broadcast<bool>("SwitchAllowMovement", true);
	}
	
	IEnumerator HardAllow (float delay) {
	    yield return new WaitForSeconds(delay);
		Messenger.Broadcast<bool>("SwitchAllowMovement", true);
    }
}
