/*
 * Sets the stage label once at start: "FREE RUN" in endless mode, otherwise chapter and stage
 * within the chapter. E.g. chapter 2, level 2, stage 3 shows 2-8; Commit applies the new text to
 * the mesh.
 */
using UnityEngine;

public class StageIndicator : MonoBehaviour {
	
	public GameObject gameData;
	public GameObject stageLabel;
	
	void Awake () {
		gameData = GameObject.FindGameObjectWithTag("Game Data");
	}
	
	void Start () {
		if(gameData.GetComponent<GameData>().isEndless) {
			stageLabel.GetComponent<tk2dTextMesh>().text = "FREE RUN";
		} else {
			stageLabel.GetComponent<tk2dTextMesh>().text = gameData.GetComponent<GameData>().chapter + "-" + ((gameData.GetComponent<GameData>().level-1)*5 + gameData.GetComponent<GameData>().stage);		
		}		
		stageLabel.GetComponent<tk2dTextMesh>().Commit();
	}

}
