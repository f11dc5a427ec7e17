/*
 * Clicking broadcasts PauseGame with the value true to whatever listens for it.
 */
using UnityEngine;

public class ButtonGamePlayPause : MonoBehaviour {
	
	public GameObject pauseScreen;
	
	private void OnClick() {
		Messenger.Broadcast<bool>("PauseGame",true);
	}
}
