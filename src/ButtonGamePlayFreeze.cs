/*
 * Clicking broadcasts GlobalSlow with the values -50 and 1.0 to its listeners.
 */
using UnityEngine;

public class ButtonGamePlayFreeze : MonoBehaviour {

    private void OnClick() {
		Messenger.Broadcast<float, float>("GlobalSlow", -50, 1.0f);
	}
}
