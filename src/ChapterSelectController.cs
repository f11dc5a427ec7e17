/*
 * Runs the chapter select screen. It slides a strip of chapter buttons sideways between three
 * positions and slides a base up or down between the chapter list and the level list. It also
 * shows star totals read from the game data's starSystem. Chapter buttons call MoveChapterButton
 * and MoveBase. MoveBase checks the unlock rule and then broadcasts "CheckUnlockedLevels" so the
 * stage buttons refresh before the tween starts.
 */
using UnityEngine;

public class ChapterSelectController : MonoBehaviour {
	public GameObject	gameData;
	
	public GameObject	chapterButtonsBase;
	public GameObject	chapterButtonsChapter;
	
	public GameObject[]	starsAmts;
	public GameObject	starsAmtLevel;
	
	public int			chapterHighlighted;
	public int			chapterSelected;
	public bool			onLevelSelect;
	
	public float		threshold;
	public float[] 		buttonPos;
	
	void Awake() {
		
	}
	
	/// <summary>
	/// chapterHighlighted and chapterSelected both start at the chapter last stored in the game
	/// data, and endless mode is cleared on entry.
	/// </summary>
	void Start() {
		Debug.Log("Chapter Select Start1");
		gameData 			= GameObject.FindGameObjectWithTag("Game Data");
		chapterHighlighted	= gameData.GetComponent<GameData>().chapter;
		chapterSelected		= gameData.GetComponent<GameData>().chapter;
		gameData.GetComponent<GameData>().isEndless	= false;
		onLevelSelect		= false;
		
		// Strip x offsets for chapters 1, 2 and 3, indexed by chapter minus 1.
		buttonPos			= new float[3];
		buttonPos[0]		= 0.0f;
		buttonPos[1]		= -300;
		buttonPos[2]		= -600;
		
		// Unless previousScene is 1, the screen opens directly on the level list for the stored
		// chapter, using short 0.1 second tweens.
		if(gameData.GetComponent<GameData>().previousScene != 1) {
			MoveBase(chapterButtonsBase.transform.localPosition.x,800,0.1f);
			MoveChapter(buttonPos[chapterSelected-1],0,0.1f);
			onLevelSelect		= true;
		}
		
		for(int i=0;i<starsAmts.Length;i++) {
			DisplayStars(i);
		}
		
		DisplayChapterStar(chapterSelected);
		// This broadcast comes after the star setup and reaches chapter buttons that subscribed in
		// their Awake.
		Messenger.Broadcast<int>("CheckUnlockedChapters",gameData.GetComponent<GameData>().progression);
	}
	
	/// <summary>
	/// num is a zero-based chapter index, and starSystem is read 1-based. num 1 sums entries 16 to
	/// 30. The total is shown against a fixed 45.
	/// </summary>
	void DisplayStars(int num) {
		int temp = 0;
		for(int i=0;i<15;i++) {
			temp += gameData.GetComponent<GameData>().starSystem[(num*15)+i+1];
		}
		starsAmts[num].GetComponent<tk2dTextMesh>().text = temp.ToString() + "/45";
		starsAmts[num].GetComponent<tk2dTextMesh>().Commit();
	}
	
	/// <summary>
	/// ch is 1-based here, so ch 3 sums entries 31 to 45, the same range as DisplayStars(2).
	/// </summary>
	public void DisplayChapterStar(int ch) {
		int temp = 0;
		for(int i=0;i<15;i++) {
			temp += gameData.GetComponent<GameData>().starSystem[((ch-1)*15)+i+1];
		}
		starsAmtLevel.GetComponent<tk2dTextMesh>().text = temp.ToString() + "/45";
		starsAmtLevel.GetComponent<tk2dTextMesh>().Commit();
	}
	
	/// <summary>
	/// The target is taken from the old highlighted chapter and repeats at the ends. For example,
	/// chapter 2 with +1 tweens to -600 and becomes 3, while chapter 3 with +1 stays at -600.
	/// </summary>
	public void MoveChapterButton(int direction) {
		if(direction == -1) {
			//going to lower lvl 
			if(chapterHighlighted == 1) {
				MoveChapter(buttonPos[0],0,0.1f);
			}
			if(chapterHighlighted == 2) {
				MoveChapter(buttonPos[0],0,0.1f);
			}
			if(chapterHighlighted == 3) {
				MoveChapter(buttonPos[1],0,0.1f);
			}
			
		} else if(direction == 1) {
			//going to higher lvl
			if(chapterHighlighted == 1) {
				MoveChapter(buttonPos[1],0,0.1f);
			}
			if(chapterHighlighted == 2) {
				MoveChapter(buttonPos[2],0,0.1f);
			}
			if(chapterHighlighted == 3) {
				MoveChapter(buttonPos[2],0,0.1f);
			}
		}
		
		//move chapter selection button
		chapterHighlighted += direction;
		// Clamping keeps chapterHighlighted in 1 to 3, which also keeps buttonPos indexing in
		// range.
		if(chapterHighlighted < 1) chapterHighlighted = 1;
		if(chapterHighlighted > 3) chapterHighlighted = 3;
	}
	
	public void MoveChapter(float targetX, float targetY, float duration) {
		// The tween starts from the current position, so a swipe during a running tween continues
		// from wherever the strip is.
		chapterButtonsChapter.GetComponent<TweenPosition>().from 	= chapterButtonsChapter.transform.localPosition;
		chapterButtonsChapter.GetComponent<TweenPosition>().to 	= new Vector3(targetX,targetY,0);
		
		Tweener.Begin<TweenPosition>(chapterButtonsChapter,duration);
	}
	
	public void MoveBase(float targetX, float targetY, float duration) {
		//check first if highlighted chapter is unlocked
		if(chapterHighlighted == 2 && gameData.GetComponent<GameData>().progression < 15) {
			//bump player back
			return;
		}
		if(chapterHighlighted == 3 && gameData.GetComponent<GameData>().progression < 30) {
			//bump player back
			return;
		}
		
		// Stage buttons update their padlocks and stars for chapterSelected before the base begins
		// to move.
		Messenger.Broadcast<int,int>("CheckUnlockedLevels",chapterSelected,gameData.GetComponent<GameData>().progression);
		
		//fire check for level item unlocks here, will handle that from buttons when triggered
		chapterButtonsBase.GetComponent<TweenPosition>().from 	= chapterButtonsBase.transform.localPosition;
		chapterButtonsBase.GetComponent<TweenPosition>().to 	= new Vector3(targetX,targetY,0);
		
		Tweener.Begin<TweenPosition>(chapterButtonsBase,duration);
	}
}
