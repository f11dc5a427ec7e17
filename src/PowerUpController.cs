/*
 * Runs the power-up drops, the slot inventory and the timed damage and score multipliers. Start
 * reads upgrade levels from GameData and builds the list of power-ups that can drop.
 * OnGeneratePowerUp then spawns a floating pickup of a random allowed type. OnReceivePowerUp
 * either applies the pickup at once (healing, damage boost), stores it in a free slot for
 * OnUsePowerUp, or converts it to score. PlayerFire reads damageMultiplier on every shot.
 */
using UnityEngine;
using System.Collections;
using System;

public class PowerUpController : MonoBehaviour {
	
	// References
	public GameObject gameData;
	public GameObject objPlayer;
	
	// Power-up slots
	public GameObject[] powerUpSlots;
	public GameObject[] powerUpButtons;
	public GameObject[] powerUpSprites;
	
	// Floating Power-up
	public GameObject[] floatingPowerUp;
	
	// Melee
	public GameObject melee;
	
	// Effects
	public GameObject effectItemGain;
	
	// Power-ups
	public GameObject healing;
	public GameObject distraction;
	public GameObject explosion;
	public GameObject textDoubleDamage;
	public float healingAmt;
	public float damageGainTime;
	public bool isDamageBoosted;
	public float damageMultiplier;
	public float damageMultiplierBonus;
	public float damageDuration; // seconds
	public float scoreMultiplier;
	public float scoreMultiplierDuration;
	public float multiplierGainTime;
	
	// Variables
	public int gainedPowerUpAmt;
	public int slotSize;
	public int[] slots;
	public bool[] possiblePowerUps;
	public int possiblePowerUpAmt;
	public int[] availablePowerUps;
	public int gainedPowerUp;
	public int conversionValue;
	public int chapter;
	public int level;
	public int stage;
	public int progression;
	
	// GUI Elements
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteID;
	
	void Awake () {
		gameData = GameObject.FindGameObjectWithTag("Game Data");
		objPlayer = GameObject.FindGameObjectWithTag("Player Object");
	}
	
	void Start () {
		gameData = GameObject.FindGameObjectWithTag("Game Data");
		objPlayer = GameObject.FindGameObjectWithTag("Player Object");
		Messenger.AddListener<float, float>("GeneratePowerUp", OnGeneratePowerUp);
		Messenger.AddListener<int>("ReceivePowerUp", OnReceivePowerUp);
		Messenger.AddListener<int>("UsePowerUp", OnUsePowerUp);
		Messenger.AddListener<float>("ActivateDamageBoost", OnActivateDamageBoost);
		Messenger.AddListener<float>("ActivateScoreMultiplier", OnActivateScoreMultiplier);
		
		chapter = gameData.GetComponent<GameData>().chapter;
		level = gameData.GetComponent<GameData>().level;
		stage = gameData.GetComponent<GameData>().stage;
		progression = gameData.GetComponent<GameData>().progression;
		
		// upgradeLevels[2] sets the number of usable slots. All three slot objects are hidden
		// first, and then only the first slotSize are shown and cleared.
		slotSize = gameData.GetComponent<GameData>().upgradeLevels[2];
		slots = new int[slotSize];
		
		for (int i = 0; i < 3; i++) {
			powerUpSlots[i].SetActiveRecursively(false);
		}
		
		for (int i = 0; i < slotSize; i++) {
			powerUpSlots[i].SetActiveRecursively(true);
			slots[i] = 0;
			powerUpButtons[i].SetActiveRecursively(false);
		}
		
		if (gameData.GetComponent<GameData>().upgradeLevels[3] > 0) {
			melee.SetActiveRecursively(true);
		}
		else {
			melee.SetActiveRecursively(false);
		}
		
		gainedPowerUpAmt = 0;
		healingAmt = 20;
		damageMultiplier = 1;
		damageMultiplierBonus = 2;
		damageDuration = 10;
		scoreMultiplier = 1;
		scoreMultiplierDuration = 10;
		conversionValue = 200;
		
		// The order matters: the count must be computed before AssignAvailablePowerUp sizes its
		// array with it.
		AssignPossiblePowerUp();
		CountPossiblePowerUp();
		AssignAvailablePowerUp();
	}
	
