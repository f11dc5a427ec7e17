/*
 * A multipurpose navigation button whose targetScene string picks the behaviour. "PrevScene",
 * "Story", "Next", "Quit" and "Power" are handled as keywords, and any other value is loaded as a
 * scene name. On click it keeps the tagged game data object alive across the load, resets time
 * scale, and for "Next" advances the stage, level and chapter counters and picks a cutscene or the
 * loadout scene. "PrevScene" and "Power" buttons also react to the Escape key each fixed step.
 */
using UnityEngine;

public class ButtonSceneChanger : MonoBehaviour {
	public GameObject	gameData;
	public string		targetScene;			//name of the scene to go to
	public bool			saveCurrentAsPrevious;
	public int			hideBeforeThisProgression;
	
	void Awake() {
		gameData = GameObject.FindGameObjectWithTag("Game Data");
		// A "Next" button also runs its full click path when "ForceNextStage" is broadcast.
		if(targetScene == "Next") {
			Messenger.AddListener("ForceNextStage", OnClick);
		}
		if(targetScene == "Power") {
			// The "Power" (quit) button is switched off when running in the editor.
			if(Application.isEditor) {
				gameObject.SetActiveRecursively(false);	
			}
		}
	}
	
	void Start() {
		// A value of 0 or less leaves visibility alone. For example, 15 with progression 10 hides
		// the button, and progression 15 shows it.
		if(hideBeforeThisProgression > 0) {
			if(gameData.GetComponent<GameData>().progression < hideBeforeThisProgression) {
				gameObject.SetActiveRecursively(false);
			} else {
				gameObject.SetActiveRecursively(true);
			}
		}
	}
	
	void FixedUpdate() {
		if(targetScene == "PrevScene") {
			if(Input.GetKey(KeyCode.Escape)) {
				Application.LoadLevel(gameData.GetComponent<GameData>().previousScene);	
			}
		} else if(targetScene == "Power") {
			if(Input.GetKey(KeyCode.Escape)) {
				Application.Quit();	
			}
		}
	}
	
	void OnClick() {
		//show loading storyboard image
		ShowLoadingScreen();
		
		// Keeps the game data object from being destroyed by the scene load below. The time scale
		// is reset because a paused gameplay scene may have changed it.
		DontDestroyOnLoad(gameData);
		Time.timeScale = 1.0f;
		
		if(Application.loadedLevelName == "RBROptions" || Application.loadedLevelName == "RBRGameplay" || Application.loadedLevelName == "RBRLoading") {
			//save options that player has changed in-game
			gameData.GetComponent<GameData>().SaveOptions();
		}
		
		//used when navigating menus, this'll be used when a back button is wired.
		if(saveCurrentAsPrevious)	gameData.GetComponent<GameData>().previousScene = Application.loadedLevel;
		
		if(targetScene == "PrevScene") {
			//go to previous scene
			Application.LoadLevel(gameData.GetComponent<GameData>().previousScene);
		
		} else if(targetScene == "Story") {
			//starting storymode from mainmenu
			gameData.GetComponent<GameData>().isEndless = false;
			// A progression of 0 sends a new player to the loading scene instead of chapter
			// select.
			if(gameData.GetComponent<GameData>().progression == 0) {
				//loading lvl1 with the intro
				Application.LoadLevel("RBRLoading");
			} else {
				Application.LoadLevel("RBRChapterSelect");
			}
		} else if(targetScene == "Next") {
			// The order is stage 1 to 5, then level 1 to 3, then chapter 1 to 3. For example,
			// chapter 1, level 1, stage 1 becomes stage 2 and plays cutscene 1. Chapter 2, level
			// 3, stage 5 becomes chapter 3, level 1, stage 1 with cutscene 3. Chapter 3, level 3,
			// stage 5 plays cutscene 5. Endless runs skip all of this and return to endless
			// select.
			Messenger.Broadcast("EndLevel");
			
			if(gameData.GetComponent<GameData>().isEndless) {
				gameData.GetComponent<GameData>().isEndless = false;
				Application.LoadLevel("RBREndlessSelect");
			} else if(gameData.GetComponent<GameData>().stage < 5) {
				gameData.GetComponent<GameData>().stage++;
				if(gameData.GetComponent<GameData>().chapter == 1 && gameData.GetComponent<GameData>().level == 1 && gameData.GetComponent<GameData>().stage == 2) {
					//showing cutscene 1
					gameData.GetComponent<GameData>().cutsceneNum = 1;
					Application.LoadLevel("RBRCutscene");		
				} else if(gameData.GetComponent<GameData>().chapter == 3 && gameData.GetComponent<GameData>().level == 3 && gameData.GetComponent<GameData>().stage == 5) {
					//end game cutscene
					gameData.GetComponent<GameData>().cutsceneNum = 4;
					Application.LoadLevel("RBRCutscene");	
				} else {
					Application.LoadLevel("RBRLoadout");
				}
			} else {
				gameData.GetComponent<GameData>().stage = 1;
				if(gameData.GetComponent<GameData>().level < 3) {
					gameData.GetComponent<GameData>().level++;
					Application.LoadLevel("RBRLoadout");
				} else {
					gameData.GetComponent<GameData>().level = 1;
					if(gameData.GetComponent<GameData>().chapter < 3) {
						gameData.GetComponent<GameData>().chapter++;
						//show chapter intro cutscene
						if(gameData.GetComponent<GameData>().chapter == 2) {
							gameData.GetComponent<GameData>().cutsceneNum = 2;
						} else if(gameData.GetComponent<GameData>().chapter == 3) {
							gameData.GetComponent<GameData>().cutsceneNum = 3;
						}
						Application.LoadLevel("RBRCutscene");	
					} else {
						gameData.GetComponent<GameData>().cutsceneNum = 5;			
						Application.LoadLevel("RBRCutscene");	
					}
				}
			}
		} else if(targetScene == "Quit") {
			Messenger.Broadcast("EndLevel");
			//go to chapter select
			if(gameData.GetComponent<GameData>().isEndless) {
				Application.LoadLevel("RBREndlessSelect");
			} else {
				Application.LoadLevel("RBRChapterSelect");
			}
		} else if(targetScene == "Power") {
			Application.Quit();
		} else {
			// Recording the main menu here lets a "PrevScene" button in the shop return to it.
			if(targetScene == "RBRPremiumShop" && Application.loadedLevelName == "RBRMainMenu") {
				//keep track of where we clicked to premium shop from.      
				gameData.GetComponent<GameData>().previousScene	= Application.loadedLevel;
			}
			Application.LoadLevel(targetScene);
		}
	}
	
	void ShowLoadingScreen() {
		// Spawns the loading background at z -1 so it shows while the next scene loads.
		Instantiate(Resources.Load("tiledBG"),new Vector3(0,0,-1), Quaternion.Euler(0,0,0));
	}
}
