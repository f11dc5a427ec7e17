/*
 * The game's shared state on the "Game Data" object: the stage being played, the last run's results,
 * options, inventory and progress. Awake loads what was saved in PlayerPrefs over the new-game
 * defaults; the three Save methods write options, inventory and progress back.
 */
using UnityEngine;

public class GameData : MonoBehaviour {
	
	public int chapter = 1;
	public int level = 1;
	public int stage = 1;
	public bool isEndless;
	public int cutsceneNum;
	public int previousScene = 1;
	public int currentProgression;
	public int cosmeticHead;
	
	/// <summary>
	/// The last run's results are never loaded or saved here. They last only as long as this object
	/// does.
	/// </summary>
	public bool levelSurvive;
	public bool perfectRun;
	public bool comboReward;
	public bool endlessHighScore;
	public int playerScore;
	public int playerGainedScore;
	public int playerTotalScore;
	public int healthBonus;
	public int comboBonus;
	public int powerUpBonus;
	public int distanceBonus;
	public float distance;
	/// <summary>
	/// socialBonusUsed is not written by any Save method here, so it starts false again on each
	/// load.
	/// </summary>
	public bool[] socialBonusUsed = new bool[2];
	
	public int controlType;
	public int cameraType;
	public int sensitivity = 2;
	public bool musicIsOn = true;
	public bool soundIsOn = true;
	public bool reverse;
	
	public int gold;
	public int cash;
	public float debt;
	public int weapon = 1;
	/// <summary>
	/// These initial values are the new-game defaults that Awake falls back on. Each array's length
	/// also fixes how many per-element keys are read and written: starSystem's 46 entries use
	/// starSystem0 to starSystem45.
	/// </summary>
	public int[] weaponLevels = {1, 0, 0, 0};
	public int[] upgradeLevels = {1, 1, 0, 0, 0, 0, 0, 0, 0};
	public bool[] newItems = new bool[13];
	public bool[] promoUsed = new bool[4];
	
	public int progression;
	public int[] starSystem = new int[46];
	public bool[] chapterCashGiven = new bool[3];
	public int zombiesKilled;
	public int powerUpCollected;
	public float endlessRecord1;
	public float endlessRecord2;
	public float endlessRecord3;
	
	/// <summary>
	/// Each getter is given the field's current value as its default, so a key that was never saved
	/// leaves the value above unchanged.
	/// </summary>
	void Awake () {
		controlType = PlayerPrefs.GetInt("controlType", controlType);
		cameraType = PlayerPrefs.GetInt("cameraType", cameraType);
		sensitivity = PlayerPrefs.GetInt("sensitivity", sensitivity);
		musicIsOn = LoadBool("musicIsOn", musicIsOn);
		soundIsOn = LoadBool("soundIsOn", soundIsOn);
		reverse = LoadBool("reverse", reverse);
		
		gold = PlayerPrefs.GetInt("gold", gold);
		cash = PlayerPrefs.GetInt("cash", cash);
		debt = PlayerPrefs.GetFloat("debt", debt);
		weapon = PlayerPrefs.GetInt("weapon", weapon);
		LoadArray("weaponLevels", weaponLevels);
		LoadArray("upgradeLevels", upgradeLevels);
		LoadArray("newItems", newItems);
		LoadArray("promoUsed", promoUsed);
		
		progression = PlayerPrefs.GetInt("progression", progression);
		LoadArray("starSystem", starSystem);
		LoadArray("chapterCashGiven", chapterCashGiven);
		zombiesKilled = PlayerPrefs.GetInt("zombiesKilled", zombiesKilled);
		powerUpCollected = PlayerPrefs.GetInt("powerUpCollected", powerUpCollected);
		endlessRecord1 = PlayerPrefs.GetFloat("endlessRecord1", endlessRecord1);
		endlessRecord2 = PlayerPrefs.GetFloat("endlessRecord2", endlessRecord2);
		endlessRecord3 = PlayerPrefs.GetFloat("endlessRecord3", endlessRecord3);
		
		// Volumes follow the flags only as they stand at load time. SaveOptions writes the flags
		// but does not change any volume.
		AudioController.SetCategoryVolume("Music", musicIsOn ? 100f : 0f);
		AudioController.SetCategoryVolume("Sound", soundIsOn ? 100f : 0f);
	}
	
