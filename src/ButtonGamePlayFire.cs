/*
 * Holding this button broadcasts ManualFire true, and releasing it broadcasts false. The button
 * stays visible only when the shared game data's controlType is 2.
 */
using UnityEngine;

public class ButtonGamePlayFire : MonoBehaviour {

	public GameObject gameData;
	public GameObject objPlayer;
	
	private void Awake() {
		gameData = GameObject.FindGameObjectWithTag ("Game Data");
		objPlayer = GameObject.FindGameObjectWithTag("Player Object");
	}
	
	// Use this for initialization
	private void Start () {
		// The button is hidden first and shown again only for control type 2, so every other
		// control type leaves it off.
		gameObject.SetActiveRecursively(false);
		if(gameData.GetComponent<GameData>().controlType == 2) {
			gameObject.SetActiveRecursively(true);
		}
		
	}
	
    /// <summary>
    /// NGUI-style press callback: pressed is true on press and false on release, so firing lasts as
    /// long as the button is held.
    /// </summary>
    private void OnPress(bool pressed) {
		if(pressed) {
			Messenger.Broadcast<bool>("ManualFire", true);
		} else {
			Messenger.Broadcast<bool>("ManualFire", false);	
		}
	}
}
