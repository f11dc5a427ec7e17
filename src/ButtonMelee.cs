/*
 * Broadcasts PerformMelee on press; under control type 1 it also blocks movement, which OnClick or
 * a 0.5 second coroutine re-enables.
 */
using UnityEngine;
using System.Collections;

public class ButtonMelee : MonoBehaviour {
	public GameObject gameData;
	
	void Awake () {
		gameData = GameObject.FindGameObjectWithTag("Game Data");
	}
	
	void OnPress(bool isPressed) {
		if (!isPressed) return;
		Messenger.Broadcast("PerformMelee");
		if (gameData.GetComponent<GameData>().controlType == 1) {
			Messenger.Broadcast<bool>("SwitchAllowMovement", false);
			StartCoroutine(HardAllow(0.5f));
		}
	}
	
	void OnClick() {
		Messenger.Broadcast<bool>("SwitchAllowMovement", true);
	}
	
	/// <summary>
	/// Re-enables movement after the delay even if no click arrives.
	/// </summary>
	IEnumerator HardAllow (float delay) {
	    yield return new WaitForSeconds(delay);
		Messenger.Broadcast<bool>("SwitchAllowMovement", true);
    }
}
