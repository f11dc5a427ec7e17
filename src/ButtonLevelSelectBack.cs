/*
 * On the chapter select screen, goes back from the level list to the chapter list by sliding the
 * base to y 0, or loads the main menu if the chapter list is already showing.
 */
using UnityEngine;

public class ButtonLevelSelectBack : MonoBehaviour {
	public GameObject root;
	public GameObject buttonBase;

	void OnClick() {
		if(root.GetComponent<ChapterSelectController>().onLevelSelect) {
			root.GetComponent<ChapterSelectController>().onLevelSelect = false;
			root.GetComponent<ChapterSelectController>().MoveBase(buttonBase.transform.localPosition.x,0,0.5f);
		} else {
			//back to main menu
			Application.LoadLevel("RBRMainMenu");
		}
	}
}
