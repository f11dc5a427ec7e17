/*
 * Clicking restores normal time and stores the current scene index as previousScene in the game
 * data. It then keeps that object across the load and opens chapter select.
 */
using UnityEngine;

public class ButtonGamePlayReturn : MonoBehaviour {

	public GameObject gameData;
	
	private void Awake() {
		gameData = GameObject.FindGameObjectWithTag ("Game Data");
	}
	
    private void OnClick() {
		Time.timeScale = 1;
		gameData.GetComponent<GameData>().previousScene = Application.loadedLevel;
		DontDestroyOnLoad(gameData);
		Application.LoadLevel("RBRChapterSelect");
	}
}
