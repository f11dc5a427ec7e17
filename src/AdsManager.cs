/*
 * Sets up ChartBoost on start, caching the more-apps page and two interstitial locations, then on
 * the "StartApp" and "EndLevel" messages randomly shows the matching interstitial and caches it
 * again.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour {
	void Start() {
		gameObject.AddComponent<ChartBoostAndroidManager>();
		
		ChartBoostAndroid.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
		ChartBoostAndroid.cacheMoreApps();

		ChartBoostAndroid.cacheInterstitial("Start Game");
		ChartBoostAndroid.cacheInterstitial("End Stage");
	}
	
	void OnEnable() {
        Messenger.AddListener("StartApp", OnStartApp);
		Messenger.AddListener("EndLevel", OnLevelEnd);
    }

    void OnDisable() {
		if (Messenger.eventTable.ContainsKey("StartApp")) {
        	Messenger.RemoveListener("StartApp", OnStartApp);
		}
		
		if (Messenger.eventTable.ContainsKey("EndLevel")) {
			Messenger.RemoveListener("EndLevel", OnLevelEnd);
		}

    }
	
	void OnStartApp() {
		// Random.value above 0.75 shows the ad on roughly one start in four.
		if (Random.value > 0.75f) {
			ChartBoostAndroid.showInterstitial("Start Game");
			ChartBoostAndroid.cacheInterstitial("Start Game");
		}
	}
	
	void OnLevelEnd() {
		// Above 0.25, so roughly three level ends in four show an ad.
		if (Random.value > 0.25f) {
			ChartBoostAndroid.showInterstitial("End Stage");
			ChartBoostAndroid.cacheInterstitial("End Stage");
		}
	}
	
	void OnMoreGames() {
		ChartBoostAndroid.showMoreApps();
		ChartBoostAndroid.cacheMoreApps();
	}
	
}
