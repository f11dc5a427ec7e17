/*
 * Clicking broadcasts GlobalDamage with an amount of -100 to its listeners.
 */
using UnityEngine;

public class ButtonGamePlayBomb : MonoBehaviour {

    private void OnClick() {
		Messenger.Broadcast<float>("GlobalDamage", -100);
	}
}
