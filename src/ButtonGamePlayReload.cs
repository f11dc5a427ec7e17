/*
 * The reload button stays visible only when the shared game data's controlType is 2. Clicking it
 * broadcasts a parameterless ReloadWeapon message.
 */
using UnityEngine;

public class ButtonGamePlayReload : MonoBehaviour {

	public GameObject gameData;
	
	private void Awake() {
		gameData = GameObject.FindGameObjectWithTag ("Game Data");
	}
	
	// Use this for initialization
	private void Start () {
		// The button is hidden first and re-shown only for control type 2.
		gameObject.SetActiveRecursively(false);
		if(gameData.GetComponent<GameData>().controlType == 2) {
			gameObject.SetActiveRecursively(true);
		}
		
	}
	
    private void OnClick() {
		Messenger.Broadcast("ReloadWeapon");
	}
}
