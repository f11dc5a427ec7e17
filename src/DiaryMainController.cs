/*
 * Drives a three-tab diary screen with zombie entries, power-up entries and a records page. Tab
 * changes and entry picks arrive as Messenger messages. OnChangeDiaryTab toggles cameras, photos
 * and labels, then broadcasts SelectDiaryEntry for a default entry. OnSelectDiaryEntry answers by
 * swapping the photo sprite and filling the description from DiaryData. Start registers both
 * listeners, fills the record labels once from GameData and then opens the records tab.
 */
using UnityEngine;

public class DiaryMainController : MonoBehaviour {
	
	public GameObject gameData;
	public GameObject cameraZombie;
	public GameObject cameraPowerUp;
	public GameObject diaryFrame;
	/// <summary>
	/// The sprite collections are cached in Start from each sprite, so sprite ids can be looked up
	/// by name when tabs and entries change.
	/// </summary>
	public tk2dSpriteCollectionData spriteCollectionFrame;
	public GameObject diaryZombiePhoto;
	public tk2dSpriteCollectionData spriteCollectionZombie;
	public GameObject diaryPowerUpPhoto;
	public tk2dSpriteCollectionData spriteCollectionPowerUp;
	public GameObject labelDesc;
	public GameObject recordLabel;
	public GameObject recordValue;
	public GameObject labelZombiesKilled;
	public GameObject labelPowerUpCollected;
	public GameObject labelEndlessRecord1;
	public GameObject labelEndlessRecord2;
	public GameObject labelEndlessRecord3;
	public int diaryState;		// 0 = zombie, 1 = powerup, 2 = record
	
	private void Awake() {
		gameData = GameObject.FindGameObjectWithTag ("Game Data");
	}
	
	private void Start () {
		// The listeners must be registered before the broadcast at the end of Start, or this
		// object would miss its own opening tab change.
		Messenger.AddListener<int>("ChangeDiaryTab", OnChangeDiaryTab);
		Messenger.AddListener<int,int>("SelectDiaryEntry", OnSelectDiaryEntry);
		spriteCollectionFrame = diaryFrame.GetComponent<tk2dSprite>().collection;
		spriteCollectionZombie = diaryZombiePhoto.GetComponent<tk2dSprite>().collection;
		spriteCollectionPowerUp = diaryPowerUpPhoto.GetComponent<tk2dSprite>().collection;
		
		// diaryState is set to 1 rather than 2 so the broadcast below passes the state !=
		// diaryState check and the records layout is actually applied.
		diaryState = 1;
		ShowRecords();
		Messenger.Broadcast<int>("ChangeDiaryTab",2);
	}
	
	/// <summary>
	/// A request for the tab already shown is ignored. A state outside 0 to 2 is still stored in
	/// diaryState but changes no objects.
	/// </summary>
	private void OnChangeDiaryTab(int state) {
		if(state != diaryState) {
			diaryState = state;
			switch(state) {
			case 0:		// switch to zombies
				cameraZombie.SetActiveRecursively(true);
				cameraPowerUp.SetActiveRecursively(false);
				diaryFrame.GetComponent<tk2dSprite>().spriteId = spriteCollectionFrame.GetSpriteIdByName("diary_frame");
				diaryZombiePhoto.SetActiveRecursively(true);
				diaryPowerUpPhoto.SetActiveRecursively(false);
				labelDesc.SetActiveRecursively(true);
				recordLabel.SetActiveRecursively(false);
				recordValue.SetActiveRecursively(false);
				// The default zombie entry 1 loads sprite zombie_diary_1 and index 1 of the
				// DiaryData zombie arrays.
				Messenger.Broadcast<int,int>("SelectDiaryEntry",0,1);		// set to default entry
				Messenger.Broadcast("UpdateSelectionNames");
				break;
			case 1:		// switch to powerup
				// The power-up tab opens only at progression 3 or more, the same point at which
				// DiaryPowerUpController shows its first five entries.
				if(gameData.GetComponent<GameData>().progression >= 3) {
					cameraZombie.SetActiveRecursively(false);
					cameraPowerUp.SetActiveRecursively(true);
					diaryFrame.GetComponent<tk2dSprite>().spriteId = spriteCollectionFrame.GetSpriteIdByName("diary_frame");
					diaryZombiePhoto.SetActiveRecursively(false);
					diaryPowerUpPhoto.SetActiveRecursively(true);
					labelDesc.SetActiveRecursively(true);
					recordLabel.SetActiveRecursively(false);
					recordValue.SetActiveRecursively(false);
					Messenger.Broadcast<int,int>("SelectDiaryEntry",1,1);		// set to default entry (ammo 1)
					Messenger.Broadcast("UpdateSelectionNames");
				}
				break;
			case 2:		// switch to record
				cameraZombie.SetActiveRecursively(false);
				cameraPowerUp.SetActiveRecursively(false);
				// The records tab swaps to the blank frame and shows the record labels in place of
				// the description.
				diaryFrame.GetComponent<tk2dSprite>().spriteId = spriteCollectionFrame.GetSpriteIdByName("diary_frame_blank");
				diaryZombiePhoto.SetActiveRecursively(false);
				diaryPowerUpPhoto.SetActiveRecursively(false);
				labelDesc.SetActiveRecursively(false);
				recordLabel.SetActiveRecursively(true);
				recordValue.SetActiveRecursively(true);
				break;
			}
		}
	}
	
