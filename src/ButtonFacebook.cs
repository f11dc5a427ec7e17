/*
 * On click, reads the player's stats from the object tagged "Game Data" and posts one of seven
 * random status messages through the SocialController singleton.
 */
using UnityEngine;

public class ButtonFacebook : MonoBehaviour {

	void OnClick () {
		GameData gameData = GameObject.FindGameObjectWithTag("Game Data").GetComponent<GameData>();

		if(Application.isEditor)
		{
			// In the editor this broadcast is sent as well; the post below still runs afterwards.
			Messenger.Broadcast("ShowSocialNotification", 0, true);
		}

		// The integer Random.Range excludes its upper bound, so this yields 0 to 6, one value per
		// case.
		int randomStatus = Random.Range(0, 7);
		switch (randomStatus)
		{
		        // Cases 0 and 3 include playerGainedScore, and cases 1 and 6 include
		        // zombiesKilled.
		        case 0: 
		            SingletonMonoBehaviour<SocialController>.Instance.PostToFacebook(
		            																"Hmmm.. I've got " + gameData.playerGainedScore + 
		            																" Gold from Cute Kill. What should I buy now?"
		            															);
		            break;
		        case 1: 
		            SingletonMonoBehaviour<SocialController>.Instance.PostToFacebook(
		            																"Yeah, I've killed " + gameData.zombiesKilled + 
		            																" zombies so far! How many did you kill?"
		            															);
		            break;
		        // Cases 2, 4 and 5 are fixed text and use no stats.
		        case 2: 
		            SingletonMonoBehaviour<SocialController>.Instance.PostToFacebook(
		            																"Guys! I think this is the cutest baby ever. Period."
		            															);
		            break;
		        case 3: 
		            SingletonMonoBehaviour<SocialController>.Instance.PostToFacebook(
		            																"How I wish this is real money.. I've got " + gameData.playerGainedScore
		            																+ " Gold now!"
		            															);
		            break;
		        case 4:
		            SingletonMonoBehaviour<SocialController>.Instance.PostToFacebook(
		            																"If you read this, I need your help killing these half-dead monsters!"
		            															);
		            break;
		        case 5:
		            SingletonMonoBehaviour<SocialController>.Instance.PostToFacebook(
		            																"Seriously guys! This baby is good.."
		            															);
		            break;
		        case 6:
		            SingletonMonoBehaviour<SocialController>.Instance.PostToFacebook(
		            																"I wish I was like him when I was a kid.. He killed " + gameData.zombiesKilled + " zombies already!"
		            															);
		            break;
		}
	}
}
