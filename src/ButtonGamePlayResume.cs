/*
 * Clicking broadcasts a parameterless ResumeGame message to its listeners.
 */
using UnityEngine;

public class ButtonGamePlayResume : MonoBehaviour {
	
	public GameObject pauseScreen;
	
	private void OnClick() {
		Messenger.Broadcast("ResumeGame");
	}
}
