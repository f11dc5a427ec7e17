/*
 * Sends gameplay analytics to Flurry on Android. A session opens in Awake, closes on pause or quit
 * and reopens on resume, with isRunning stopping a second session. OnEnable subscribes handlers to
 * Messenger events and starts a timed event for the loaded scene, which OnDisable ends. Each
 * handler reads a value from a tagged scene object and builds a one-entry dictionary, keyed by
 * chapter and stage or by item, that it prints to the console and sends as a Flurry event.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnalyticsManager : MonoBehaviour {
	
	/// <summary>
	/// True while a Flurry session is open; OnApplicationPause checks it so a resume starts a
	/// session only after one was ended.
	/// </summary>
	public bool isRunning;
	/// <summary>
	/// Set by TrackScene and read by EndTrackScene, so the timed event that is ended is the one
	/// that was started.
	/// </summary>
	public string currentScene;
	/// <summary>
	/// Shared scratch value that every handler fills through TryGetValue, only to build its
	/// Debug.Log line.
	/// </summary>
	private string debugOutput;
	
    private string iOSKey = "YOUR_FLURRY_IOS_API_KEY";
    private string androidKey = "YOUR_FLURRY_ANDROID_API_KEY";

    /// <summary>
    /// Unity runs Awake before OnEnable on the same object, so the session is open before
    /// TrackScene logs the first scene event.
    /// </summary>
    void Awake () 
	{
        FlurryAndroid.onStartSession(androidKey,false,false);
        isRunning = true;        
    }
	
	void OnEnable()
	{
		// Each registration's type arguments must match its handler's parameter list; the
		// endless-distance and in-app-purchase events carry a single int.
		Messenger.AddListener<int,int>("AnalyticsCheckHealth", OnAnalyticsCheckHealth);
		Messenger.AddListener<int,int>("AnalyticsCheckWeapon", OnAnalyticsCheckWeapon);
		Messenger.AddListener<int,int>("AnalyticsCheckPerfectRun", OnAnalyticsCheckPerfectRun);
		Messenger.AddListener<int,int>("AnalyticsCheckComboReward", OnAnalyticsCheckComboReward);
		Messenger.AddListener<int,int>("AnalyticsCheckGoldGained", OnAnalyticsCheckGoldGained);
		Messenger.AddListener<int>("AnalyticsCheckEndlessDistance", OnAnalyticsCheckEndlessDistance);
		Messenger.AddListener<int, int>("AnalyticsCheckItemPurchaseProgression", OnAnalyticsCheckItemPurchaseProgression);
		Messenger.AddListener<int>("AnalyticsInAppPurchase", OnAnalyticsInAppPurchase);
		
		// Starts the timed event for the scene that is loaded when this component is enabled.
		TrackScene();
	}
	
	void OnDisable()
	{
		// Closes the timed event opened by TrackScene, using the scene name stored then rather
		// than the one loaded now.
		EndTrackScene();
	}

    void OnApplicationPause(bool paused)
    {
        // Pausing ends the session and clears isRunning; resuming restarts it only if isRunning is
        // false, so repeated resumes open one session.
        if (paused) {
            FlurryAndroid.onEndSession();
            isRunning = false;
        } else {
            if (!isRunning) {
                FlurryAndroid.onStartSession(androidKey,false,false);
                isRunning = true;
            }
        }
    }

    void OnApplicationQuit()
    {
        FlurryAndroid.onEndSession();
        isRunning = false;
    }
	
	void TrackScene()
	{
		// A scene name not listed below matches no case, so nothing is logged, and EndTrackScene
		// likewise ends nothing for it.
		currentScene = Application.loadedLevelName;
		switch (currentScene)
		{
		case "RBRSplashScreen":
			FlurryAndroid.logEvent("Scene: Splash Screen", true);
			break;
		case "RBRMainMenu":
			FlurryAndroid.logEvent("Scene: Main Menu", true);
			break;
		case "RBRChapterSelect":
			FlurryAndroid.logEvent("Scene: Chapter Select", true);
			break;
		case "RBRShop":
			FlurryAndroid.logEvent("Scene: Shop", true);
			break;
		case "RBRPremiumShop":
			FlurryAndroid.logEvent("Scene: Premium Shop", true);
			break;
		case "RBROptions":
			FlurryAndroid.logEvent("Scene: Options", true);
			break;
		case "RBRDiary":
			FlurryAndroid.logEvent("Scene: Diary", true);
			break;
		case "RBRCutscene":
			FlurryAndroid.logEvent("Scene: Cutscene", true);
			break;
		case "RBRLoadout":
			FlurryAndroid.logEvent("Scene: Loadout", true);
			break;
		case "RBRGameplay":
			FlurryAndroid.logEvent("Scene: Gameplay", true);
			break;
		// The loading scene logs under the same event name as gameplay, so both scenes add to the
		// "Scene: Gameplay" timed event.
		case "RBRLoading":
			FlurryAndroid.logEvent("Scene: Gameplay", true);
			break;
		case "RBRScore":
			FlurryAndroid.logEvent("Scene: Score", true);
			break;
		case "RBREndlessSelect":
			FlurryAndroid.logEvent("Scene: Endless Select", true);
			break;
		}
	}
	
	/// <summary>
	/// Each event name here must equal the name TrackScene logged for the same scene, or the timed
	/// event is not closed.
	/// </summary>
	void EndTrackScene()
	{
		switch (currentScene)
		{
		case "RBRSplashScreen":
			FlurryAndroid.endTimedEvent("Scene: Splash Screen");
			break;
		case "RBRMainMenu":
			FlurryAndroid.endTimedEvent("Scene: Main Menu");
			break;
		case "RBRChapterSelect":
			FlurryAndroid.endTimedEvent("Scene: Chapter Select");
			break;
		case "RBRShop":
			FlurryAndroid.endTimedEvent("Scene: Shop");
			break;
		case "RBRPremiumShop":
			FlurryAndroid.endTimedEvent("Scene: Premium Shop");
			break;
		case "RBROptions":
			FlurryAndroid.endTimedEvent("Scene: Options");
			break;
		case "RBRDiary":
			FlurryAndroid.endTimedEvent("Scene: Diary");
			break;
		case "RBRCutscene":
			FlurryAndroid.endTimedEvent("Scene: Cutscene");
			break;
		case "RBRLoadout":
			FlurryAndroid.endTimedEvent("Scene: Loadout");
			break;
		case "RBRGameplay":
			FlurryAndroid.endTimedEvent("Scene: Gameplay");
			break;
		case "RBRLoading":
			FlurryAndroid.endTimedEvent("Scene: Gameplay");
			break;
		case "RBRScore":
			FlurryAndroid.endTimedEvent("Scene: Score");
			break;
		case "RBREndlessSelect":
			FlurryAndroid.endTimedEvent("Scene: Endless Select");
			break;
		}
	}

	/// <summary>
	/// Requires an object tagged "Player Object" with a PlayerController; its current playerHealth
	/// is sent under a "Ch x Stg y" key.
	/// </summary>
	void OnAnalyticsCheckHealth(int ch, int stg)
	{
		Dictionary<string, string> healthDict = new Dictionary<string, string> { { "Ch " + ch.ToString() + " Stg " + stg.ToString(), 
				GameObject.FindGameObjectWithTag("Player Object").GetComponent<PlayerController>().playerHealth.ToString()} };
		// Reads back the value just added, only so the log line can show it.
		healthDict.TryGetValue ("Ch " + ch.ToString () + " Stg " + stg.ToString (), out debugOutput);
		Debug.Log ("Health when " + "Ch " + ch.ToString() + " Stg " + stg.ToString() + " is finished is " + debugOutput);
		// The false flag means this is not a timed event, unlike the scene events, so no
		// endTimedEvent call pairs with it.
		FlurryAndroid.logEvent ("Health at Finish", healthDict, false);
	}
	
	void OnAnalyticsCheckWeapon(int ch, int stg)
	{
		Dictionary<string, string> weaponDict = new Dictionary<string, string> { { "Ch " + ch.ToString() + " Stg " + stg.ToString(), 
				GameObject.FindGameObjectWithTag("Game Data").GetComponent<GameData>().weapon.ToString()} };
		weaponDict.TryGetValue ("Ch " + ch.ToString () + " Stg " + stg.ToString (), out debugOutput);
		Debug.Log ("Weapon used during " + "Ch " + ch.ToString() + " Stg " + stg.ToString() + " is weapon number " + debugOutput);
		FlurryAndroid.logEvent ("Weapon Used", weaponDict, false);
	}
	
	void OnAnalyticsCheckPerfectRun(int ch, int stg)
	{
		Dictionary<string, string> perfectDict = new Dictionary<string, string> { { "Ch " + ch.ToString() + " Stg " + stg.ToString(), 
				GameObject.FindGameObjectWithTag("Game Data").GetComponent<GameData>().perfectRun.ToString()} };
		perfectDict.TryGetValue ("Ch " + ch.ToString () + " Stg " + stg.ToString (), out debugOutput);
		Debug.Log ("The player completed " + "Ch " + ch.ToString() + " Stg " + stg.ToString() + " unscratched. Answer: " + debugOutput);
		FlurryAndroid.logEvent ("Perfect Run", perfectDict, false);
	}
	
	void OnAnalyticsCheckComboReward(int ch, int stg)
	{
		Dictionary<string, string> comboDict = new Dictionary<string, string> { { "Ch " + ch.ToString() + " Stg " + stg.ToString(), 
				GameObject.FindGameObjectWithTag("Game Data").GetComponent<GameData>().comboReward.ToString()} };
		comboDict.TryGetValue ("Ch " + ch.ToString () + " Stg " + stg.ToString (), out debugOutput);
		Debug.Log ("The player completed " + "Ch " + ch.ToString() + " Stg " + stg.ToString() + " and achieved the Combo Reward. Answer: " + debugOutput);
		FlurryAndroid.logEvent ("Combo Reward", comboDict, false);
	}
	
	/// <summary>
	/// Sends the score as a bucket label, not the exact value. Below 10000 the buckets are 500
	/// wide: a score of 1234 matches i = 2 and gives "1000 to 1500". From 10000 to 49999 they are
	/// 1000 wide: 23456 gives "23000 to 24000". Scores of 50000 or more give "&gt; 50000". A
	/// negative score matches no bucket and leaves range empty.
	/// </summary>
	void OnAnalyticsCheckGoldGained(int ch, int stg)
	{
		Dictionary<string, string> goldDict = new Dictionary<string,string>();
		int score = GameObject.FindGameObjectWithTag("Game Data").GetComponent<GameData>().playerGainedScore;
		string range = "";
		if (score < 10000) {
			for (int i = 0; i < 20; i++) {
				if (score >= i * 500 && score < (i+1) *500)
					range = (i * 500).ToString() + " to " + ((i+1) * 500).ToString();
			}
		} else if (score < 50000) {
			// Starts at i = 10 because scores under 10000 were handled by the 500-wide branch.
			for (int i = 10; i < 50; i++) {
				if (score >= i * 1000 && score < (i+1) *1000)
					range = (i * 1000).ToString() + " to " + ((i+1) * 1000).ToString();
			}
		} else {
			range = "> 50000";
		}
		goldDict.Add ("Ch " + ch.ToString() + " Stg " + stg.ToString(), range);
		goldDict.TryGetValue ("Ch " + ch.ToString () + " Stg " + stg.ToString (), out debugOutput);
		Debug.Log ("Gold gained during " + "Ch " + ch.ToString() + " Stg " + stg.ToString() + " is between " + debugOutput);
		FlurryAndroid.logEvent ("Gold Gained", goldDict, false);
	}
	
	/// <summary>
	/// Buckets the float distance into 25 m ranges below 500. For example, 137.5 matches i = 5 and
	/// gives "125 to 150m". 500 or more gives "&gt; 500m", and a negative distance leaves range
	/// empty.
	/// </summary>
	void OnAnalyticsCheckEndlessDistance(int ch)
	{
		Dictionary<string,string> distanceDict = new Dictionary<string,string>();
		float distance = GameObject.FindGameObjectWithTag("Game Data").GetComponent<GameData>().distance;
		string range = "";
		if (distance < 500) {
			for (int i = 0; i < 20; i++) {
				if (distance >= i * 25 && distance < (i+1) *25)
					range = (i * 25).ToString() + " to " + ((i+1) * 25).ToString() + "m";
			}
		} else {
			range = "> 500m";
		}
		// The key holds only the chapter number; endless runs have no stage.
		distanceDict.Add ("Endless Ch " + ch.ToString(), range);
		distanceDict.TryGetValue ("Endless Ch " + ch.ToString (), out debugOutput);
		Debug.Log ("During " + "Endless Ch " + ch.ToString() + ", the player survived between " + debugOutput);
		FlurryAndroid.logEvent ("Endless Distance", distanceDict, false);
	}

	/// <summary>
	/// Keys the event by item number and level and sends GameData.progression as the value,
	/// recording the point in progression when the item was bought.
	/// </summary>
	void OnAnalyticsCheckItemPurchaseProgression(int itemNum, int itemLvl)
	{
		Dictionary<string,string> progressDict = new Dictionary<string,string>();
		progressDict.Add ("Item Num " + itemNum.ToString() + " Lvl " + itemLvl.ToString(), 
		                  GameObject.FindGameObjectWithTag("Game Data").GetComponent<GameData>().progression.ToString());
		progressDict.TryGetValue ("Item Num " + itemNum.ToString() + " Lvl " + itemLvl.ToString(), out debugOutput);
		Debug.Log ("The player purchased " + "Item Num " + itemNum.ToString() + " Lvl " + itemLvl.ToString() + 
		           " during progression number " + debugOutput);
		FlurryAndroid.logEvent ("Item Purchase Progression Time", progressDict, false);
	}

	void OnAnalyticsInAppPurchase(int num)
	{
		// Uses a fixed key, so every purchase is reported under "IAP Number" with the number as
		// its value.
		Dictionary<string, string> iapDict = new Dictionary<string, string>{ {"IAP Number", num.ToString()} };
		iapDict.TryGetValue ("IAP Number", out debugOutput);
		Debug.Log ("The player purchased IAP number " + debugOutput);
		FlurryAndroid.logEvent ("In App Purchase", iapDict, false);
	}
}
