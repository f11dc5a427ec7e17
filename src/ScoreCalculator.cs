/*
 * Tracks the run's score. It turns currency gains into combo-multiplied score and, when the run
 * ends, adds bonuses, writes the results to the shared GameData and loads the score scene.
 * Messages drive it: GainCurrency feeds CalcCombo, ComboBreak closes the current combo, and
 * CountScore finishes the run. killAmt picks the combo bracket and is folded into maxCombo
 * whenever a combo closes.
 */
using UnityEngine;
using System.Collections;

public class ScoreCalculator : MonoBehaviour
{
	// Game data
	public GameObject gameData;
	public GameObject objPlayer;
	public GameObject levelController;

	// Floating score
	public GameObject floatingScore;
	public GameObject[] floatingMultiplier;
	
	// Chapters
	public int chapter;
	public int level;
	public int stage;
	public float[] chapterModifier;
	public float[] levelModifier;
	public float[] stageModifier;
	public float difficultyModifier;
	
	// Bonus multiplier
	public int bonusMultiplierHealth;
	public int bonusMultiplierPowerup;
	public int bonusMultiplierCombo;
	public int bonusMultiplierDistance;
	
	// Player scoring
	public int playerScore;
	public int healthBonus;
	public int killBonus;
	public int comboBonus;
	public float distance;
	public int distanceBonus;
	public int powerUpAmt;
	public int powerUpBonus;
	public int playerGainedScore;
	public int playerTotalScore;
	public bool survived;
	
	public float playerTempScore;
	public int playerComboScore;
	
	public int killAmt;
	public int totalKillAmt;
	public int maxCombo;
	
	public int[] killComboAmt;
	public float[] killComboMultiplier;
	public float lastGainTime;
	public float tempScoreTime;
	public bool tempCalc;

	void Awake ()
	{
	}

	void Start ()
	{
		gameData = GameObject.FindGameObjectWithTag("Game Data");
		objPlayer = GameObject.FindGameObjectWithTag("Player Object");

		chapter = gameData.GetComponent<GameData>().chapter;
		level = gameData.GetComponent<GameData>().level;
		stage = gameData.GetComponent<GameData>().stage;
		
		playerTempScore = 0;

		Messenger.AddListener("CountScore", OnCountScore);
		Messenger.AddListener<int, float, float>("GainCurrency", OnGainCurrency);
		Messenger.AddListener("ComboBreak", OnComboBreak);
		
		difficultyModifier = 1;
		
		// The modifier arrays are indexed directly by chapter 1–3, level 1–3 and stage 1–5, with
		// slot 0 left at 0. Every used slot is 1, so difficultyModifier comes out as 1.
		chapterModifier = new float[4];
		chapterModifier[1] = 1;
		chapterModifier[2] = 1;
		chapterModifier[3] = 1;
		
		levelModifier = new float[4];
		levelModifier[1] = 1;
		levelModifier[2] = 1;
		levelModifier[3] = 1;
		
		stageModifier = new float[6];
		stageModifier[1] = 1.0f;
		stageModifier[2] = 1.0f;
		stageModifier[3] = 1.0f;
		stageModifier[4] = 1.0f;
		stageModifier[5] = 1.0f;
	}
	
