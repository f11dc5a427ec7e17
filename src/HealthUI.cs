/*
 * Each instance is one health icon, and healthNum is its 1-based slot; every 20 health points fill
 * one icon. Start caches the full and broken sprite ids, then rechecks on PlayerGainHealth, on
 * PlayerLoseHealth and once immediately.
 */
using UnityEngine;

public class HealthUI : MonoBehaviour {

	public GameObject objPlayer;
	public float health;
	public int healthNum;
	public int fullSprite;
	public int halfSprite;
	
	private void Awake() {
		objPlayer = GameObject.FindGameObjectWithTag("Player Object");
	}
	
	private void Start () {
		fullSprite = GetComponent<tk2dSprite>().collection.GetSpriteIdByName("icon_pacifier");
		halfSprite = GetComponent<tk2dSprite>().collection.GetSpriteIdByName("icon_pacifier_broken");
		
		Messenger.AddListener("PlayerGainHealth", CheckHealth);
		Messenger.AddListener("PlayerLoseHealth", CheckHealth);
		
		CheckHealth();	// first check
	}
	
	private void CheckHealth() {
		health = objPlayer.GetComponent<PlayerController>().playerHealth;
		// An icon is full when health reaches healthNum*20, half when health is above
		// (healthNum-1)*20, and hidden otherwise. For example, health 50 makes icon 2 full, icon 3
		// half and icon 4 hidden.
		if(health/20f >= healthNum) {
			gameObject.active = true;
			ShowFull();
		} else if(health/20f > healthNum-1) {
			gameObject.active = true;
			ShowHalf();
		} else {
			gameObject.active = false;
		}	
	}
	
	private void ShowFull() {
		GetComponent<tk2dSprite>().spriteId = fullSprite;
	}
	
	private void ShowHalf() {
		GetComponent<tk2dSprite>().spriteId = halfSprite;
	}
}
