/*
 * Holds the player's currency and a four-entry parts array, and adds gains to the currency and
 * broadcasts the new total.
 */
using UnityEngine;

public class PlayerInventory : MonoBehaviour {
	
	public GameObject gameData;
	
	public int playerCurrency;
	public int[] parts = new int[4];
	
	void Awake () {
	}
	
	void Start () {
		gameData = GameObject.FindGameObjectWithTag("Game Data");
	}
	
	void OnGainCurrency (int change) {
		playerCurrency += change;
		Messenger.Broadcast<int>("CurrencyUpdate", playerCurrency);
	}
}