	void OnCountScore ()
	{
		// Break out the combo early
		ApplyScore();
		
		// Refresh social bonus flags
		for (int i = 0; i < gameData.GetComponent<GameData>().socialBonusUsed.Length; i++)
		{
			// Every social bonus flag is cleared before the results are written.
			gameData.GetComponent<GameData>().socialBonusUsed[i] = false;
		}

		// Calculate final score based on related criterias
		if (gameData.GetComponent<GameData>().isEndless == true)
		{
			// Endless and survived levels earn the same bonuses, and other outcomes earn none.
			// With maxCombo 12 and bonusMultiplierCombo 10, comboBonus is 120.
			comboBonus = (Mathf.FloorToInt(maxCombo * bonusMultiplierCombo));

			powerUpAmt = GetComponent<PowerUpController>().gainedPowerUpAmt;
			powerUpBonus = (Mathf.FloorToInt(powerUpAmt * bonusMultiplierPowerup));

			distance = (objPlayer.GetComponent<PlayerController>().runDistance / 2);
			distanceBonus = (Mathf.FloorToInt(distance * bonusMultiplierDistance));

			// Health counts in steps of 20: health 80 with multiplier 50 gives 4 × 50 = 200,
			// floored.
			healthBonus = (Mathf.FloorToInt(objPlayer.GetComponent<PlayerController>().playerHealth / 20f * bonusMultiplierHealth));
			
			difficultyModifier = chapterModifier[chapter] * levelModifier[level] * stageModifier[stage];
		}
		else if (gameData.GetComponent<GameData>().levelSurvive == true)
		{
			comboBonus = (Mathf.FloorToInt(maxCombo * bonusMultiplierCombo));

			powerUpAmt = GetComponent<PowerUpController>().gainedPowerUpAmt;
			powerUpBonus = (Mathf.FloorToInt(powerUpAmt * bonusMultiplierPowerup));

			distance = (objPlayer.GetComponent<PlayerController>().runDistance / 2);
			distanceBonus = (Mathf.FloorToInt(distance * bonusMultiplierDistance));

			healthBonus = (Mathf.FloorToInt(objPlayer.GetComponent<PlayerController>().playerHealth / 20f * bonusMultiplierHealth));
			
			difficultyModifier = chapterModifier[chapter] * levelModifier[level] * stageModifier[stage];
		}
		else
		{
			healthBonus = 0;
			comboBonus = 0;
			powerUpBonus = 0;
			distanceBonus = 0;
		}

		// The run's score plus all four bonuses. For a failed non-endless run this is just
		// playerScore.
		playerGainedScore = (playerScore + healthBonus + comboBonus + powerUpBonus + distanceBonus);

		gameData.GetComponent<GameData>().healthBonus = healthBonus;
		gameData.GetComponent<GameData>().comboBonus = comboBonus;
		gameData.GetComponent<GameData>().powerUpBonus = powerUpBonus;
		gameData.GetComponent<GameData>().distance = distance;
		gameData.GetComponent<GameData>().distanceBonus = distanceBonus;
		gameData.GetComponent<GameData>().playerGainedScore = playerGainedScore;
		gameData.GetComponent<GameData>().playerScore = playerScore;

		// Final Score
		gameData.GetComponent<GameData>().gold += playerGainedScore;
		
		// The gained score is added to gold, and playerTotalScore is set to the resulting gold
		// total.
		gameData.GetComponent<GameData>().playerTotalScore = gameData.GetComponent<GameData>().gold;
		
		// Score for combo reward
		if (maxCombo >= GetComponent<LevelController>().comboRewardAmt[chapter, ((level - 1) * 5 + stage)])
		{
			// comboRewardAmt is indexed by chapter and a flat stage number (level-1)*5+stage, so
			// level 2, stage 3 gives 8.
			gameData.GetComponent<GameData>().comboReward = true;
		}
		else
		{
			gameData.GetComponent<GameData>().comboReward = false;
		}
		
		gameData.GetComponent<GameData>().zombiesKilled += totalKillAmt;
		gameData.GetComponent<GameData>().powerUpCollected += powerUpAmt;

		if (gameData.GetComponent<GameData>().isEndless == true)
		{
			// Only chapters 1 to 3 have a distance record. The flag is raised only when this run
			// beats the chapter's stored distance.
			gameData.GetComponent<GameData>().endlessHighScore = false;
			
			switch (chapter)
			{
			case 1:
				if (distance > gameData.GetComponent<GameData>().endlessRecord1)
				{
					gameData.GetComponent<GameData>().endlessRecord1 = distance;
					gameData.GetComponent<GameData>().endlessHighScore = true;
				}
			break;
			case 2:
				if (distance > gameData.GetComponent<GameData>().endlessRecord2)
				{
					gameData.GetComponent<GameData>().endlessRecord2 = distance;
					gameData.GetComponent<GameData>().endlessHighScore = true;
				}
			break;
			case 3:
				if (distance > gameData.GetComponent<GameData>().endlessRecord3)
				{
					gameData.GetComponent<GameData>().endlessRecord3 = distance;
					gameData.GetComponent<GameData>().endlessHighScore = true;
				}
			break;
			}
		}
		
		// Analytics
		int stageIndex = 0;
		// Endless runs report stage index 0, and other runs use the same flat index as the combo
		// reward.
		if (gameData.GetComponent<GameData>().isEndless == false)
			stageIndex = ((level - 1) * 5 + stage);
		Messenger.Broadcast<int, int>("AnalyticsCheckHealth", chapter, stageIndex);
		Messenger.Broadcast<int, int>("AnalyticsCheckWeapon", chapter, stageIndex);
		Messenger.Broadcast<int, int>("AnalyticsCheckPerfectRun", chapter, stageIndex);
		Messenger.Broadcast<int, int>("AnalyticsCheckComboReward", chapter, stageIndex);
		Messenger.Broadcast<int, int>("AnalyticsCheckGoldGained", chapter, stageIndex);
		if (gameData.GetComponent<GameData>().isEndless == true)
			Messenger.Broadcast<int>("AnalyticsCheckEndlessDistance", chapter);

		// The scene load comes last, after every GameData field has been written.
		Application.LoadLevel("RBRScore");
	}

