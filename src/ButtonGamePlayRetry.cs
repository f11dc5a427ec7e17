/*
 * Clicking resets Time.timeScale to 1, so the next scene runs at normal speed, and then loads the
 * loadout scene.
 */
using UnityEngine;

public class ButtonGamePlayRetry : MonoBehaviour {

	public GameObject gameData;
	
	private void Awake() {
		gameData = GameObject.FindGameObjectWithTag ("Game Data");
	}
	
    private void OnClick() {
		Time.timeScale = 1;
		Application.LoadLevel("RBRLoadout");
	}
}
