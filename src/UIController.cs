/*
 * Keeps the in-game HUD in step with gameplay messages: ammo and currency labels, the health
 * portrait, a hit flash, the stage label and pause state. Start finds the player and level
 * controller by tag, subscribes to the messages and sets the initial label and hidden panels.
 * Label handlers ignore the number passed with the message and read the current value from
 * PlayerFire or ScoreCalculator instead.
 */
using UnityEngine;
using System.Collections;

public class UIController : MonoBehaviour {
	
	//components
	public GameObject objPlayer;
	
	public GameObject allUI;				//for turning off ui
	
	public GameObject ammo;
	public GameObject currency;
	public GameObject objLevel;
	public GameObject screenBlink;
	public GameObject statusPortrait;
	public GameObject stageIndicator;
	public GameObject pauseButton;
	public GameObject pauseScreen;
	
	public bool isTempPortrait;
	public float portraitChangeTime;
	
	public GameObject labelStage;
	
	public bool gamePaused;
	
	public tk2dSpriteCollectionData spriteCollectionPortrait;
	public int spriteID;
	
	// Use this for initialization
	void Awake () {
		
	}
	void Start () {
		Debug.Log ( "UI Controller" );
		objPlayer = GameObject.FindGameObjectWithTag ( "Player Object" );
		
		objLevel = GameObject.FindGameObjectWithTag ( "Level Controller" );
		
		Messenger.AddListener ( "PlayerLoseHealth" , OnPlayerLoseHealth );
		Messenger.AddListener ( "PlayerGainHealth" , OnPlayerGainHealth );
		Messenger.AddListener <int> ( "PlayerFire" , OnAmmoUpdate );
		Messenger.AddListener <int> ( "PlayerReload" , OnAmmoUpdate );
		Messenger.AddListener <int> ( "CurrencyUpdate" , OnCurrencyUpdate );
		Messenger.AddListener<int,float> ( "ChangeStatusPortrait" , OnChangeStatusPortrait );
		
		Messenger.AddListener ( "PlayerStartFire" , OnPlayerStartFire );
		
		Messenger.AddListener<bool> ( "PauseGame" , OnPauseGame );
		Messenger.AddListener ( "ResumeGame" , OnResumeGame );
		
		Messenger.AddListener ( "EndDream" , OnEndDream );
		
		// The stage label needs the LevelController on this same object.
		CheckStage ( GetComponent<LevelController>().chapter , GetComponent<LevelController>().level , GetComponent<LevelController>().stage );
		
		pauseScreen.SetActiveRecursively ( false );
		
		spriteCollectionPortrait = statusPortrait.GetComponent<tk2dSprite>().collection;
		
		screenBlink.SetActiveRecursively ( false );
		Debug.Log ( "UI Controller 2" );
	}
	
	//UI Effects
	void OnPlayerLoseHealth ()
	{
		Debug.Log ( "LOSE HEALTH UI UPDATE" );
		
		// Shows the blink object for 0.1 s per health loss.
		StartCoroutine ( ScreenBlink ( 0.1f ) );
	}
	
	void OnPlayerGainHealth ()
	{
		CheckStatusPortrait ();
	}
	
	void OnAmmoUpdate ( int amt )
	{
		ammo.GetComponent<tk2dTextMesh>().text = objPlayer.GetComponent<PlayerFire>().ammo.ToString ();
		ammo.GetComponent<tk2dTextMesh>().Commit ();
	}
	
	void OnCurrencyUpdate ( int amt )
	{
		currency.GetComponent<tk2dTextMesh>().text = objLevel.GetComponent<ScoreCalculator>().playerScore.ToString ();
		currency.GetComponent<tk2dTextMesh>().Commit ();
	}
	
	IEnumerator ScreenBlink ( float duration )
	{
		screenBlink.active = true;
		yield return new WaitForSeconds ( duration );
		screenBlink.active = false;
	}
	
	void OnChangeStatusPortrait ( int status , float duration )
	{
		StartCoroutine ( StatusPortrait ( status , duration ) );
	}
	