	/// <summary>
	/// Index 0 is never enabled. Types 1 to 3 depend on upgradeLevels[4] to [6], and types 4 and 5
	/// depend on upgradeLevels[4].
	/// </summary>
	void AssignPossiblePowerUp () {
		possiblePowerUps = new bool[6];
		
		// reset all possible power-ups to FALSE
		for (int i = 0; i < possiblePowerUps.Length; i++) {
			possiblePowerUps[i] = false;
		}
		
		// assign extra power-ups
		if (gameData.GetComponent<GameData>().upgradeLevels[4] > 0) possiblePowerUps[1] = true;
		if (gameData.GetComponent<GameData>().upgradeLevels[5] > 0) possiblePowerUps[2] = true;
		if (gameData.GetComponent<GameData>().upgradeLevels[6] > 0) possiblePowerUps[3] = true;
		
		if (gameData.GetComponent<GameData>().upgradeLevels[4] > 0) possiblePowerUps[4] = true;
		if (gameData.GetComponent<GameData>().upgradeLevels[4] > 0) possiblePowerUps[5] = true;
	}
	
	void CountPossiblePowerUp () {
		possiblePowerUpAmt = 0;
		
		for (int i = 0; i < possiblePowerUps.Length; i++) {
			if (possiblePowerUps[i] == true) {
				possiblePowerUpAmt++;
			}
		}
	}
	
	void AssignAvailablePowerUp () {
		// Packs the enabled indices into a dense array. For example, upgradeLevels[4] = 1, [5] = 0
		// and [6] = 2 give {1, 3, 4, 5}.
		availablePowerUps = new int[possiblePowerUpAmt];
		
		int n = 0;
		for (int i = 0; i < possiblePowerUps.Length; i++) {
			if (possiblePowerUps[i] == true) {
				availablePowerUps[n] = i;
				n++;
			}
		}
	}
	
	void OnGeneratePowerUp (float posX, float posZ) {
		// With no allowed types nothing drops. Otherwise each allowed type has equal odds.
		if (possiblePowerUpAmt == 0) return;
		gainedPowerUp = availablePowerUps[UnityEngine.Random.Range(0, possiblePowerUpAmt)];
		Debug.Log("Generated: " + gainedPowerUp);
		ShowFloatingPowerUp(gainedPowerUp, posX, posZ);
	}
	
	void ShowFloatingPowerUp (int type, float posX, float posZ) {
		// Types 1 to 3 load a prefab for the matching upgrade level, so type 2 reads
		// upgradeLevels[5]. Types 4 and 5 always use variant 1. Pickups spawn at height 120.
		if (type < 4) {
			Instantiate(Resources.Load("floating/floating_" + type + "_" + gameData.GetComponent<GameData>().upgradeLevels[type + 3]), new Vector3(posX, 120f, posZ), Quaternion.Euler(0, 0, 0));
		}
		else {
			Instantiate(Resources.Load("floating/floating_" + type + "_1"), new Vector3(posX, 120f, posZ), Quaternion.Euler(0, 0, 0));
		}
	}
	
	void OnUsePowerUp (int num) {
		// num is a 1-based slot number. The slot is cleared afterwards whatever it held.
		if (slots[num - 1] == 1) {
			SpeedBoost(gameData.GetComponent<GameData>().upgradeLevels[4]);
		}
		else if (slots[num - 1] == 2) {
			Distraction(gameData.GetComponent<GameData>().upgradeLevels[5]);
		}
		else if (slots[num - 1] == 3) {
			Bomb(gameData.GetComponent<GameData>().upgradeLevels[6]);
		}
		slots[num - 1] = 0;
	}
	
	void SpeedBoost (int level) {
		// The second value grows by 0.5 per level, so level 2 sends 2.0.
		Messenger.Broadcast<float, float>("ChangePlayerSpeed", -5f, 1f + (level * 0.5f));
		Instantiate(Resources.Load("powerups/speed_" + level), objPlayer.transform.position, Quaternion.Euler(0, 0, 0));
	}
	
	void Distraction (int level) {
		Instantiate(Resources.Load("powerups/distraction_" + level), objPlayer.transform.position, Quaternion.Euler(0, 0, 0));
	}
	
