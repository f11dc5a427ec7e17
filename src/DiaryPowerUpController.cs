/*
 * Collects the power-up diary buttons and shows only those unlocked by the player's progression.
 * Awake counts this object's direct children, finds scene objects named powerUpOption1 to
 * powerUpOptionN by global name and points each one's ButtonDiarySelection at this controller.
 * Start reads progression from GameData, and CheckEntries hides every entry before re-enabling the
 * unlocked groups.
 */
using UnityEngine;

public class DiaryPowerUpController : MonoBehaviour {

	public GameObject gameData;
	public GameObject[] powerUpSelections;
	public int progression;
	public int totalItem;
	
	private void Awake() {
		gameData = GameObject.FindGameObjectWithTag ("Game Data");
		
		totalItem = 0;
		
		// Only the count of children is taken here. The buttons themselves are found by name, so
		// there must be a powerUpOptionN object for each child.
		foreach (Transform child in transform) {		
			totalItem++;
		}
		
		powerUpSelections = new GameObject[totalItem];
		for(int i = 0; i < totalItem; i++) {
			powerUpSelections[i] = GameObject.Find("powerUpOption"+(i+1));
			powerUpSelections[i].GetComponent<ButtonDiarySelection>().controller = gameObject;
		}
	}
	
	private void Start () {
		progression = gameData.GetComponent<GameData>().progression;
		CheckEntries();
	}
	
	private void CheckEntries() {
		for(int j = 0; j < totalItem; j++) {
			powerUpSelections[j].SetActiveRecursively(false);
		}
		
		// Unlocks come in bands: progression 3 shows entries 1 to 5, 10 adds 6 to 8, and 20 adds 9
		// to 11. For example, progression 12 shows 8 entries. The fixed indexes need at least 11
		// selections.
		if(progression >= 3) {
			powerUpSelections[0].SetActiveRecursively(true);
			powerUpSelections[1].SetActiveRecursively(true);
			powerUpSelections[2].SetActiveRecursively(true);
			powerUpSelections[3].SetActiveRecursively(true);
			powerUpSelections[4].SetActiveRecursively(true);
		}
		
		if(progression >= 10) {
			powerUpSelections[5].SetActiveRecursively(true);
			powerUpSelections[6].SetActiveRecursively(true);
			powerUpSelections[7].SetActiveRecursively(true);
		}
		
		if(progression >= 20) {
			powerUpSelections[8].SetActiveRecursively(true);
			powerUpSelections[9].SetActiveRecursively(true);
			powerUpSelections[10].SetActiveRecursively(true);
		}
	}
}
