/*
 * Sets up and runs one stage. It reads chapter, level and stage from GameData, fills the distance
 * and combo-reward tables, and in endless mode zeroes this stage's entries and tracks a wave
 * number from run distance. Start shows the intro dream with music stopped only on stage 1-1-1;
 * otherwise it plays the chapter's gameplay music. Pause and resume freeze time and the managed
 * coroutines together, guarded by gamePaused so repeated messages do nothing. The dream ends on a
 * timed coroutine that fades to black and triggers scoring.
 */
using UnityEngine;
using System.Collections;

public class LevelController : MonoBehaviour {
	
	public GameObject objPlayer;
	public GameObject gameData;
	public GameObject dreamLayer;
	public GameObject dreamBlack;
	
	public int chapter;
	public int level;
	public int stage;
	
	public bool isEndless;
	public int wave;
	
	public bool gamePaused;
	
	[HideInInspector]
	public float[,] completionDistance;
	[HideInInspector]
	public int[,] comboRewardAmt;
	
	public int closeEnemiesAmt;
	public int enemiesKilled;
	
	public bool stopWatch;
	public int timeSeconds;
	
	void Awake() {
	
	}
	
	void Start () {
		
		// Clears any coroutines already registered with CoroutineManager before this stage sets
		// up.
		CoroutineManager.DestroyAllCoroutines();
		
		// Keeps the device screen from dimming or sleeping during play.
		iPhoneSettings.screenCanDarken = false;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		Debug.Log("level control");
		objPlayer = GameObject.FindGameObjectWithTag("Player Object");
		gameData = GameObject.FindGameObjectWithTag("Game Data");
		
		chapter = gameData.GetComponent<GameData>().chapter;
		level = gameData.GetComponent<GameData>().level;
		stage = gameData.GetComponent<GameData>().stage;
		
		// The black fade layer stays hidden until EndDream turns it on.
		dreamBlack.SetActiveRecursively(false);
		if(chapter == 1 && level == 1 && stage == 1) {
			AudioController.StopMusic();
			dreamLayer.SetActiveRecursively(true);
			// EndDream is only listened for on the dream stage.
			Messenger.AddListener("EndDream", OnEndDream);
		}
		else {
			AudioController.PlayMusic("Music_Gameplay_" + gameData.GetComponent<GameData>().chapter);
			dreamLayer.SetActiveRecursively(false);
		}
		
		
		// Both tables must be filled before the endless override below writes into them.
		InitializeDistance();
		InitializeComboReward();
		
		isEndless = gameData.GetComponent<GameData>().isEndless;
		if(isEndless) { 
			wave = 0; 
			// Uses the same index layout as the tables; e.g. chapter 1, level 2, stage 4 clears
			// [1,9].
			completionDistance[chapter, (level-1)*5 + stage] = 0;
			comboRewardAmt[chapter, (level-1)*5 + stage] = 0;
		}
		
		// perfect run variable
		gameData.GetComponent<GameData>().perfectRun = true;
		
		enemiesKilled = 0;
		closeEnemiesAmt = 0;
		
		Messenger.AddListener("LevelComplete", OnLevelComplete);
		Messenger.AddListener("EnemyKilled", OnEnemyKilled);
		Messenger.AddListener("PlayerLoseHealth", OnPlayerLoseHealth);
		
		Messenger.AddListener<bool>("PauseGame", OnPauseGame);
		Messenger.AddListener("ResumeGame", OnResumeGame);
		
		objPlayer.transform.position = new Vector3(0, 100, -100);
		objPlayer.GetComponent<PlayerController>().startingLevel = true;
		objPlayer.GetComponent<PlayerController>().completingLevel = false;
		
		stopWatch = true;
		
		Debug.Log("level control 2");
		
	}
	
	void FixedUpdate () {
		if(isEndless) {
			// The cast applies to runDistance before dividing, so this is integer division:
			// runDistance 120.7 gives 120 / 50 + 1 = 3, and waves start at 1.
			wave = (int)objPlayer.GetComponent<PlayerController>().runDistance / 50 + 1;
		}
	}
	
	void OnEndDream() {
		StartCoroutine(EndDream());
	}
	
	/// <summary>
	/// Waits 7 seconds before the black layer fades in, then 8 more before marking the level
	/// survived and broadcasting CountScore. Both waits use scaled time, so they stall while
	/// timeScale is 0.
	/// </summary>
	IEnumerator EndDream() {
		yield return new WaitForSeconds(7);
		dreamBlack.SetActiveRecursively(true);
		dreamBlack.GetComponent<AnimateAlpha>().isAnimating = true;
		
		yield return new WaitForSeconds(8);
		gameData.GetComponent<GameData>().levelSurvive = true;
		Messenger.Broadcast("CountScore");
	}
	
	/// <summary>
	/// Stops the stopwatch loop and firing, and hands the finish to PlayerController through
	/// completingLevel.
	/// </summary>
	public void OnLevelComplete() {
		stopWatch = false;
		Debug.Log("LEVEL IS COMPLETE YOLOOOO");
		objPlayer.GetComponent<PlayerFire>().fireActive = false;
		objPlayer.GetComponent<PlayerController>().completingLevel = true;
	}
	
	void OnEnemyKilled() {
		enemiesKilled++;
	}
	
	IEnumerator StopWatch() {
		while(stopWatch) {
			yield return new WaitForSeconds(1);	
			timeSeconds++;
			Debug.LogWarning(timeSeconds);
		}
	}
	
