/*
 * Runs the end-of-stage score screen from the shared GameData and UnlockData components. Start
 * branches on whether the player survived: a survived run awards stars, records progression and
 * saves, while a lost endless run shows the distance and saves. It then fills the score labels and
 * starts a chain of coroutines. The summary frame scales in, then stars animate one by one, and
 * after the last star the chapter total is checked for a diamond reward. In endless mode the
 * high-score frame also animates when a new record is flagged. Social-share results arrive as
 * messages and can add a one-time 10% bonus per network.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreScreenController : MonoBehaviour {
	
	public GameObject gameData;
	
	public GameObject labelScore;
	public GameObject[] labelValues;
	public GameObject[] labelTitles;
	public GameObject labelDistance;
	public GameObject labelGainedGold;
	public GameObject labelTotalGold;

	public GameObject illustration;
	public tk2dSpriteCollectionData spriteCollectionIllustration;
	
	public GameObject socialNotification;
	public GameObject socialText;
	
	public GameObject starRewardNotification;
	/// <summary>
	/// Diamond amounts for completing all stars of chapters 1 to 3, indexed by chapter-1. Start
	/// assigns them, replacing any inspector values.
	/// </summary>
	public int[] starRewardDiamondAmt;
	
	public GameObject buttonNext;
	public GameObject buttonReturn;
	public GameObject buttonRetry;
	public GameObject[] spriteStars;
	
	public GameObject blackLayer;
	
	public int chapter;
	public int level;
	public int stage;
	
	public int starReward;				//total awarded stars this round
	public bool[] starsAreAnimated;		//bool for animating stars
	public int starCounter;				//counts stars
	
	public GameObject summaryFrame;
	public tk2dSpriteCollectionData spriteCollectionSummary;
	public bool summaryIsAnimated;
	
	public bool isHighScore;
	public GameObject highScoreFrame;
	public tk2dSpriteCollectionData spriteCollectionHighScore;
	public bool highScoreIsAnimated;
	
	public bool[] socialBonusUsed;
 
	
	// Use this for initialization
	void Awake () {
		gameData = GameObject.FindGameObjectWithTag ( "Game Data" );			
	}
	
	void Start () {
		
		// The black layer starts on and is switched off in every case except a survived stage
		// 1-1-1, where it stays up.
		blackLayer.SetActiveRecursively ( true );
		
		Messenger.AddListener<int,bool> ( "ShowSocialNotification" , OnShowSocialNotification );
		Messenger.AddListener ( "HideSocialNotification" , OnHideSocialNotification );
		Messenger.AddListener ( "HideStarDiamondNotification" , OnHideStarDiamondNotification );
		
		chapter = gameData.GetComponent<GameData>().chapter;
		level = gameData.GetComponent<GameData>().level;
		stage = gameData.GetComponent<GameData>().stage;
		summaryIsAnimated = false;
		
		spriteCollectionIllustration = illustration.GetComponent<tk2dSprite>().collection;
		spriteCollectionSummary = summaryFrame.GetComponent<tk2dSprite>().collection;
		
		labelDistance.SetActiveRecursively ( false );
		
		socialNotification.SetActiveRecursively ( false );
		starRewardNotification.SetActiveRecursively ( false );
		
		//initializing bonus and reward arrays
		socialBonusUsed = new bool[2];
		starRewardDiamondAmt = new int[3];
		starRewardDiamondAmt[0] = 5;
		starRewardDiamondAmt[1] = 10;
		starRewardDiamondAmt[2] = 15;
		
		//import data from the game data into this
		for ( int i=0 ; i < 2 ; i++ )
			socialBonusUsed[i] = gameData.GetComponent<GameData>().socialBonusUsed[i];
		
		// levelSurvive selects the branch. CheckStars must run before AnimateSummary reads
		// starReward, which stays 0 on a loss, so no stars animate.
		if ( gameData.GetComponent<GameData>().levelSurvive )
		{
			//check if this is the first stage of first level if yes, do not play sound fader
			if ( ( chapter == 1 )&&( level == 1 )&&( stage == 1 ) )
			{
				
			}
			else 
			{
				blackLayer.SetActiveRecursively ( false );
				AudioController.Play ( "Sound_Score_Victory" );
			}
			summaryFrame.GetComponent<tk2dSprite>().spriteId = spriteCollectionSummary.GetSpriteIdByName ( "summary_frame_escaped" );
			CheckStars ();
			
			UpdateProgression ();
			//show next stage button depending which stage
			buttonNext.SetActiveRecursively ( true );
			//set animation to survive
			illustration.GetComponent<tk2dSprite>().spriteId = spriteCollectionIllustration.GetSpriteIdByName ( "sisbaby_score" );
			
			// Stage 3-3-5 hides the return button.
			if ( ( gameData.GetComponent<GameData>().chapter == 3 )&&( gameData.GetComponent<GameData>().level == 3 )&&( gameData.GetComponent<GameData>().stage == 5 ) )
				buttonReturn.SetActiveRecursively ( false );
		}
		else			//player lost
		{	
			blackLayer.SetActiveRecursively ( false );
			
			// Only endless losses save here; the survive branch saves through UpdateProgression.
			if ( gameData.GetComponent<GameData>().isEndless )
			{
				summaryFrame.GetComponent<tk2dSprite>().spriteId = spriteCollectionSummary.GetSpriteIdByName ( "summary_frame" );
				SaveGameData ();
			}
			else
				summaryFrame.GetComponent<tk2dSprite>().spriteId = spriteCollectionSummary.GetSpriteIdByName ( "summary_frame_failed" );
			
			AudioController.Play ( "Sound_Score_Defeat" );
			//dont show next stage button
			buttonNext.SetActiveRecursively ( false );
			//set animation to lost
			illustration.GetComponent<tk2dSprite>().spriteId = spriteCollectionIllustration.GetSpriteIdByName ( "sisbaby_eaten" );
			if ( gameData.GetComponent<GameData>().isEndless )
				ShowDistance ();
		}
		
		//reset star count
		starCounter = 0;
		//reset star animation flags
		starsAreAnimated = new bool[3];
		//hide all summary stars
		for ( int i=0 ; i < spriteStars.Length ; i++ )
		{
			// Stars start at zero scale so AnimateStar can grow them. spriteStars must not exceed
			// three entries, the size of starsAreAnimated.
			spriteStars[i].transform.localScale = new Vector3 ( 0 , 0 , 1 );
			starsAreAnimated[i] = false;
		}
		
		if ( gameData.GetComponent<GameData>().levelSurvive )
		{
			UpdateProgression ();
		}
		
		ShowScores ();
		
		highScoreFrame.SetActiveRecursively ( false );
		
		if ( ( chapter == 1 )&&( level == 1 )&&( stage == 1 ) )
			Messenger.Broadcast ( "ForceNextStage" );
		
		// Starts the animation chain with a one-second summary tween; the same duration is reused
		// for the high-score frame.
		StartCoroutine ( AnimateSummary ( 1 ) );
	}
	
	//number 0 for facebook 1 for tweet
	void SocialBonus ( int num )
	{
		// Each network pays once: the flag is set locally and mirrored into GameData, which Start
		// copies back, so later calls from this or a later score screen do nothing. The bonus is
		// 10% of playerScore, floored. For example, a score of 125 adds 12 to gained, total and
		// gold, and the score becomes floor(137.5) = 137.
		if ( !socialBonusUsed[num] )
		{
			socialBonusUsed[num] = true;
			//record for next play
			gameData.GetComponent<GameData>().socialBonusUsed[num] = true;
			//get 10% extra
			gameData.GetComponent<GameData>().playerGainedScore += Mathf.FloorToInt ( gameData.GetComponent<GameData>().playerScore * 0.1f );
			gameData.GetComponent<GameData>().playerTotalScore += Mathf.FloorToInt ( gameData.GetComponent<GameData>().playerScore * 0.1f );
			gameData.GetComponent<GameData>().gold += Mathf.FloorToInt ( gameData.GetComponent<GameData>().playerScore * 0.1f );
			gameData.GetComponent<GameData>().playerScore = Mathf.FloorToInt ( gameData.GetComponent<GameData>().playerScore * 1.1f );
			// Refreshes the labels so the raised values show at once.
			ShowScores ();
		}
	}
	
	//type 0=facebook, 1=twitter
	void OnShowSocialNotification ( int type , bool success )
	{
		// Any type other than 0 or 1 shows the panel without changing its text.
		socialNotification.SetActiveRecursively ( true );
		if ( type == 0 )
		{
			if ( success )
			{
				socialText.GetComponent<tk2dTextMesh>().text = "Gained 10%\nextra gold!";
				SocialBonus ( 0 );
			}
			else
				socialText.GetComponent<tk2dTextMesh>().text = "Facebook post\nfailed!";
		}
		else if ( type == 1 )
		{
			if ( success )
			{
				socialText.GetComponent<tk2dTextMesh>().text = "Gained 10%\nextra gold!";
				SocialBonus ( 1 );
			}
			else
				socialText.GetComponent<tk2dTextMesh>().text = "Twitter tweet\nfailed!";
		}
		
		socialText.GetComponent<tk2dTextMesh>().Commit ();
	}
	
	void OnHideSocialNotification ( )
	{
		socialNotification.SetActiveRecursively ( false );
	}
	
	IEnumerator AnimateSummary ( float duration )
	{
		//scale up summary frame
		summaryFrame.GetComponent<TweenScale>().from = new Vector3 ( 1000 , 1000 , 1 );
		summaryFrame.GetComponent<TweenScale>().to = new Vector3 ( 200 , 200 , 1 );
		Tweener.Begin <TweenScale> ( summaryFrame , duration );
		yield return new WaitForSeconds ( duration );
		//Sound
		AudioController.Play ( "Sound_Weapon_2_shot1" );
		summaryIsAnimated = true;
		
		// Stars start at starCounter, which Start reset to 0; with no stars, the chain and its
		// chapter check never run.
		if ( starReward > 0 )												//if rewarded at least 1 star on this stage
			StartCoroutine ( AnimateStar ( starCounter , 0.25f , 0.15f ) );	//animate star
		if ( gameData.GetComponent<GameData>().isEndless )
			StartCoroutine ( CheckHighScore ( duration ) );
		
	}
	
	IEnumerator CheckHighScore ( float duration )
	{
		// endlessHighScore is cleared after the frame animates, so one record is announced on a
		// single score screen only.
		if ( gameData.GetComponent<GameData>().endlessHighScore )
		{
			highScoreFrame.SetActiveRecursively ( true );
			
			//scale up high score frame
			highScoreFrame.GetComponent<TweenScale>().from = new Vector3 ( 1000 , 1000 , 1 );
			highScoreFrame.GetComponent<TweenScale>().to = new Vector3 ( 200 , 200 , 1 );
			Tweener.Begin <TweenScale> ( highScoreFrame , duration );
			
			yield return new WaitForSeconds ( duration );
			//Sound
			AudioController.Play ( "Sound_Weapon_2_shot1" );
			
			highScoreIsAnimated = true;
			
			gameData.GetComponent<GameData>().endlessHighScore = false;
		}
	}
	
	/// <summary>
	/// Each star waits delay, scales from 0 to 160 over duration, then starts the next until
	/// starCounter reaches starReward-1. With three stars at 0.25 s and 0.15 s each, the last lands
	/// about 1.2 s after the summary frame, and then CheckChapterStars runs.
	/// </summary>
	IEnumerator AnimateStar ( int num , float delay , float duration )
	{
		yield return new WaitForSeconds ( delay );
		
		//scale up star
		spriteStars[num].GetComponent<TweenScale>().from = new Vector3 ( 0 , 0 , 1 );
		spriteStars[num].GetComponent<TweenScale>().to = new Vector3 ( 160 , 160 , 1 );
		Tweener.Begin <TweenScale> ( spriteStars[num] , duration );
		
		yield return new WaitForSeconds ( duration );
		
		//Sound
		AudioController.Play ( "Sound_Weapon_1_shot1" );
		
		starsAreAnimated[num] = true;
		
		if ( starCounter < starReward-1 )
		{
			starCounter ++;
			StartCoroutine ( AnimateStar ( starCounter , 0.25f , 0.15f ) );
		}
		else
		{
			CheckChapterStars ();
		}
	}
	
	//star awards:
	//survive 1 star
	//perfect 1 star
	//combo 1 star
	
	void CheckStars ()
	{
		// Each of the three flags adds one star, so starReward, starting from 0, ends between 0
		// and 3.
		if ( gameData.GetComponent<GameData>().levelSurvive )
			starReward ++;
		if ( gameData.GetComponent<GameData>().perfectRun )
			starReward ++;
		if ( gameData.GetComponent<GameData>().comboReward )
			starReward ++;
		
		// Stars are stored one slot per stage at (chapter-1)*15+(level-1)*5+stage, e.g. 2-3-4
		// gives 15+10+4 = 29. Only a better result replaces the stored one.
		if ( gameData.GetComponent<GameData>().starSystem[( chapter - 1 )*15+( level - 1 )*5+stage] < starReward )
			gameData.GetComponent<GameData>().starSystem[( chapter - 1 )*15+( level - 1 )*5+stage] = starReward;
		
	}
	
	//check if this chapter has been completed (stars collected)
	void CheckChapterStars ()
	{
		// Sums the 15 stage slots of the current chapter, which start at (chapter-1)*15+1 to match
		// the indexing in CheckStars. A total of 45 means every stage holds the maximum 3 stars.
		int count = 0;
		for ( int i = 0 ; i < 15 ; i++ )
		{
			count += gameData.GetComponent<GameData>().starSystem[( chapter - 1 )*15+i+1];	
		}
		// chapterCashGiven makes the diamond reward a one-time grant per chapter. chapter must be
		// 1 to 3 to index starRewardDiamondAmt; for example, chapter 2 adds 10 cash.
		if ( ( count == 45 )&&( !gameData.GetComponent<GameData>().chapterCashGiven[chapter-1] ) )		//finished entire chapter
		{
			//Sound
			AudioController.Play ( "Sound_Score_Victory" );
			
			gameData.GetComponent<GameData>().chapterCashGiven[chapter-1] = true;
			gameData.GetComponent<GameData>().cash += starRewardDiamondAmt[chapter-1];
			//show reward notification
			starRewardNotification.SetActiveRecursively ( true );
		}
	}
	
	void OnHideStarDiamondNotification ()
	{
		starRewardNotification.SetActiveRecursively ( false );
	}
	
	void ShowDistance ()
	{
		labelDistance.SetActiveRecursively ( true );
		// Format f1 gives one decimal, so a distance of 123.46 reads Achieved 123.5m.
		labelDistance.GetComponent<tk2dTextMesh>().text = "Achieved " + gameData.GetComponent<GameData>().distance.ToString ( "f1" ) + "m";
		labelDistance.GetComponent<tk2dTextMesh>().Commit ();
	}
	
	void UpdateProgression()
	{
		//record progression of player
		gameData.GetComponent<GameData>().currentProgression = ( gameData.GetComponent<GameData>().chapter - 1 ) * 15 + ( gameData.GetComponent<GameData>().level - 1 ) * 5 + ( gameData.GetComponent<GameData>().stage );
		// currentProgression uses the same stage index as the star slots. progression is raised
		// only when the new value is higher, and new items are checked only then, while upgrades
		// are checked and the data saved on every call.
		if ( gameData.GetComponent<GameData>().currentProgression > gameData.GetComponent<GameData>().progression )
		{
			gameData.GetComponent<GameData>().progression = gameData.GetComponent<GameData>().currentProgression;
			CheckNewItems ();
		}
		CheckUpgrades ();
		
		SaveGameData ();
	}
	
	void SaveGameData()
	{
		gameData.GetComponent<GameData>().SaveInventory ();
		gameData.GetComponent<GameData>().SaveProgress ();
	}
	
	//info for new items
	void CheckNewItems()
	{
		// Flags item row i as new when any of its five unlock points equals the progression just
		// reached; progressionUnlocks must be at least 13 by 5.
		for ( int i=0 ; i < 13 ; i++ )
		{
			for ( int j=0 ; j < 5 ; j++ )
			{
				if ( gameData.GetComponent<GameData>().progression == gameData.GetComponent<UnlockData>().progressionUnlocks[i,j] )
					gameData.GetComponent<GameData>().newItems[i] = true;
			}
		}
	}
	
	void CheckUpgrades()
	{
		// Each rule lifts one upgrade level to 1 once progression reaches its threshold and leaves
		// levels of 1 or more untouched.
		if ( ( gameData.GetComponent<GameData>().progression >= 2 )&&( gameData.GetComponent<GameData>().upgradeLevels[2] < 1 ) )
			gameData.GetComponent<GameData>().upgradeLevels[2] = 1;
		if ( ( gameData.GetComponent<GameData>().progression >= 1 )&&( gameData.GetComponent<GameData>().upgradeLevels[3] < 1 ) )
			gameData.GetComponent<GameData>().upgradeLevels[3] = 1;
		if ( ( gameData.GetComponent<GameData>().progression >= 2 )&&( gameData.GetComponent<GameData>().upgradeLevels[4] < 1 ) )
			gameData.GetComponent<GameData>().upgradeLevels[4] = 1;
		if ( ( gameData.GetComponent<GameData>().progression >= 10 )&&( gameData.GetComponent<GameData>().upgradeLevels[5] < 1 ) )
			gameData.GetComponent<GameData>().upgradeLevels[5] = 1;
		if ( ( gameData.GetComponent<GameData>().progression >= 20 )&&( gameData.GetComponent<GameData>().upgradeLevels[6] < 1 ) )
			gameData.GetComponent<GameData>().upgradeLevels[6] = 1;
	}
	
	//for most recent
	void ShowScores()
	{
		// Shows the current playerScore, which SocialBonus may have raised since Start.
		labelScore.GetComponent<tk2dTextMesh>().text = gameData.GetComponent<GameData>().playerScore.ToString ();
		labelScore.GetComponent<tk2dTextMesh>().Commit ();
		
		labelTitles[0].GetComponent<tk2dTextMesh>().text = "Combo Bonus";
		labelTitles[2].GetComponent<tk2dTextMesh>().text = "Backpack Bonus";
		
		labelValues[0].GetComponent<tk2dTextMesh>().text = gameData.GetComponent<GameData>().comboBonus.ToString ();
		labelValues[2].GetComponent<tk2dTextMesh>().text = gameData.GetComponent<GameData>().powerUpBonus.ToString ();
		
		// Row 1 shows the distance bonus in endless mode and the health bonus otherwise; rows 0
		// and 2 keep fixed titles.
		if ( gameData.GetComponent<GameData>().isEndless )
		{
			labelTitles[1].GetComponent<tk2dTextMesh>().text = "Distance Bonus";
			labelValues[1].GetComponent<tk2dTextMesh>().text = gameData.GetComponent<GameData>().distanceBonus.ToString ();
		}
		else
		{
			labelTitles[1].GetComponent<tk2dTextMesh>().text = "Health Bonus";
			labelValues[1].GetComponent<tk2dTextMesh>().text = gameData.GetComponent<GameData>().healthBonus.ToString ();
		}
		// labelValues and labelTitles need at least three entries each.
		for ( int i=0 ; i < 3 ; i++ )
		{
			labelValues[i].GetComponent<tk2dTextMesh>().Commit ();
			labelTitles[i].GetComponent<tk2dTextMesh>().Commit ();
		}
		
		labelGainedGold.GetComponent<tk2dTextMesh>().text = gameData.GetComponent<GameData>().playerGainedScore.ToString ();
		labelGainedGold.GetComponent<tk2dTextMesh>().Commit ();
		
		labelTotalGold.GetComponent<tk2dTextMesh>().text = gameData.GetComponent<GameData>().playerTotalScore.ToString ();
		labelTotalGold.GetComponent<tk2dTextMesh>().Commit ();
	}
}
