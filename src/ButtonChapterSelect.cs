/*
 * A chapter button that tells a tap from a horizontal swipe. On press it records the pointer
 * position. On release, if the pointer stayed within threshold pixels on both axes, it selects its
 * chapter on the root's ChapterSelectController and slides the button base up to the level list.
 * Otherwise it asks the controller to scroll the chapters by one. It also listens for
 * "CheckUnlockedChapters" and shows a padlock and a dimmed sprite until progress reaches the
 * chapter's requirement.
 */
using UnityEngine;

public class ButtonChapterSelect : MonoBehaviour {
	public GameObject root;
	public GameObject buttonBase;
	public GameObject sprite;
	public GameObject padlock;
	public int			chapter;
	public float		mouseX;
	public float		mouseY;
	public float		threshold;
	
	/// <summary>
	/// Subscribing in Awake lets this button receive the broadcast that ChapterSelectController
	/// sends from its Start, because Awake runs before any Start in the scene.
	/// </summary>
	void Awake() {
		Messenger.AddListener<int>("CheckUnlockedChapters",OnCheckUnlockedChapters);
	}
	
	// Use this for initialization
	void Start () {
		// This overwrites any inspector value, so the tap tolerance is always 10 pixels.
		threshold = 10;
	}
	
	void OnPress(bool isDown) {
		if(isDown) {
			//on down, set mouseX + Y to ones here
			mouseX = Input.mousePosition.x;
			mouseY = Input.mousePosition.y;
		} else {
			//check if within threshold
			if(mouseX <= Input.mousePosition.x + threshold) {
				if(mouseX >= Input.mousePosition.x - threshold) {
					if(mouseY <= Input.mousePosition.y + threshold) {
						if(mouseY >= Input.mousePosition.y - threshold) {
							// chapterSelected must be set before MoveBase, because MoveBase
							// broadcasts CheckUnlockedLevels with chapterSelected.
							root.GetComponent<ChapterSelectController>().chapterSelected = chapter;
							root.GetComponent<ChapterSelectController>().MoveBase(buttonBase.transform.localPosition.x,800,0.5f);
							root.GetComponent<ChapterSelectController>().onLevelSelect = true;
							root.GetComponent<ChapterSelectController>().DisplayChapterStar(chapter);
							return;
						}
					}
				}
			}
			
			//else, movechapter left/right
			if(Input.mousePosition.x > mouseX) {
				//right
				Debug.Log("Move Left");
				root.GetComponent<ChapterSelectController>().MoveChapterButton(-1);
			} else {
				//left
				Debug.Log("Move Right");
				root.GetComponent<ChapterSelectController>().MoveChapterButton(1);
			}
		}
	}
	
	/// <summary>
	/// Unlock thresholds are progress 0, 15 and 30 for chapters 1 to 3, and other chapter numbers
	/// are left untouched. For example, progress 20 unlocks chapters 1 and 2 and leaves chapter 3
	/// locked at 0.25 grey.
	/// </summary>
	void OnCheckUnlockedChapters(int progress) {
		//check button to unlock chapter
		if(chapter == 1) {
			if(progress >= 0) {
				padlock.SetActiveRecursively(false);
				sprite.GetComponent<tk2dSprite>().color = new Color(1.0f,1.0f,1.0f,1.0f);
			} else {
				padlock.SetActiveRecursively(true);
				sprite.GetComponent<tk2dSprite>().color = new Color(0.25f,0.25f,0.25f,1.0f);
			}
		} else if(chapter == 2) {
			if(progress >= 15) {
				padlock.SetActiveRecursively(false);
				sprite.GetComponent<tk2dSprite>().color = new Color(1.0f,1.0f,1.0f,1.0f);
			} else {
				padlock.SetActiveRecursively(true);
				sprite.GetComponent<tk2dSprite>().color = new Color(0.25f,0.25f,0.25f,1.0f);
			}
		} else if(chapter == 3) {
			if(progress >= 30) {
				padlock.SetActiveRecursively(false);
				sprite.GetComponent<tk2dSprite>().color = new Color(1.0f,1.0f,1.0f,1.0f);
			} else {
				padlock.SetActiveRecursively(true);
				sprite.GetComponent<tk2dSprite>().color = new Color(0.25f,0.25f,0.25f,1.0f);
			}
		}
	}
}
