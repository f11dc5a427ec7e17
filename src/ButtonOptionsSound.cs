/*
 * Toggles GameData.soundIsOn on click and sets the Sound audio category volume to 0 or 100 to
 * match. It swaps the button sprite between its on and off images. Start only redraws the sprite
 * from the stored flag; it does not set the volume.
 */
using UnityEngine;

public class ButtonOptionsSound : MonoBehaviour 
{
	public GameObject gameData;
	public GameObject sprite;
	public tk2dSpriteCollectionData spriteCollection;
	
	void Awake ()
	{
		gameData = GameObject.FindGameObjectWithTag("Game Data");
	}
	
	void Start ()
	{
		spriteCollection = sprite.GetComponent<tk2dSprite>().collection;
		CheckSprite();
	}
	
	void OnClick ()
	{
		// Any state other than on counts as off, so a click always flips the flag.
		if (gameData.GetComponent<GameData>().soundIsOn == true)
		{
			gameData.GetComponent<GameData>().soundIsOn = false;
			AudioController.SetCategoryVolume("Sound",0f);
		}
		else
		{
			gameData.GetComponent<GameData>().soundIsOn = true;
			AudioController.SetCategoryVolume("Sound",100f);
		}
		CheckSprite();
	}
	
	void CheckSprite ()
	{
		if (gameData.GetComponent<GameData>().soundIsOn == true)
		{
			sprite.GetComponent<tk2dSprite>().spriteId = spriteCollection.GetSpriteIdByName("button_sound");
		}
		else
		{
			sprite.GetComponent<tk2dSprite>().spriteId = spriteCollection.GetSpriteIdByName("button_sound_off");
		}

	}
}
