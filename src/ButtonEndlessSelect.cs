/*
 * An endless-mode chapter button. It shows its stored distance record and, when unlocked, sets up
 * the game data for an endless run before it loads the loadout scene.
 */
using UnityEngine;

public class ButtonEndlessSelect : MonoBehaviour {
	public GameObject	root;
	public GameObject	labelHighScore;
	public int			endlessChapter;
    public bool			isUnlocked;
    
	// Use this for initialization
	void Start () {
		// Records are formatted with one decimal and an "m" suffix, so 123.47 shows as "123.5m".
		// An endlessChapter outside 1 to 3 leaves the text as it was.
		switch(endlessChapter) {
		case 1:
			labelHighScore.GetComponent<tk2dTextMesh>().text = root.GetComponent<EndlessController>().gameData.GetComponent<GameData>().endlessRecord1.ToString("f1") + "m";
			break;
		case 2:
			labelHighScore.GetComponent<tk2dTextMesh>().text = root.GetComponent<EndlessController>().gameData.GetComponent<GameData>().endlessRecord2.ToString("f1") + "m";
			break;
			
		case 3:
			labelHighScore.GetComponent<tk2dTextMesh>().text = root.GetComponent<EndlessController>().gameData.GetComponent<GameData>().endlessRecord3.ToString("f1") + "m";
			break;
		}
		
		//update commit() always
		labelHighScore.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnClick() {
		//Load the scene for endless
		if(isUnlocked) {
			root.GetComponent<EndlessController>().gameData.GetComponent<GameData>().chapter = endlessChapter;
			root.GetComponent<EndlessController>().gameData.GetComponent<GameData>().level = 3;
			root.GetComponent<EndlessController>().gameData.GetComponent<GameData>().stage = 1;
			root.GetComponent<EndlessController>().gameData.GetComponent<GameData>().isEndless = true;
			Application.LoadLevel("RBRLoadout");
		}
	}
}
