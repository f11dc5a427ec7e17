/*
 * Toggles the shared GameData cameraType between 0 and 1 on each click and keeps the button sprite
 * and label in step with it. Awake finds the GameData object by tag and Start reads the sprite
 * collection. CheckSprite runs at Start and after every toggle, so the display follows the stored
 * value.
 */
using UnityEngine;

public class ButtonOptionsCamera : MonoBehaviour
{
	public GameObject gameData;
	public GameObject buttonSprite;
	public tk2dSpriteCollectionData spriteCollection;
	public GameObject label;
	
	void Awake ()
	{
		gameData = GameObject.FindGameObjectWithTag("Game Data");
	}
	
	void Start ()
	{
		spriteCollection = buttonSprite.GetComponent<tk2dSprite>().collection;
		CheckSprite();
	}
	
	void OnClick ()
	{
		// Any value other than 0 or 1 is left unchanged, and CheckSprite then leaves the display
		// as it was.
		if (gameData.GetComponent<GameData>().cameraType == 0)
		{
			gameData.GetComponent<GameData>().cameraType = 1;
		}
		else if (gameData.GetComponent<GameData>().cameraType == 1)
		{
			gameData.GetComponent<GameData>().cameraType = 0;
		}
		CheckSprite();
	}
	
	void CheckSprite ()
	{
		if (gameData.GetComponent<GameData>().cameraType == 0)
		{
			buttonSprite.GetComponent<tk2dSprite>().spriteId = spriteCollection.GetSpriteIdByName("button_static");
			label.GetComponent<tk2dTextMesh>().text = "Static";
			label.GetComponent<tk2dTextMesh>().Commit();
		}
		else if (gameData.GetComponent<GameData>().cameraType == 1)
		{
			buttonSprite.GetComponent<tk2dSprite>().spriteId = spriteCollection.GetSpriteIdByName("button_dynamic");
			label.GetComponent<tk2dTextMesh>().text = "Dynamic";
			label.GetComponent<tk2dTextMesh>().Commit();
		}
	}
}