	void Bomb (int level) {
		// The bomb is placed at the player's x, with y 0 and z fixed at 50.
		Instantiate(Resources.Load("powerups/bomb_" + level), new Vector3(objPlayer.transform.position.x, 0, 50), Quaternion.Euler(0, 0, 0));
	}
	
	void OnActivateDamageBoost (float boost) {
		StartCoroutine(DamageBoost(boost));
	}
	
	IEnumerator DamageBoost (float boost) {
		textDoubleDamage.SetActiveRecursively(true);
		textDoubleDamage.GetComponent<AnimateScale>().isAnimating = true;
		// damageGainTime is a shared field, so a boost started while another is active pushes back
		// the end time checked by both loops.
		damageGainTime = Time.time;
		isDamageBoosted = true;
		damageMultiplier = boost;
		while (isDamageBoosted) {
			yield return new WaitForSeconds(0.1f);
			if (Time.time >= (damageGainTime + damageDuration)) {
				textDoubleDamage.GetComponent<AnimateScale>().isAnimating = false;
				textDoubleDamage.SetActiveRecursively(false);
				isDamageBoosted = false;
				damageMultiplier = 1;
			}
		}
	}
	
	void OnActivateScoreMultiplier (float multiplier) {
		StartCoroutine(ScoreMultiplier(multiplier));
	}
	
	IEnumerator ScoreMultiplier (float multiplier) {
		scoreMultiplier = multiplier;
		multiplierGainTime = Time.time;
		yield return new WaitForSeconds(scoreMultiplierDuration);
		// The reset happens only if no newer multiplier moved multiplierGainTime forward. With
		// gains at t = 0 and t = 5, the first wakes at 10, finds 10 < 15 and keeps the multiplier,
		// and the second resets it at 15.
		if (Time.time >= multiplierGainTime + scoreMultiplierDuration) scoreMultiplier = 1;
	}
	
	void OnReceivePowerUp (int type) {
		AudioController.Play("Sound_Effect_Powerup");
		Instantiate(effectItemGain, objPlayer.transform.position, Quaternion.Euler(0, 0, 0));
		gainedPowerUpAmt++;
		// Type 4 heals 20 if the player is below max health, and otherwise becomes 200 score. Type
		// 5 doubles damage for 10 seconds.
		if (type == 4) {
			Instantiate(Resources.Load("powerups/healing"), objPlayer.transform.position, Quaternion.Euler(0, 0, 0));
			if (objPlayer.GetComponent<PlayerController>().playerHealth < objPlayer.GetComponent<PlayerController>().playerMaxHealth) {
				Debug.Log("Healing!");
				objPlayer.GetComponent<PlayerController>().UpdateHealth(healingAmt);
			}
			else {
				ConvertToScore(conversionValue, objPlayer.transform.position.x, objPlayer.transform.position.z);
			}
		}
		else if (type == 5) {
			StartCoroutine(DamageBoost(damageMultiplierBonus));
		}
		else {
			// Stored types go into the first empty slot (value below 1). When every slot is full,
			// the pickup converts to score instead.
			for (int i = 0; i < slotSize; i++) {
				if (slots[i] < 1) {
					slots[i] = type;
					ShowIcon(type, i);
					return;
				}
			}
			
			ConvertToScore(conversionValue, objPlayer.transform.position.x, objPlayer.transform.position.z);
		}
	}
	
	void ShowIcon (int type, int slot) {
		powerUpButtons[slot].SetActiveRecursively(true);
		spriteCollection = powerUpSprites[slot].GetComponent<tk2dSprite>().collection;
		
		// Types other than 1 to 3 leave spriteID at its previous value.
		if (type == 1) {
			spriteID = spriteCollection.GetSpriteIdByName("button_speed");
		}
		else if (type == 2) {
			spriteID = spriteCollection.GetSpriteIdByName("button_distraction");
		}
		else if (type == 3) {
			spriteID = spriteCollection.GetSpriteIdByName("button_bomb");
		}
		
		powerUpSprites[slot].GetComponent<tk2dSprite>().spriteId = spriteID;
	}
	
	void ConvertToScore (int amt, float posX, float posZ) {
		// Score goes through the ScoreCalculator on this same GameObject, at the given x and z.
		GetComponent<ScoreCalculator>().AddScore(amt, posX, posZ);
	}
}
