/*
 * Shows the spriteNew marker when any GameData.newItems entry is true and hides it otherwise. The
 * check runs only once, at Start.
 */
using UnityEngine;

public class ShopSprite : MonoBehaviour
{
	public GameObject gameData;
	public GameObject spriteNew;
	
	public bool newItemFound;
	
	void Awake() {
		gameData = GameObject.FindGameObjectWithTag("Game Data");
	}
	
	// Use this for initialization
	void Start () 
	{
		CheckNewItems();
	}
	
	// Checks new items
	private void CheckNewItems() {
		newItemFound = false;
		
		// Scans every entry and keeps going after the first match; the flag only records whether
		// any entry is set.
		for (int i = 0; i < gameData.GetComponent<GameData>().newItems.Length; i++) {
			if (gameData.GetComponent<GameData>().newItems[i] == true) {
				newItemFound = true;
			}
		}
		
		Debug.Log(spriteNew);
		if (newItemFound) {
			Debug.Log("FOUND");
			if (!spriteNew.active) {
				spriteNew.SetActiveRecursively(true);
			}
		}
		else {
			Debug.Log("NOT FOUND");
			if (spriteNew.active) {
				spriteNew.SetActiveRecursively(false);
			}
		}
	}
}
