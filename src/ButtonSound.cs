/*
 * Plays the named sound through AudioController on click, and skips the call when soundName is
 * empty.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour {
	public string soundName;
	
	void OnClick() {
		if(soundName != string.Empty) {
			AudioController.Play(soundName);
		}
	}
}
