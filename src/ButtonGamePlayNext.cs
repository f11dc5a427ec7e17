/*
 * Clicking advances the stage, level and chapter stored in the shared game data, keeps that object
 * alive and loads the loadout scene.
 */
using UnityEngine;

public class ButtonGamePlayNext : MonoBehaviour {

	public GameObject gameData;
	
	private void Awake() {
		gameData = GameObject.FindGameObjectWithTag ("Game Data");
	}
	
    private void OnClick() {
		// Stages run 1 to 5 and then roll into the next level, and levels run 1 to 3 and then roll
		// into the next chapter. For example, stage 5, level 3, chapter 1 becomes stage 1, level
		// 1, chapter 2. At chapter 3 the chapter stays put.
		if(gameData.GetComponent<GameData>().stage < 5) {
			gameData.GetComponent<GameData>().stage++;
		} else {
			gameData.GetComponent<GameData>().stage = 1;
			if(gameData.GetComponent<GameData>().level < 3) {
				gameData.GetComponent<GameData>().level++;
			} else {
				gameData.GetComponent<GameData>().level = 1;
				if(gameData.GetComponent<GameData>().chapter < 3) {
					gameData.GetComponent<GameData>().chapter++;
				}
			}
		}
		// Keeping the game data alive lets the updated position survive the scene load.
		DontDestroyOnLoad(gameData);
		Application.LoadLevel("RBRLoadout");
	}
}
