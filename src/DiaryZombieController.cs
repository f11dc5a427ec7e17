/*
 * Collects the zombie diary buttons and shows only those unlocked by progression. Awake counts the
 * direct children, looks up zombieOption1 to zombieOptionN by name and sets this object as each
 * button's controller. Start then reads progression from GameData and runs CheckEntries.
 */
using UnityEngine;

public class DiaryZombieController : MonoBehaviour {

	public GameObject gameData;
	public GameObject[] zombieSelections;
	public int progression;
	public int totalItem;
	
	private void Awake() {
		gameData = GameObject.FindGameObjectWithTag ("Game Data");
		
		totalItem = 0;
		
		// Only the number of children is counted here, so each child needs a matching
		// zombieOptionN object elsewhere in the scene.
		foreach (Transform child in transform) {		
			totalItem++;
		}
		
		zombieSelections = new GameObject[totalItem];
		for(int i = 0; i < totalItem; i++) {
			zombieSelections[i] = GameObject.Find("zombieOption"+(i+1));
			zombieSelections[i].GetComponent<ButtonDiarySelection>().controller = gameObject;
		}
	}
	
	private void Start () {
		progression = gameData.GetComponent<GameData>().progression;
		CheckEntries();
	}
	
	private void CheckEntries() {
		// Every entry is hidden first so that only the thresholds below decide what shows.
		for(int j = 0; j < totalItem; j++) {
			zombieSelections[j].SetActiveRecursively(false);
		}
		
		// Entry thresholds are 0, 2, 3, 5, 15, 17, 20, 24, then 30 for two entries, then 31, 33
		// and 37. For example, progression 18 shows 6 entries, and a negative progression shows
		// none. The fixed indexes need at least 13 selections.
		if(progression >= 0) {
			zombieSelections[0].SetActiveRecursively(true);
		}
		if(progression >= 2) {
			zombieSelections[1].SetActiveRecursively(true);
		}
		if(progression >= 3) {
			zombieSelections[2].SetActiveRecursively(true);
		}
		if(progression >= 5) {
			zombieSelections[3].SetActiveRecursively(true);
		}
		if(progression >= 15) {
			zombieSelections[4].SetActiveRecursively(true);
		}
		if(progression >= 17) {
			zombieSelections[5].SetActiveRecursively(true);
		}
		if(progression >= 20) {
			zombieSelections[6].SetActiveRecursively(true);
		}
		if(progression >= 24) {
			zombieSelections[7].SetActiveRecursively(true);
		}
		if(progression >= 30) {
			zombieSelections[8].SetActiveRecursively(true);
			zombieSelections[9].SetActiveRecursively(true);
		}
		if(progression >= 31) {
			zombieSelections[10].SetActiveRecursively(true);
		}
		if(progression >= 33) {
			zombieSelections[11].SetActiveRecursively(true);
		}
		if(progression >= 37) {
			zombieSelections[12].SetActiveRecursively(true);
		}
	}
}