	void OnGainCurrency (int currGained, float posX, float posZ)
	{
		CalcCombo(currGained, posX, posZ);
	}

	void OnComboBreak ()
	{
		// A broken combo keeps its length in maxCombo if it is the best so far, then restarts from
		// zero.
		if (killAmt > maxCombo)
		{
			maxCombo = killAmt;
		}
		
		killAmt = 0;
	}
	
	void CalcCombo (int score, float posX, float posZ)
	{
		playerTempScore = score;
	
		// Finds the bracket where killComboAmt[i] <= killAmt < killComboAmt[i+1], so killComboAmt
		// needs at least 7 entries, killComboMultiplier 6 and floatingMultiplier 5. For example,
		// thresholds 0, 10, 20 and killAmt 15 select i=1, and a gain of 20 with multiplier 1.5
		// adds 30 and spawns floatingMultiplier[0].
		for (int i = 0; i < 6; i++)
		{
			if (killAmt >= killComboAmt[i] && killAmt < killComboAmt[i+1])
			{
				playerTempScore *= killComboMultiplier[i];

				playerScore += (int)(playerTempScore);
				
				if (i > 0)
				{
					Instantiate (floatingMultiplier[(i-1)], objPlayer.transform.position, Quaternion.Euler(0, 0, 0));
				}
				
				// killAmt is capped at 100, but only when a bracket matched.
				if (killAmt >= 100)
				{
					killAmt = 100;
				}
			}
		}
		
		// The text is set on the floatingScore template before it is copied, so each spawned copy
		// shows this value. If no bracket matched, nothing was added to playerScore, but the raw
		// gain is still shown.
		floatingScore.GetComponent<tk2dTextMesh>().text = (playerTempScore).ToString();
		
		if (playerTempScore > 0)
		{
			Instantiate (floatingScore, new Vector3(posX, 120, posZ), Quaternion.Euler(90, 0, 0));
		}

		Messenger.Broadcast<int>("CurrencyUpdate", playerScore);
	}
	
	IEnumerator ScoreTimeDelay ()
	{
		while (tempCalc == true)
		{
			yield return new WaitForSeconds (0.1f);
			
			// Polls every 0.1 s and settles the combo once lastGainTime seconds have passed since
			// tempScoreTime.
			if ((Time.time - tempScoreTime) >= lastGainTime)
			{
				tempCalc = false;
				ApplyScore();
			}
		}
	}
	
	void ApplyScore ()
	{
		if (killAmt > maxCombo)
		{
			maxCombo = killAmt;
		}
		
		killAmt = 0;

		playerScore += playerComboScore;

		playerTempScore = 0;
		
		playerComboScore = 0;
		
		Messenger.Broadcast<int>("CurrencyUpdate", playerScore);
		// This is sent after the reset, so it always reports 0.
		Messenger.Broadcast<int>("ComboCurrUpdate", playerComboScore);
	}

	public void AddScore (int score, float posX, float posZ)
	{
		// Adds the score directly, with no combo multiplier or bracket check.
		playerScore += score;
	
		floatingScore.GetComponent<tk2dTextMesh>().text = (score).ToString();
		
		if (score > 0)
		{
			Instantiate (floatingScore, new Vector3(posX, 120, posZ), Quaternion.Euler(90, 0, 0));
		}

		Messenger.Broadcast<int>("CurrencyUpdate", playerScore);
	}
}
