/*
 * Shows a popup for a locked weapon when OpenLoadoutWarning arrives and hides it on
 * CloseLoadoutWarning. Start registers both listeners before deactivating the object, since
 * OnOpenLoadoutWarning is what reactivates it. The text depends on where the weapon unlocks in
 * UnlockData.progressionUnlocks compared with the player's GameData.progression.
 */
using UnityEngine;

public class LoadoutWarningController : MonoBehaviour {
	
	public GameObject gameData;
	
	public GameObject weaponIcon;
	public tk2dSpriteCollectionData spriteCollection;
	
	public GameObject warningLabel;
	
	
	public int chapterUnlocked;
	public int levelUnlocked;
	
	// Use this for initialization
	void Awake () 
	{
		gameData = GameObject.FindGameObjectWithTag ( "Game Data" );
	}
	
	void Start () 
	{
		Debug.Log ( "Warning Start" );
		Messenger.AddListener <int> ( "OpenLoadoutWarning" , OnOpenLoadoutWarning );
		Messenger.AddListener ( "CloseLoadoutWarning" , OnCloseLoadoutWarning );
		
		spriteCollection = weaponIcon.GetComponent<tk2dSprite>().collection;
		gameObject.SetActiveRecursively ( false );
	}
	
	void OnOpenLoadoutWarning ( int num )
	{
		gameObject.SetActiveRecursively ( true );
		
		//icon
		weaponIcon.GetComponent<tk2dSprite>().spriteId = spriteCollection.GetSpriteIdByName ( "weapon" + num + "_0" );
		
		// Column 1 of row num-1 is an unlock point counted in 15s per chapter: a value of 17 gives
		// chapter 17/15+1 = 2 and level 17-15+1 = 3.
		chapterUnlocked = gameData.GetComponent<UnlockData>().progressionUnlocks[num-1,1] / 15 + 1;
		if ( gameData.GetComponent<UnlockData>().progressionUnlocks[num-1,1] < 15 )
			levelUnlocked = gameData.GetComponent<UnlockData>().progressionUnlocks[num-1,1];
		else if ( gameData.GetComponent<UnlockData>().progressionUnlocks[num-1,1] < 30 )
			levelUnlocked = gameData.GetComponent<UnlockData>().progressionUnlocks[num-1,1] - 15;
		else if ( gameData.GetComponent<UnlockData>().progressionUnlocks[num-1,1] < 45 )
			levelUnlocked = gameData.GetComponent<UnlockData>().progressionUnlocks[num-1,1] - 30;
		
		levelUnlocked ++;
		
		// Once the player's progression has reached that point, the weapon is offered for
		// purchase; otherwise the chapter and level are shown.
		if ( gameData.GetComponent<GameData>().progression >= gameData.GetComponent<UnlockData>().progressionUnlocks[num-1,1] )
			warningLabel.GetComponent<tk2dTextMesh>().text = "You can buy this\nweapon in the Shop\nNOW!";
		else
			warningLabel.GetComponent<tk2dTextMesh>().text = "This weapon is\nunlocked in\nchapter " + chapterUnlocked.ToString () + " level " + levelUnlocked.ToString () + ",\nor buy the special\nlevel in the Shop\nNOW!";
		
		warningLabel.GetComponent<tk2dTextMesh>().Commit ();
	}
	
	void OnCloseLoadoutWarning ()
	{
		gameObject.SetActiveRecursively ( false );
	}
}