	void OnPauseGame(bool show) {
		// A PauseGame message while already paused does nothing, so a single ResumeGame always
		// undoes it.
		if(!gamePaused) {
			gamePaused = true;
			CoroutineManager.PauseAllCoroutines();	
			Time.timeScale = 0;
		}
	}
	
	void OnResumeGame() {
		if(gamePaused) {
			gamePaused = false;
			CoroutineManager.ResumeAllCoroutines();
			Time.timeScale = 1;
		}
	}
	
	void OnPlayerLoseHealth() {
		// Damage taken while the player is in dream state does not break the perfect-run flag.
		if(!objPlayer.GetComponent<PlayerController>().isDream) {
			gameData.GetComponent<GameData>().perfectRun = false;
		}
	}
	
	/// <summary>
	/// Indexed [chapter, (level-1)*5 + stage]. Chapter 1 rises from 100 to 250 over its first
	/// stages, and chapters 2 and 3 use 300 and 400.
	/// </summary>
	void InitializeDistance() {
		Debug.Log("init distance");
		completionDistance = new float[4,16];
		
		completionDistance[1,1] = 100;
		
		completionDistance[1,2] = 200;
		
		completionDistance[1,3] = 250;
		completionDistance[1,4] = 250;
		completionDistance[1,5] = 250;
		
		completionDistance[1,6] = 250;
		completionDistance[1,7] = 250;
		completionDistance[1,8] = 250;
		completionDistance[1,9] = 250;
		completionDistance[1,10] = 250;
		
		completionDistance[1,11] = 250;
		completionDistance[1,12] = 250;
		completionDistance[1,13] = 250;
		completionDistance[1,14] = 250;
		completionDistance[1,15] = 250;
		
		
		
		completionDistance[2,1] = 300;
		completionDistance[2,2] = 300;
		completionDistance[2,3] = 300;
		completionDistance[2,4] = 300;
		completionDistance[2,5] = 300;
		
		completionDistance[2,6] = 300;
		completionDistance[2,7] = 300;
		completionDistance[2,8] = 300;
		completionDistance[2,9] = 300;
		completionDistance[2,10] = 300;
		
		completionDistance[2,11] = 300;
		completionDistance[2,12] = 300;
		completionDistance[2,13] = 300;
		completionDistance[2,14] = 300;
		completionDistance[2,15] = 300;
		
		
		
		completionDistance[3,1] = 400;
		completionDistance[3,2] = 400;
		completionDistance[3,3] = 400;
		completionDistance[3,4] = 400;
		completionDistance[3,5] = 400;
		
		completionDistance[3,6] = 400;
		completionDistance[3,7] = 400;
		completionDistance[3,8] = 400;
		completionDistance[3,9] = 400;
		completionDistance[3,10] = 400;
		
		completionDistance[3,11] = 400;
		completionDistance[3,12] = 400;
		completionDistance[3,13] = 400;
		completionDistance[3,14] = 400;
		completionDistance[3,15] = 0;
	}
	
	/// <summary>
	/// Uses the same index layout as completionDistance; entries not set here stay 0.
	/// </summary>
	void InitializeComboReward() {
		comboRewardAmt = new int[4,16];
		
		comboRewardAmt[0,1] = 0;
		comboRewardAmt[0,2] = 0;
		comboRewardAmt[0,3] = 0;
		
		comboRewardAmt[1,1] = 8;
		
		comboRewardAmt[1,2] = 8;
		
		comboRewardAmt[1,3] = 12;
		comboRewardAmt[1,4] = 12;
		comboRewardAmt[1,5] = 12;
		
		comboRewardAmt[1,6] = 12;
		comboRewardAmt[1,7] = 12;
		comboRewardAmt[1,8] = 12;
		comboRewardAmt[1,9] = 12;
		comboRewardAmt[1,10] = 12;
		
		comboRewardAmt[1,11] = 12;
		comboRewardAmt[1,12] = 12;
		comboRewardAmt[1,13] = 12;
		comboRewardAmt[1,14] = 12;
		comboRewardAmt[1,15] = 12;
		
		
		comboRewardAmt[2,1] = 15;
		comboRewardAmt[2,2] = 15;
		comboRewardAmt[2,3] = 15;
		comboRewardAmt[2,4] = 15;
		comboRewardAmt[2,5] = 15;
		
		comboRewardAmt[2,6] = 15;
		comboRewardAmt[2,7] = 15;
		comboRewardAmt[2,8] = 15;
		comboRewardAmt[2,9] = 15;
		comboRewardAmt[2,10] = 15;
		
		comboRewardAmt[2,11] = 15;
		comboRewardAmt[2,12] = 15;
		comboRewardAmt[2,13] = 15;
		comboRewardAmt[2,14] = 15;
		comboRewardAmt[2,15] = 15;
		
		
		comboRewardAmt[3,1] = 20;
		comboRewardAmt[3,2] = 20;
		comboRewardAmt[3,3] = 20;
		comboRewardAmt[3,4] = 20;
		comboRewardAmt[3,5] = 20;
		
		comboRewardAmt[3,6] = 20;
		comboRewardAmt[3,7] = 20;
		comboRewardAmt[3,8] = 20;
		comboRewardAmt[3,9] = 20;
		comboRewardAmt[3,10] = 20;
		
		comboRewardAmt[3,11] = 20;
		comboRewardAmt[3,12] = 20;
		comboRewardAmt[3,13] = 20;
		comboRewardAmt[3,14] = 20;
		comboRewardAmt[3,15] = 20;
	}
}
