/*
 * Broadcasts its tabNumber as "ChangeDiaryTab" when clicked.
 */
using UnityEngine;

public class ButtonDiaryTab : MonoBehaviour {
	public int tabNumber;

	void OnClick() {
		Messenger.Broadcast<int>("ChangeDiaryTab",tabNumber);
	}
}