	void Start () {
		// This is broadcast from Start rather than Awake, so it comes after the saved values have
		// been loaded.
		Messenger.Broadcast("StartApp");
	}
	
	public void SaveOptions () {
		PlayerPrefs.SetInt("controlType", controlType);
		PlayerPrefs.SetInt("cameraType", cameraType);
		PlayerPrefs.SetInt("sensitivity", sensitivity);
		PlayerPrefs.SetInt("musicIsOn", musicIsOn ? 1 : 0);
		PlayerPrefs.SetInt("soundIsOn", soundIsOn ? 1 : 0);
		PlayerPrefs.SetInt("reverse", reverse ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	// Also keeps what changes where no save follows: a failed run's kills and power-ups, the
	// chapter diamonds, the chosen weapon, promos and items seen.
	public void SaveInventory () {
		PlayerPrefs.SetInt("gold", gold);
		PlayerPrefs.SetInt("cash", cash);
		PlayerPrefs.SetFloat("debt", debt);
		PlayerPrefs.SetInt("weapon", weapon);
		SaveArray("weaponLevels", weaponLevels);
		SaveArray("upgradeLevels", upgradeLevels);
		SaveArray("newItems", newItems);
		SaveArray("promoUsed", promoUsed);
		PlayerPrefs.SetInt("zombiesKilled", zombiesKilled);
		PlayerPrefs.SetInt("powerUpCollected", powerUpCollected);
		SaveArray("chapterCashGiven", chapterCashGiven);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// SaveProgress overlaps SaveInventory on the kill and power-up counts, chapterCashGiven and
	/// upgradeLevels. It does not write gold or cash.
	/// </summary>
	public void SaveProgress () {
		PlayerPrefs.SetInt("progression", progression);
		SaveArray("starSystem", starSystem);
		PlayerPrefs.SetInt("zombiesKilled", zombiesKilled);
		PlayerPrefs.SetInt("powerUpCollected", powerUpCollected);
		PlayerPrefs.SetFloat("endlessRecord1", endlessRecord1);
		PlayerPrefs.SetFloat("endlessRecord2", endlessRecord2);
		PlayerPrefs.SetFloat("endlessRecord3", endlessRecord3);
		SaveArray("chapterCashGiven", chapterCashGiven);
		SaveArray("upgradeLevels", upgradeLevels);
		PlayerPrefs.Save();
	}
	
	// Arrays are kept one key per element: "starSystem12".
	bool LoadBool (string key, bool value) {
		// Flags are stored as 1 or 0. Any other stored number, such as 2, reads back as false.
		return PlayerPrefs.GetInt(key, value ? 1 : 0) == 1;
	}
	
	void LoadArray (string key, int[] values) {
		// Keys are the name plus the index, such as "weaponLevels0". Stored elements past the
		// array's length are never read.
		for (int i = 0; i < values.Length; i++) values[i] = PlayerPrefs.GetInt(key + i, values[i]);
	}
	
	void LoadArray (string key, bool[] values) {
		for (int i = 0; i < values.Length; i++) values[i] = LoadBool(key + i, values[i]);
	}
	
	void SaveArray (string key, int[] values) {
		// Only indices below the current length are written, so keys left from a longer array stay
		// in storage untouched.
		for (int i = 0; i < values.Length; i++) PlayerPrefs.SetInt(key + i, values[i]);
	}
	
	void SaveArray (string key, bool[] values) {
		for (int i = 0; i < values.Length; i++) PlayerPrefs.SetInt(key + i, values[i] ? 1 : 0);
	}
}
