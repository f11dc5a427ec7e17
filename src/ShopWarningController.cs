/*
 * Shows a warning window when an OpenWarning event arrives and hides it on CloseWarning. For an
 * owned item it says so; for an unavailable one it works out from the unlock threshold which
 * chapter and level unlock the item.
 */
using UnityEngine;

public class ShopWarningController : MonoBehaviour {
	public GameObject gameData;
	
	public GameObject warningLabel;
	public GameObject warningPhoto1, warningPhoto2;
	
	public int chapterUnlocked;
	public int levelUnlocked;
	
	void Awake() {
		gameData = GameObject.FindGameObjectWithTag("Game Data");
	}
	
	// Initialization
    void Start() {
		// Listeners are registered before the object hides itself, so the later OpenWarning event
		// can reactivate it.
		Messenger.AddListener<bool, int, int>("OpenWarning", OnOpenWarning);	
		Messenger.AddListener("CloseWarning", OnCloseWarning);						
		
		gameObject.SetActiveRecursively(false);
    }
	
	private void OnOpenWarning(bool owned, int num, int lvl) {
		if (!owned) {
			// The threshold p is split into 15-level chapters, giving chapter p/15 + 1. For
			// example, p = 17 gives chapter 2.
			chapterUnlocked = (gameData.GetComponent<UnlockData>().progressionUnlocks[num-1, lvl] / 15) + 1;
			
			// For thresholds below 45 this gives p mod 15; 17 becomes 2 and then level 3 after the
			// +1 below.
			if (gameData.GetComponent<UnlockData>().progressionUnlocks[num-1, lvl] < 15) {
				levelUnlocked = gameData.GetComponent<UnlockData>().progressionUnlocks[num-1, lvl];
			}
			else if (gameData.GetComponent<UnlockData>().progressionUnlocks[num-1, lvl] < 30) {
				levelUnlocked = gameData.GetComponent<UnlockData>().progressionUnlocks[num-1, lvl] - 15;
			}
			else if (gameData.GetComponent<UnlockData>().progressionUnlocks[num-1, lvl] < 45) {
				levelUnlocked = gameData.GetComponent<UnlockData>().progressionUnlocks[num-1, lvl] - 30;
			}
			
			levelUnlocked += 1;
		}
		
		gameObject.SetActiveRecursively(true);
		
		if (owned) {
			// The owned case shows the first photo, and the locked case shows the second one.
			warningLabel.GetComponent<tk2dTextMesh>().text = "You have already\nowned this item.";
			warningLabel.GetComponent<tk2dTextMesh>().Commit();
			warningPhoto1.SetActiveRecursively(true);
			warningPhoto2.SetActiveRecursively(false);
		}
		else {
			warningLabel.GetComponent<tk2dTextMesh>().text = 
			"This item is not\navailable yet.\nPlease unlock\nchapter " + 
			chapterUnlocked.ToString() + 
			", level " + 
			levelUnlocked.ToString() + 
			"\nand purchase the item's\nprevious levels\nto unlock this item.";
			warningLabel.GetComponent<tk2dTextMesh>().Commit();
			warningPhoto1.SetActiveRecursively(false);
			warningPhoto2.SetActiveRecursively(true);
		}
	}
	
	private void OnCloseWarning() {
		gameObject.SetActiveRecursively(false);
	}
}
