/*
 * Runs the endless select screen. It points each endless button at this object and unlocks button
 * i once progression reaches (i+1)*15. Unlocked buttons get a hidden padlock and full color, and
 * locked ones a visible padlock and half grey.
 */
using UnityEngine;

public class EndlessController : MonoBehaviour {
	public GameObject	gameData;
	
	public GameObject[]	buttonSelection;
	public GameObject[] buttonSprite;
	public GameObject[] buttonPadlock;
	
	void Awake() {
		gameData = GameObject.FindGameObjectWithTag("Game Data");
		// Roots are set in Awake so each ButtonEndlessSelect has root before its own Start reads
		// the record through it.
		AssignRoots();
	}
	
	// Use this for initialization
	void Start () {
		CheckButtons();
	}
	
	void AssignRoots() {
		for(int i=0;i<buttonSelection.Length;i++) {
			buttonSelection[i].GetComponent<ButtonEndlessSelect>().root = this.gameObject;
		}
	}
	
	void CheckButtons() {
		for(int i=0;i<buttonSelection.Length;i++) {
			// The thresholds are 15, 30 and 45 for buttons 0 to 2. buttonPadlock and buttonSprite
			// are indexed in parallel with buttonSelection.
			if(gameData.GetComponent<GameData>().progression >= (i+1)*15) {
				buttonSelection[i].GetComponent<ButtonEndlessSelect>().isUnlocked = true;
				buttonPadlock[i].SetActiveRecursively(false);
				buttonSprite[i].GetComponent<tk2dSprite>().color = new Color(1.0f,1.0f,1.0f,1.0f);
			} else {
				buttonSelection[i].GetComponent<ButtonEndlessSelect>().isUnlocked = false;
				buttonPadlock[i].SetActiveRecursively(true);
				buttonSprite[i].GetComponent<tk2dSprite>().color = new Color(0.5f,0.5f,0.5f,1.0f);
			}
		}
	}
}
