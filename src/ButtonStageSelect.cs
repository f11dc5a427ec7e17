/*
 * A stage button on the level list. It locks or unlocks itself and shows its stars when
 * "CheckUnlockedLevels" is broadcast. When clicked while unlocked, it writes chapter, level and
 * stage into the game data and loads a cutscene, the loading scene or the loadout scene.
 */
using UnityEngine;

public class ButtonStageSelect : MonoBehaviour {
	public GameObject	root;
	public GameObject	gameData;
	public GameObject	label;
	public GameObject	padlock;
	public GameObject[] stars;
	public bool			isUnlocked;
	public int			level;		//level, beginning, gate area, and boss
	public int			stage;
	
	void Awake(){
		Messenger.AddListener<int,int>("CheckUnlockedLevels",OnCheckUnlockedLevels);
	}
	
	// Use this for initialization
	void Start () {
	}
	
	void OnClick() {
		//load appropriate level
		if(isUnlocked) {
			// The game data is looked up by tag on each click, which replaces any value set in the
			// inspector.
			gameData = GameObject.FindGameObjectWithTag("Game Data");
			gameData.GetComponent<GameData>().chapter 	= root.GetComponent<ChapterSelectController>().chapterSelected;
			gameData.GetComponent<GameData>().level 	= level;
			gameData.GetComponent<GameData>().stage		= stage;
			gameData.GetComponent<GameData>().isEndless = false;
			
			// Routing depends on the chapter held by the root controller. Chapter 1 stage 1 goes
			// to the loading scene, and the first stage of chapters 2 and 3 plays cutscenes 2 and
			// 3. Chapter 1, level 1, stage 2 plays cutscene 1, and chapter 3, level 3, stage 5
			// plays cutscene 4. All other stages load the loadout scene.
			if(level == 1) {
				if(root.GetComponent<ChapterSelectController>().chapterSelected == 1 && stage == 1) {
					//load intro cutscene
					Application.LoadLevel("RBRLoading");		
				} else if(root.GetComponent<ChapterSelectController>().chapterSelected == 1 && stage == 2) {
					//load scene 1
					gameData.GetComponent<GameData>().cutsceneNum = 1;
					Application.LoadLevel("RBRCutscene");		
				} else if(root.GetComponent<ChapterSelectController>().chapterSelected == 2 && stage == 1) {
					//load scene 2
					gameData.GetComponent<GameData>().cutsceneNum = 2;
					Application.LoadLevel("RBRCutscene");
				} else if(root.GetComponent<ChapterSelectController>().chapterSelected == 3 && stage == 1) {
					//load scene 3
					gameData.GetComponent<GameData>().cutsceneNum = 3;
					Application.LoadLevel("RBRCutscene");
				} else {
					Application.LoadLevel("RBRLoadout");
				}
			} else if(level == 3 && stage == 5 && root.GetComponent<ChapterSelectController>().chapterSelected == 3) {
				//load scene 4
				gameData.GetComponent<GameData>().cutsceneNum = 4;
				Application.LoadLevel("RBRCutscene");
			} else {
				Application.LoadLevel("RBRLoadout");
			}
		}
	}
	
	void OnCheckUnlockedLevels(int chapter, int progress) {
		//check button to unlock level
		if(((chapter-1)*15)+((level-1)*5)+(stage-1) <= progress) {
			padlock.gameObject.SetActiveRecursively(false);
			label.gameObject.SetActiveRecursively(true);
			isUnlocked = true;
		} else {
			padlock.gameObject.SetActiveRecursively(true);
			label.gameObject.SetActiveRecursively(false);
			isUnlocked = false;
		}
		
		//check stars to display appropriately
		for(int i=0;i<stars.Length;i++) {
			// The stars lookup uses +stage instead of stage-1, which gives the 1-based starSystem
			// index that ChapterSelectController also sums. A stored value of 2 turns on stars[0]
			// and stars[1] and turns off the rest.
			if(root.GetComponent<ChapterSelectController>().gameData.GetComponent<GameData>().starSystem[((chapter-1)*15)+((level-1)*5)+stage] > i) {
				stars[i].SetActiveRecursively(true);
			} else {
				stars[i].SetActiveRecursively(false);
			}
		}
	}
}
