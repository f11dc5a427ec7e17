/*
 * Runs the four-slot weapon loadout menu against the shared GameData component found by tag. Start
 * caches each slot's sprite collections, paints every slot from its stored level, then reselects
 * the weapon saved in GameData.weapon. A SelectWeapon message selects a slot only if its level is
 * above 0; otherwise OpenLoadoutWarning is broadcast with the slot number.
 */
using UnityEngine;

public class LoadoutController : MonoBehaviour {
	
	public GameObject gameData;
	
	public GameObject loadoutMenu;
	
	public GameObject[] weapons;
	public GameObject[] weaponSprites;
	public GameObject[] weaponLevel;
	public GameObject[] weaponHighlights;
	
	//notification box
	public GameObject notification;
	
	
	public tk2dSpriteCollectionData[] spriteCollectionWeapons;
	public tk2dSpriteCollectionData[] spriteCollectionFrames;
	
	// Use this for initialization
	void Awake () {
		gameData = GameObject.FindGameObjectWithTag ( "Game Data" );
	}
	
	void Start () {
		
		Messenger.AddListener <int> ( "SelectWeapon" , OnSelectWeapon );
		
		spriteCollectionWeapons = new tk2dSpriteCollectionData[4];
		spriteCollectionFrames = new tk2dSpriteCollectionData[4];
		// weaponSprites and weaponLevel need at least four entries each.
		for ( int i = 0 ; i < 4 ; i ++ )
		{
			spriteCollectionWeapons[i] = weaponSprites[i].GetComponent<tk2dSprite>().collection;
			spriteCollectionFrames[i] = weaponLevel[i].GetComponent<tk2dSprite>().collection;
		}
		
		//Sound
		AudioController.Play ( "Sound_UI_Weapon" );
		
		CheckLoadout ();
		SelectLastWeapon ();
	}
	
	void CheckLoadout ()
	{
		//sprites of all weapons
		for ( int i = 0 ; i < 4 ; i++ )
		{							
			// A positive level picks sprites by name, e.g. index 1 at level 2 gives weapon2_2 and
			// frame_upgrade_2; a level of 0 or below uses the _0 sprites.
			if ( gameData.GetComponent<GameData>().weaponLevels[i] > 0 )
			{
				weaponSprites[i].GetComponent<tk2dSprite>().spriteId = spriteCollectionWeapons[i].GetSpriteIdByName ( "weapon" + ( i + 1 ) + "_" + gameData.GetComponent<GameData>().weaponLevels[i] );
				weaponLevel[i].GetComponent<tk2dSprite>().spriteId = spriteCollectionFrames[i].GetSpriteIdByName ( "frame_upgrade_" + ( gameData.GetComponent<GameData>().weaponLevels[i] ) );
			}
			else
			{
				weaponSprites[i].GetComponent<tk2dSprite>().spriteId = spriteCollectionWeapons[i].GetSpriteIdByName ( "weapon" + ( i + 1 ) + "_" + "0" );
				weaponLevel[i].GetComponent<tk2dSprite>().spriteId = spriteCollectionFrames[i].GetSpriteIdByName ( "frame_upgrade_0" );
			}
		}
	}
	
	void SelectLastWeapon ()
	{
		// Reverses the code stored by OnSelectWeapon: up to 4 gives slot 1, 5 to 8 slot 2, 9 to 12
		// slot 3, above 12 slot 4.
		if ( gameData.GetComponent<GameData>().weapon > 12 )
		{
			OnSelectWeapon ( 4 );
		}
		else if ( gameData.GetComponent<GameData>().weapon > 8 )
		{
			OnSelectWeapon ( 3 );
		}
		else if ( gameData.GetComponent<GameData>().weapon > 4 )
		{
			OnSelectWeapon ( 2 );
		}
		else
		{
			OnSelectWeapon ( 1 );
		}
	}
	
	/// <summary>
	/// num is 1-based. An unlocked slot is stored as one code, e.g. slot 3 at level 2 gives
	/// (3-1)*4+2 = 10, which SelectLastWeapon maps back to slot 3.
	/// </summary>
	void OnSelectWeapon ( int num )
	{
		if ( gameData.GetComponent<GameData>().weaponLevels[num-1] > 0 )		//if unlocked (level data higher than 0)
		{
			//Sound
			AudioController.Play ( "Sound_UI_Weapon" );
			
			//change the selection
			gameData.GetComponent<GameData>().weapon = ( ( num - 1 ) * 4 ) + gameData.GetComponent<GameData>().weaponLevels[num-1];
				
			for ( int i = 0 ; i < weaponHighlights.Length ; i++ )
			{
				weaponHighlights[i].SetActiveRecursively ( false );
			}
			weaponHighlights[num-1].SetActiveRecursively ( true );
		}
		else						//NOT UNLOCKED, prompt to buy or show
		{
			Debug.Log ( "Warning" );
			Messenger.Broadcast <int> ( "OpenLoadoutWarning" , num );
		}
	}
}