	/// <summary>
	/// Sets the portrait for statuses 0 to 3 at once; any other status reapplies the last sprite
	/// id. A positive duration makes it temporary: a loop polls every 0.1 s and reverts through
	/// CheckStatusPortrait once duration has passed since portraitChangeTime.
	/// </summary>
	IEnumerator StatusPortrait ( int status , float duration )
	{
		//status 0 is normal
		//status 1 is critical
		//status 2 is hit or lost health
		//status 3 is gain health smile		
		if ( status == 0 )		//normal
			spriteID = spriteCollectionPortrait.GetSpriteIdByName ( "portrait_healthy" );
		else if ( status == 1 )	//critical
			spriteID = spriteCollectionPortrait.GetSpriteIdByName ( "portrait_critical" );
		else if ( status == 2 )	//lost health
			spriteID = spriteCollectionPortrait.GetSpriteIdByName ( "portrait_hit" );
		else if ( status == 3 )	//gain health
			spriteID = spriteCollectionPortrait.GetSpriteIdByName ( "portrait_smile" );
		
		statusPortrait.GetComponent<tk2dSprite>().spriteId = spriteID;
		
		// Every call resets portraitChangeTime, so a new change during a temporary one extends the
		// running loop, which still uses its own duration. A second temporary call starts no loop
		// of its own.
		portraitChangeTime = Time.time;
		
		if ( ( duration > 0 )&&( !isTempPortrait ) )
		{
			isTempPortrait = true;
			
			while ( isTempPortrait )
			{
				yield return new WaitForSeconds ( 0.1f );
				if ( Time.time >= portraitChangeTime + duration )
				{
					isTempPortrait = false;
					CheckStatusPortrait ();
				}
			}
		}
	}
	
	void CheckStatusPortrait ()
	{
		// Health above 20 shows the healthy face, otherwise the critical one, with no time limit.
		if ( objPlayer.GetComponent<PlayerController>().playerHealth > 20f )
		{
			StartCoroutine ( StatusPortrait ( 0 , 0 ) );
		}
		else
		{
			StartCoroutine ( StatusPortrait ( 1 , 0 ) );
		}
	}
	
	void OnPauseGame ( bool show )
	{
		// The gamePaused flag makes repeated pause or resume messages do nothing. Passing show as
		// false hides only the pause button, as the tutorial does.
		if ( !gamePaused )
		{
			gamePaused = true;
			
			pauseButton.SetActiveRecursively ( false );				//turn off pause button
			//pause game
			if ( show )
				pauseScreen.SetActiveRecursively ( true );				//show pause options;
		}
	}
	
	void OnResumeGame ( )
	{
		if ( gamePaused )
		{
			gamePaused = false;
			
			pauseButton.SetActiveRecursively ( true );				//turn on pause button
			pauseScreen.SetActiveRecursively ( false );				//hide pause options;
		}
	}
	
	//Displaying Stage:
	void CheckStage ( int chapter , int level , int stage )
	{
		//instead of stage, show actual number of stage
		
		if ( GetComponent<LevelController>().isEndless )
			labelStage.GetComponent<tk2dTextMesh>().text = "FREE RUN";
		else
			labelStage.GetComponent<tk2dTextMesh>().text = chapter.ToString() + "-" + ( ( ( level - 1 ) * 5 ) + stage ).ToString ();
		
		// Non-endless labels number stages across levels in fives, e.g. chapter 2, level 3, stage
		// 4 shows 2-14. Commit applies the new text.
		labelStage.GetComponent<tk2dTextMesh>().Commit ();
	}
	
	void OnPlayerStartFire ()
	{
		// Spawns a new stage indicator at a fixed position each time firing starts.
		Instantiate ( stageIndicator , new Vector3 ( 0 , -120 , 120 ) , Quaternion.Euler ( 0 , 0 , 0 ) );
	}
	
	void OnEndDream ()
	{
		//turn off all ui
		allUI.SetActiveRecursively ( false );
	}
}
