/*
 * On click, logs a warning and broadcasts GeneratePowerUp with both arguments zero.
 */
using UnityEngine;

public class ButtonGainPowerUp : MonoBehaviour {
	private void OnClick() {
		Debug.LogWarning("Power Up!");
		Messenger.Broadcast<float,float>("GeneratePowerUp", 0f, 0f);
	}
}
