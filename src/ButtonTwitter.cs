/*
 * Builds a random social post and hands it to the SocialController singleton's PostToTwitter. The
 * post is one of seven messages, some showing the player's gold or zombie count, followed by one
 * of four tag strings and the store link.
 */
using UnityEngine;

public class ButtonTwitter : MonoBehaviour {

	void OnClick() {
		GameData gameData = GameObject.FindGameObjectWithTag("Game Data").GetComponent<GameData>();
		
		//show the twitter notification on the shop screen
		if(Application.isEditor) {
			// In the editor only, this also broadcasts "ShowSocialNotification" with 1 and true.
			Messenger.Broadcast<int,bool>("ShowSocialNotification",1,true);
		}
		
		int num;
		int hasAndroid;
		string url = string.Empty;
		string androidText = string.Empty;
		
		// The integer Random.Range excludes its maximum, so num is 0 to 6 and hasAndroid is 0 to
		// 3, and each value has a case below.
		num = Random.Range(0,7);
		hasAndroid = Random.Range(0,4);
		
		//store url
		url = "http://store.example/app";
		
		switch(hasAndroid) {
		case 0:
			androidText = "#android";
			break;
		case 1:
			androidText = "@Android";
			break;
		case 2:
			androidText = "@GooglePlay";
			break;
		case 3:
			androidText = "#nowplaying";
			break;
		}
		
		// Messages 0 and 3 insert playerGainedScore, messages 1 and 6 insert zombiesKilled, and
		// the rest are fixed text.
		switch(num) {
		case 0:
			//gold
			SingletonMonoBehaviour<SocialController>.Instance.PostToTwitter("Hmmm.. I've got " + gameData.playerGainedScore + " Gold from Cute Kill. What should I buy now? @examplestudio #cutekill " + androidText + " " + url);
			break;
			
		case 1:
			//zombies killed
			SingletonMonoBehaviour<SocialController>.Instance.PostToTwitter("Yeah, I've killed " + gameData.zombiesKilled + " zombies so far! How many did you kill? @examplestudio #cutekill " + androidText + " " + url);
			break;
			
		case 2:
			//cute
			SingletonMonoBehaviour<SocialController>.Instance.PostToTwitter("Guys! I think this is the cutest baby ever. Period. @examplestudio #cutekill " + androidText + " " + url);
			break;
			
		case 3:
			//gold
			SingletonMonoBehaviour<SocialController>.Instance.PostToTwitter("How I wish this is real money.. I've got " + gameData.playerGainedScore + " Gold now! @examplestudio #cutekill " + androidText + " " + url);
			break;

		case 4:
			//cry for help
			SingletonMonoBehaviour<SocialController>.Instance.PostToTwitter("If you read this, I need your help killing these half-dead monsters! @examplestudio #cutekill " + androidText + " " + url);
			break;
		
		case 5:
			//cute
			SingletonMonoBehaviour<SocialController>.Instance.PostToTwitter("Seriously guys! This baby is good.. @examplestudio #cutekill " + androidText + " " + url);
			break;
			
		case 6:
			//zombies killed
			SingletonMonoBehaviour<SocialController>.Instance.PostToTwitter("I wish I was like him when I was a kid.. He killed " + gameData.zombiesKilled + " zombies already! @examplestudio #cutekill " + androidText + " " + url);
			break;	
		}
	}
}
