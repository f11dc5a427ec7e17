/*
 * Keeps the player's weapon and cosmetic headgear sprites aligned with the player's running and
 * melee animation. Start caches the tk2d sprite collections, reads the headgear id from the game
 * data that PlayerController holds, and sets the weapon and head sprites once. Every FixedUpdate
 * then looks up the player sprite's current frame by name and moves or hides the weapon and
 * headgear for that frame. It also returns the player to a running clip when a melee swing reaches
 * its seventh frame. Messenger events switch between the run clips by speed and start melee clips.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour {

	public GameObject playerSprite;
	public GameObject weaponObj;
	public GameObject weaponSprite;
	public GameObject cosmeticHeadgearObj;
	public GameObject cosmeticHeadgearSprite;

	/// <summary>
	/// Set in Start from the sprites' own components. They are used to turn frame names such as
	/// "player_run3" into sprite ids for comparison.
	/// </summary>
	public tk2dSpriteCollectionData spriteCollectionPlayer;
	public tk2dSpriteCollectionData spriteCollectionWeapon;
	public tk2dSpriteCollectionData spriteCollectionHead;
	/// <summary>
	/// Copied once from GameData in Start. A value of 0 or below hides the headgear and skips all
	/// per-frame head placement.
	/// </summary>
	public int cosmeticHeadgearID;

	/// <summary>
	/// Reads PlayerController.gameData, which PlayerController fills in Awake. Unity runs every
	/// Awake before any Start, so the reference is set by the time it is read here.
	/// </summary>
	void Start () {
		Messenger.AddListener<float, float>("ChangePlayerSpeed", OnChangePlayerSpeed);
		Messenger.AddListener("PerformMeleeAnimation", OnPerformMeleeAnimation);

		spriteCollectionPlayer = playerSprite.GetComponent<tk2dAnimatedSprite>().collection;
		spriteCollectionWeapon = weaponSprite.GetComponent<tk2dSprite>().collection;
		spriteCollectionHead = cosmeticHeadgearSprite.GetComponent<tk2dSprite>().collection;
		cosmeticHeadgearID = GetComponent<PlayerController>().gameData.GetComponent<GameData>().cosmeticHead;

		CheckWeaponSprite();
		CheckHeadSprite();
	}

	/// <summary>
	/// The weapon is re-placed every tick. Headgear work is skipped entirely when no cosmetic is
	/// equipped.
	/// </summary>
	void FixedUpdate () {
		CheckWeaponPosition();
		if (cosmeticHeadgearID > 0){
			CheckHeadPosition();
		}
		CheckMeleeFinish();
	}

	/// <summary>
	/// Penalty and duration are not used here. The clip is picked from PlayerController.playerSpeed
	/// as it stands when this handler runs.
	/// </summary>
	void OnChangePlayerSpeed (float penalty, float duration) {
		CheckPlayerSpriteSpeed();
	}

	/// <summary>
	/// The sprite name is built from PlayerFire's weapon number and level. For example, weaponNum 2
	/// and weaponLvl 3 give "weapon2_3".
	/// </summary>
	void CheckWeaponSprite(){
		weaponSprite.GetComponent<tk2dSprite>().spriteId = spriteCollectionWeapon.GetSpriteIdByName("weapon"+GetComponent<PlayerFire>().weaponNum+"_"+GetComponent<PlayerFire>().weaponLvl);
	}

	/// <summary>
	/// Sets the first head variant, "cosm_head_&lt;id&gt;_1". CheckHeadPosition later swaps in _2
	/// and _3 for some melee frames.
	/// </summary>
	void CheckHeadSprite(){
		if(cosmeticHeadgearID > 0){
			cosmeticHeadgearObj.SetActiveRecursively(true);
			cosmeticHeadgearSprite.GetComponent<tk2dSprite>().spriteId = spriteCollectionHead.GetSpriteIdByName("cosm_head_"+cosmeticHeadgearID+"_1");
		} else {
			cosmeticHeadgearObj.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// A speed of exactly 100 plays the normal clip. For example, a penalty of 3 gives 70 and plays
	/// PlayerRunSlow, while a penalty of -2 gives 120 and plays PlayerRunFast. PlayerController
	/// also calls this through SendMessage when it restores speed.
	/// </summary>
	void CheckPlayerSpriteSpeed () {
		if (GetComponent<PlayerController>().playerSpeed > 100) {
			playerSprite.GetComponent<tk2dAnimatedSprite>().Play("PlayerRunFast");
		} else if (GetComponent<PlayerController>().playerSpeed < 100) {
			playerSprite.GetComponent<tk2dAnimatedSprite>().Play("PlayerRunSlow");
		} else {
			playerSprite.GetComponent<tk2dAnimatedSprite>().Play("PlayerRunNormal");
		}
	}

	/// <summary>
	/// Each listed frame has a hand-tuned local offset for the weapon. Any frame not listed, such
	/// as melee frames 1 to 5, hides the weapon until a listed frame comes up again.
	/// </summary>
	void CheckWeaponPosition () {
		weaponObj.SetActiveRecursively(true);
		
		if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("player_run1")){
			weaponObj.transform.localPosition = new Vector3(0.7f, 1f, 3.7f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("player_run2")){
			weaponObj.transform.localPosition = new Vector3(1f, 1f, 2.7f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("player_run3")){
			weaponObj.transform.localPosition = new Vector3(1f, 1f, 2.2f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("player_run4")){
			weaponObj.transform.localPosition = new Vector3(1f, 1f, 1.7f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("player_run5")){
			weaponObj.transform.localPosition = new Vector3(1f, 1f, 2f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("player_run6")){
			weaponObj.transform.localPosition = new Vector3(1f, 1f, 3.2f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("player_run7")){
			weaponObj.transform.localPosition = new Vector3(0.8f, 1f, 4.2f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("player_run8")){
			weaponObj.transform.localPosition = new Vector3(0.8f, 1f, 3.8f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("melee1_6")){
			weaponObj.transform.localPosition = new Vector3(0f, 1f, 3.5f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("melee2_6")){
			weaponObj.transform.localPosition = new Vector3(0f, 1f, 3.5f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("melee3_6")){
			weaponObj.transform.localPosition = new Vector3(0f, 1f, 3.5f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("melee1_7")){
			weaponObj.transform.localPosition = new Vector3(0f, 1f, 2.7f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("melee2_7")){
			weaponObj.transform.localPosition = new Vector3(0f, 1f, 2.7f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("melee3_7")){
			weaponObj.transform.localPosition = new Vector3(0f, 1f, 2.7f);
		} else {
			weaponObj.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// The head sprite is reset to variant _1 on every call, so the melee branches below only
	/// override it for their own frame. Frames that are not listed, such as melee frames 2 to 4, 6
	/// and 7, hide the headgear.
	/// </summary>
	void CheckHeadPosition () {
		cosmeticHeadgearObj.SetActiveRecursively(true);
		cosmeticHeadgearSprite.GetComponent<tk2dSprite>().spriteId = spriteCollectionHead.GetSpriteIdByName("cosm_head_"+cosmeticHeadgearID+"_1");

		if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("player_run1")){
			cosmeticHeadgearObj.transform.localPosition = new Vector3(0.6f, 1, 8.9f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("player_run2")){
			cosmeticHeadgearObj.transform.localPosition = new Vector3(0.78f, 1, 7.7f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("player_run3")){
			cosmeticHeadgearObj.transform.localPosition = new Vector3(0.78f, 1, 7.1f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("player_run4")){
			cosmeticHeadgearObj.transform.localPosition = new Vector3(0.54f, 1, 6.2f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("player_run5")){
			cosmeticHeadgearObj.transform.localPosition = new Vector3(0.47f, 1, 6.6f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("player_run6")){
			cosmeticHeadgearObj.transform.localPosition = new Vector3(0.71f, 1, 7.9f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("player_run7")){
			cosmeticHeadgearObj.transform.localPosition = new Vector3(0.63f, 1, 9.1f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("player_run8")){
			cosmeticHeadgearObj.transform.localPosition = new Vector3(0.58f, 1, 8.9f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("melee1_1")){
			cosmeticHeadgearSprite.GetComponent<tk2dSprite>().spriteId = spriteCollectionHead.GetSpriteIdByName("cosm_head_"+cosmeticHeadgearID+"_2");
			cosmeticHeadgearObj.transform.localPosition = new Vector3(0.46f, 1, 5.2f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("melee2_1")){
			cosmeticHeadgearSprite.GetComponent<tk2dSprite>().spriteId = spriteCollectionHead.GetSpriteIdByName("cosm_head_"+cosmeticHeadgearID+"_2");
			cosmeticHeadgearObj.transform.localPosition = new Vector3(0.46f, 1, 5.2f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("melee3_1")){
			cosmeticHeadgearSprite.GetComponent<tk2dSprite>().spriteId = spriteCollectionHead.GetSpriteIdByName("cosm_head_"+cosmeticHeadgearID+"_2");
			cosmeticHeadgearObj.transform.localPosition = new Vector3(0.46f, 1, 5.2f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("melee1_5")){
			cosmeticHeadgearSprite.GetComponent<tk2dSprite>().spriteId = spriteCollectionHead.GetSpriteIdByName("cosm_head_"+cosmeticHeadgearID+"_3");
			cosmeticHeadgearObj.transform.localPosition = new Vector3(-0.1f, 1f, 5.07f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("melee2_5")){
			cosmeticHeadgearSprite.GetComponent<tk2dSprite>().spriteId = spriteCollectionHead.GetSpriteIdByName("cosm_head_"+cosmeticHeadgearID+"_3");
			cosmeticHeadgearObj.transform.localPosition = new Vector3(-0.1f, 1f, 5.07f);
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("melee3_5")){
			cosmeticHeadgearSprite.GetComponent<tk2dSprite>().spriteId = spriteCollectionHead.GetSpriteIdByName("cosm_head_"+cosmeticHeadgearID+"_3");
			cosmeticHeadgearObj.transform.localPosition = new Vector3(-0.1f, 1f, 5.07f);
		} else {
			cosmeticHeadgearObj.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// The clip name follows PlayerFire.meleeLevel. For example, level 2 plays "PlayerMelee2",
	/// whose frames are checked here by the names melee2_1 to melee2_7.
	/// </summary>
	void OnPerformMeleeAnimation () {
		playerSprite.GetComponent<tk2dAnimatedSprite>().Play("PlayerMelee"+GetComponent<PlayerFire>().meleeLevel);
	}

	/// <summary>
	/// Reaching frame 7 of any of the three melee clips hands control back to the run clip that
	/// matches the current speed. Without this step the melee clip would stay active.
	/// </summary>
	void CheckMeleeFinish () {
		if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("melee1_7")){
			CheckPlayerSpriteSpeed();
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("melee2_7")){
			CheckPlayerSpriteSpeed();
		} else if (playerSprite.GetComponent<tk2dAnimatedSprite>().spriteId == spriteCollectionPlayer.GetSpriteIdByName("melee3_7")){
			CheckPlayerSpriteSpeed();
		}
	}

}
