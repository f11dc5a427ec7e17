/*
 * On click, broadcasts the parameterless SlowMotion message to its listeners.
 */
using UnityEngine;

public class ButtonSlowMo : MonoBehaviour {
	private void OnClick() {
		Messenger.Broadcast("SlowMotion");
	}
}
