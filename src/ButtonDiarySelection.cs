/*
 * A diary list entry. It fills its label from the zombie or power-up name list and keeps its
 * highlight on only while its type and number match the last "SelectDiaryEntry" broadcast.
 */
using UnityEngine;

public class ButtonDiarySelection : MonoBehaviour {
	public GameObject	controller;
	public GameObject	label;
	public	GameObject	highlight;
	
	public int			entryType;		//0 = zombies, 1 = power ups
	public int			entryNumber;	//the entry number used to fetch info
	
	void Awake() {
		Messenger.AddListener<int,int>("SelectDiaryEntry",OnSelectDiaryEntry);
		Messenger.AddListener("UpdateSelectionNames",OnUpdateSelectionNames);
	}
	
	/// <summary>
	/// entryNumber indexes straight into the name array of the controller that matches entryType.
	/// An entryType other than 0 or 1 leaves the label unchanged.
	/// </summary>
	void OnUpdateSelectionNames() {
		if(entryType == 0) {
			//enemies entries
			label.GetComponent<tk2dTextMesh>().text = controller.GetComponent<DiaryZombieController>().gameData.GetComponent<DiaryData>().zombieNames[entryNumber];
			label.GetComponent<tk2dTextMesh>().Commit();
		} else if(entryType == 1) {
			//powerup entries
			label.GetComponent<tk2dTextMesh>().text = controller.GetComponent<DiaryPowerUpController>().gameData.GetComponent<DiaryData>().powerUpNames[entryNumber];
			label.GetComponent<tk2dTextMesh>().Commit();
		}
	}
	
	/// <summary>
	/// Every entry, this one included, receives this broadcast, so a click turns off the highlight
	/// on all other entries.
	/// </summary>
	void OnClick() {
		//broadcast for highlight dependant on
		Messenger.Broadcast<int,int>("SelectDiaryEntry",entryType,entryNumber);
	}
	
	void OnSelectDiaryEntry(int type, int num) {
		if(type == entryType && num == entryNumber) {
			highlight.SetActiveRecursively(true);
		} else {
			highlight.SetActiveRecursively(false);
		}
	}
}