	/// <summary>
	/// type 0 selects a zombie and type 1 a power-up; any other type is ignored. num indexes the
	/// DiaryData name and description arrays directly, so those arrays need an element at every num
	/// sent.
	/// </summary>
	private void OnSelectDiaryEntry(int type, int num) {
		if(type == 0) {	// Zombies
			// Zombie sprite names follow the entry number, so num 3 gives zombie_diary_3.
			diaryZombiePhoto.GetComponent<tk2dSprite>().spriteId = spriteCollectionZombie.GetSpriteIdByName("zombie_diary_"+num);
			labelDesc.GetComponent<tk2dTextMesh>().text = gameData.GetComponent<DiaryData>().zombieNames[num] + "\n" + gameData.GetComponent<DiaryData>().zombieDescs[num];
			// Commit pushes the new text into the mesh; until then the label keeps showing the old
			// text.
			labelDesc.GetComponent<tk2dTextMesh>().Commit();
		} else if(type == 1) { // PowerUps
			// Power-up numbers map to sprites in bands: 1 is upgrade1_1, 2 is item_damage, 3 to 5
			// are upgrade5_1 to upgrade5_3, 6 to 8 are upgrade6_1 to upgrade6_3, and 9 to 11 are
			// upgrade7_1 to upgrade7_3. For example, num 7 gives upgrade6_2. Numbers of 12 or more
			// keep the previous photo but still set the text.
			if(num == 1) {
				diaryPowerUpPhoto.GetComponent<tk2dSprite>().spriteId = spriteCollectionPowerUp.GetSpriteIdByName("upgrade1_1");
			} else if(num == 2) {
				diaryPowerUpPhoto.GetComponent<tk2dSprite>().spriteId = spriteCollectionPowerUp.GetSpriteIdByName("item_damage");
			} else if(num < 6) {
				diaryPowerUpPhoto.GetComponent<tk2dSprite>().spriteId = spriteCollectionPowerUp.GetSpriteIdByName("upgrade5_"+(num-2));
			} else if(num < 9) {
				diaryPowerUpPhoto.GetComponent<tk2dSprite>().spriteId = spriteCollectionPowerUp.GetSpriteIdByName("upgrade6_"+(num-5));
			} else if(num < 12) {
				diaryPowerUpPhoto.GetComponent<tk2dSprite>().spriteId = spriteCollectionPowerUp.GetSpriteIdByName("upgrade7_"+(num-8));
			}
			labelDesc.GetComponent<tk2dTextMesh>().text = gameData.GetComponent<DiaryData>().powerUpNames[num] + "\n" + gameData.GetComponent<DiaryData>().powerUpDescs[num];
			labelDesc.GetComponent<tk2dTextMesh>().Commit();
		}
	}
	
	/// <summary>
	/// This runs only from Start, so the labels show the values as of scene start. Endless records
	/// get one decimal place and an "m" suffix, so 12.34 shows as "12.3m".
	/// </summary>
	private void ShowRecords() {
		labelZombiesKilled.GetComponent<tk2dTextMesh>().text = gameData.GetComponent<GameData>().zombiesKilled.ToString();
		labelZombiesKilled.GetComponent<tk2dTextMesh>().Commit();
		labelPowerUpCollected.GetComponent<tk2dTextMesh>().text = gameData.GetComponent<GameData>().powerUpCollected.ToString();
		labelPowerUpCollected.GetComponent<tk2dTextMesh>().Commit();
		labelEndlessRecord1.GetComponent<tk2dTextMesh>().text = gameData.GetComponent<GameData>().endlessRecord1.ToString("f1")+"m";
		labelEndlessRecord1.GetComponent<tk2dTextMesh>().Commit();
		labelEndlessRecord2.GetComponent<tk2dTextMesh>().text = gameData.GetComponent<GameData>().endlessRecord2.ToString("f1")+"m";
		labelEndlessRecord2.GetComponent<tk2dTextMesh>().Commit();
		labelEndlessRecord3.GetComponent<tk2dTextMesh>().text = gameData.GetComponent<GameData>().endlessRecord3.ToString("f1")+"m";
		labelEndlessRecord3.GetComponent<tk2dTextMesh>().Commit();
	}
	
}
