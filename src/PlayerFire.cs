/*
 * Runs the player's gun and melee attack. Start derives the weapon from a random roll on chapter
 * 1, level 1, stage 1, or from the saved choice otherwise, then loads its stats from WeaponData
 * and its bullet prefab, and subscribes to messenger events. StartFire launches the FireWeapon
 * polling loop, which spawns a ShootWeapon coroutine each time the cooldown allows. ShootWeapon
 * switches to ReloadWeapon when ammo runs out, and ReloadWeapon restarts firing. The shared flags
 * fireActive, reloadActive and meleeActive decide which of these loops keep running, and a melee
 * attack pauses firing and then resumes it.
 */
using UnityEngine;
using System.Collections;
using System;

public class PlayerFire : MonoBehaviour {

	public const int FIRE_MANUAL = 0;
	public const int FIRE_AUTO = 1;
	
	public const int WEAPON_HANDGUN = 1;
	
	public const int BULLET_NORMAL = 0;
	public const int BULLET_PELLET_6 = 1;
	public const int BULLET_PELLET_8 = 2;
	public const int BULLET_PELLET_10 = 3;
	public const int BULLET_EXPLOSION_SMALL = 4;
	public const int BULLET_EXPLOSION_MEDIUM = 5;
	public const int BULLET_EXPLOSION_LARGE = 6;
	
	public const int FIREMODE_NORMAL = 0;
	public const int FIREMODE_BUCKSHOT = 1;
	public const int FIREMODE_3ROUNDBURST = 2;
	public const int FIREMODE_DUALWIELD = 3;
	
	/// <summary>
	/// With the shotAngle formula in Start, an accuracy of 50 gives (100 - 50) * 1.5 = 75, which
	/// matches this value, and an accuracy of 100 gives 0.
	/// </summary>
	public const float FIREANGLE_ACCURACY_100 = 0.0f;
	public const float FIREANGLE_ACCURACY_50 = 75.0f;
	
	// references
	[HideInInspector]
	public GameObject objPlayer;
	[HideInInspector]
	public GameObject gameData;
	[HideInInspector]
	public GameObject levelController;
	public GameObject objBullet;
	public GameObject objGun;
	public GameObject objMuzzleFlash;
	public GameObject objMuzzleLight;
	public GameObject objMelee;
	
	// weapon stuff
	[HideInInspector]
	public bool canFire;
	[HideInInspector]
	public bool fireActive;
	[HideInInspector]
	public bool manualFire;
	[HideInInspector]
	public bool reloadActive;
	public int weaponID;
	public int weaponNum;
	public int weaponLvl;
	[HideInInspector]
	public float damage;
	[HideInInspector]
	public float accuracy;
	[HideInInspector]
	public float cooldown;
	[HideInInspector]
	public int bulletType;
	[HideInInspector]
	public bool piercingBullets;
	[HideInInspector]
	public int fireMode;
	[HideInInspector]
	public int ammo;
	[HideInInspector]
	public int maxAmmo;
	[HideInInspector]
	public float reload;
	[HideInInspector]
	public float shotAngle;
	[HideInInspector]
	public float burstDelay;
	[HideInInspector]
	public float buckshotDelay;
	[HideInInspector]
	public int pelletAmt;
	[HideInInspector]
	public float buckshotAngle;
	[HideInInspector]
	public int dualSide;
	[HideInInspector]
	public float lastShot;
	
	// melee stuff
	public GameObject spriteMelee;
	public GameObject labelCooldown;
	public int meleeLevel;
	public bool meleeActive;
	public float lastMeleeTime;
	public float meleeCooldown;
	public float meleeFirePause;
	public int meleeTimer;
	
	void Awake () {
		gameData = GameObject.FindGameObjectWithTag("Game Data");
		objPlayer = GameObject.FindGameObjectWithTag("Player Object");
		levelController = GameObject.FindGameObjectWithTag("Level Controller");
	}
	
	void Start () {
		// Random.Range with int arguments excludes the upper bound, so the first stage rolls a
		// weapon ID from 1 to 16.
		if (levelController.GetComponent<LevelController>().chapter == 1 && levelController.GetComponent<LevelController>().level == 1 && levelController.GetComponent<LevelController>().stage == 1) {
			weaponID = UnityEngine.Random.Range(1, 17);
		}
		else {
			weaponID = gameData.GetComponent<GameData>().weapon;
		}
		
		// IDs come in groups of four per weapon. For example, ID 7 gives weaponNum (7 + 3) / 4 = 2
		// and level 7 % 4 = 3, and ID 8 gives weaponNum 2 with remainder 0, which becomes level 4.
		weaponNum = (weaponID + 3) / 4;
		weaponLvl = weaponID % 4;
		if (weaponLvl == 0) weaponLvl = 4;
		
		// Only the level 4 IDs (4, 8, 12, 16) set a head cosmetic numbered by weapon. Every other
		// ID clears it to 0.
		if (weaponID == 4) gameData.GetComponent<GameData>().cosmeticHead = 1;
		else if (weaponID == 8) gameData.GetComponent<GameData>().cosmeticHead = 2;
		else if (weaponID == 12) gameData.GetComponent<GameData>().cosmeticHead = 3;
		else if (weaponID == 16) gameData.GetComponent<GameData>().cosmeticHead = 4;
		else gameData.GetComponent<GameData>().cosmeticHead = 0;
		
		// The prefab path uses both derived numbers, so ID 7 loads "projectile/bullet2_3".
		objBullet = Resources.Load("projectile/bullet" + weaponNum + "_" + weaponLvl) as GameObject;
		
		// load stats
		damage = gameData.GetComponent<WeaponData>().stats[weaponID].weaponDamage;
		accuracy = gameData.GetComponent<WeaponData>().stats[weaponID].weaponAcc;
		cooldown = gameData.GetComponent<WeaponData>().stats[weaponID].weaponCooldown;
		bulletType = gameData.GetComponent<WeaponData>().stats[weaponID].weaponBulletType;
		fireMode = gameData.GetComponent<WeaponData>().stats[weaponID].weaponMode;
		maxAmmo = gameData.GetComponent<WeaponData>().stats[weaponID].weaponMaxAmmo;
		reload = gameData.GetComponent<WeaponData>().stats[weaponID].weaponReload;
		
		ammo = maxAmmo;
		Messenger.Broadcast<int>("PlayerReload", ammo);
		
		// calculate shot Angle from accuracy
		shotAngle = (100 - accuracy) * 1.5f;
		
		buckshotDelay = 0.0f;
		buckshotAngle = 45.0f;
		dualSide = 0;
		
		// pelletAmt is set only for the three pellet bullet types. Other types leave it at
		// whatever value it already holds, and ShootWeapon's multi-shot branch uses it as the shot
		// count.
		if (bulletType == BULLET_PELLET_6) {
			pelletAmt = 6;
		}
		else if (bulletType == BULLET_PELLET_8) {
			pelletAmt = 8;
		}
		else if (bulletType == BULLET_PELLET_10) {
			pelletAmt = 10;
		}
		
		// Melee is enabled by a nonzero upgradeLevels[3]. At zero the melee sprite is hidden and
		// no PerformMelee listener is added.
		if (gameData.GetComponent<GameData>().upgradeLevels[3] < 1) {
			spriteMelee.SetActiveRecursively(false);
		}
		else {
			meleeLevel = gameData.GetComponent<GameData>().upgradeLevels[3];
			// The cooldown shrinks by 2 seconds per level: level 1 gives 10 seconds and level 3
			// gives 6.
			meleeCooldown = 12 - 2 * gameData.GetComponent<GameData>().upgradeLevels[3];
			objMelee = Resources.Load("projectile/melee" + gameData.GetComponent<GameData>().upgradeLevels[3]) as GameObject;
			spriteMelee.SetActiveRecursively(true);
			// Backdating the last melee by one full cooldown lets the first melee pass the
			// cooldown check right away.
			lastMeleeTime = Time.time - meleeCooldown;
			Messenger.AddListener("PerformMelee", OnPerformMelee);
			labelCooldown.SetActiveRecursively(false);
		}
		
		if (gameData.GetComponent<GameData>().upgradeLevels[7] > 0) {
			piercingBullets = true;
		}
		
		Messenger.AddListener("PlayerStartFire", OnPlayerStartFire);
		Messenger.AddListener("ReloadWeapon", OnReloadWeapon);
		Messenger.AddListener<bool>("ManualFire", OnManualFire);
	}

	void OnPlayerStartFire () {
		StartFire();
	}
	
	void StartFire () {
		// This guard keeps a second FireWeapon loop from starting while one is still running.
		if (fireActive) return;
		fireActive = true;
		StartCoroutine(FireWeapon(damage, shotAngle, cooldown, bulletType, fireMode, maxAmmo, reload));
	}
	
	void OnManualFire (bool firing) {
		manualFire = firing;
	}
	
	IEnumerator FireWeapon (float dmg, float angleRange, float cd, int bullet, int mode, int capacity, float reload) {
		// Backdating lastShot by one cooldown lets the first check after the initial 0.01 second
		// wait fire at once.
		lastShot = Time.time - cd;
		
		while (fireActive && weaponID > 0) {
			yield return new WaitForSeconds(0.01f);
			// With controlType 2, shots need the ManualFire flag held and no reload in progress.
			// Every other control type fires whenever the cooldown has passed.
			if (gameData.GetComponent<GameData>().controlType != 2) {
				if (Time.time - cd >= lastShot) {
					lastShot = Time.time;
					StartCoroutine(ShootWeapon(dmg, angleRange, cd, bullet, mode, capacity, reload));
				}
			}
			else {
				if (manualFire && !reloadActive && Time.time - cd >= lastShot) {
					lastShot = Time.time;
					StartCoroutine(ShootWeapon(dmg, angleRange, cd, bullet, mode, capacity, reload));
				}
			}
		}
	}
	
	IEnumerator ShootWeapon (float dmg, float angleRange, float cd, int bullet, int mode, int capacity, float reload) {
		// The ammo check happens inside the coroutine, so a shot that finds the magazine empty
		// stops the fire loop and starts a reload instead of firing.
		if (ammo > 0) {
			if (mode == FIREMODE_NORMAL) {
				// Random.value is in [0, 1], so the offset spans -angleRange/2 to +angleRange/2
				// around straight ahead. An angleRange of 75 gives -37.5 to 37.5 degrees.
				Shoot(UnityEngine.Random.value * angleRange - angleRange / 2, objGun.transform, dmg, bullet);
				ShootSound();
				ShowMuzzleFlash();
				ammo--;
				Messenger.Broadcast<int>("PlayerFire", ammo);
			}
			else if (mode > FIREMODE_NORMAL) {
				// Every mode above normal fires pelletAmt bullets spread within plus or minus half
				// of buckshotAngle (±22.5 degrees with the 45 set in Start). The volley plays one
				// sound and one flash and uses a single round of ammo.
				for (int i = 0; i < pelletAmt; i ++) {
					Shoot(UnityEngine.Random.Range(-buckshotAngle / 2, buckshotAngle / 2), objGun.transform, dmg, bullet);
					yield return new WaitForSeconds(buckshotDelay);
				}
				ShootSound();
				ShowMuzzleFlash();
				ammo--;
				Messenger.Broadcast<int>("PlayerFire", ammo);
			}
		}
		else {
			// Clearing fireActive ends the FireWeapon loop, and ReloadWeapon calls StartFire again
			// after it refills.
			fireActive = false;
			reloadActive = true;
			StartCoroutine(ReloadWeapon(capacity, reload));
		}
	}
	
	void OnReloadWeapon () {
		reloadActive = true;
		StartCoroutine(ReloadWeapon(maxAmmo, reload));
	}
	
	IEnumerator ReloadWeapon (int cartridge, float time) {
		while (reloadActive) {
			AudioController.Play("Sound_Weapon_" + weaponNum + "_reload");
			// The wait is drawn from time to 1.25 × time, so a reload of 2 lasts between 2 and 2.5
			// seconds. The loop body runs once, because it clears reloadActive itself.
			yield return new WaitForSeconds(UnityEngine.Random.Range(time, time + time * 0.25f));
			ammo = cartridge;
			Messenger.Broadcast<int>("PlayerReload", ammo);
			reloadActive = false;
			// Fire restarts automatically after a reload unless the player is completing the
			// level.
			if (!objPlayer.GetComponent<PlayerController>().completingLevel) {
				StartFire();
			}
		}
	}
	
	void Shoot (float angle, Transform gun, float dmg, int type) {
		// The power-up multiplier is applied per bullet, and the result is written onto the bullet
		// prefab before Instantiate, so each new bullet is created with the boosted damage.
		dmg = dmg * levelController.GetComponent<PowerUpController>().damageMultiplier;
		objBullet.GetComponent<Bullet>().damage = dmg;
		
		if (piercingBullets) objBullet.GetComponent<Bullet>().penetrate = true;
  
		// dualSide 1 and 2 shift the spawn point 2 units left or right on x. Any other value
		// spawns nothing.
		if (dualSide == 0) {
			Instantiate(objBullet, gun.position, Quaternion.Euler(0, angle, 0));
		}
		else if (dualSide == 1) {
			Instantiate(objBullet, new Vector3(gun.position.x - 2, gun.position.y, gun.position.z), Quaternion.Euler(0, angle, 0));
		}
		else if (dualSide == 2) {
			Instantiate(objBullet, new Vector3(gun.position.x + 2, gun.position.y, gun.position.z), Quaternion.Euler(0, angle, 0));
		}
	}
	
	void ShootSound () {
		AudioController.Play("Sound_Weapon_" + weaponNum + "_shot" + weaponLvl);
	}
	
	void ShowMuzzleFlash () {
		Instantiate(objMuzzleFlash, objGun.transform.position, Quaternion.Euler(0, 0, 0));
		Instantiate(objMuzzleLight, transform.position, Quaternion.Euler(0, 0, 0));
	}
	
	void OnPerformMelee () {
		// The uninterruptible flag is read from the PlayerController on this same GameObject, not
		// from objPlayer.
		if (gameData.GetComponent<GameData>().upgradeLevels[3] > 0 && Time.time >= (lastMeleeTime + meleeCooldown) && !meleeActive && !GetComponent<PlayerController>().uninterruptible) {
			lastMeleeTime = Time.time;
			Messenger.Broadcast("PerformMeleeAnimation");
			StartCoroutine(MeleeAttack());
		}
	}
	
	IEnumerator MeleeAttack () {
		meleeActive = true;
		// Setting fireActive to false stops the firing loop during the melee. After meleeFirePause
		// the attack calls StartFire again, unless the level is completing.
		fireActive = false;
		spriteMelee.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.25f);
		Instantiate(objMelee, transform.position, Quaternion.Euler(0, 0, 0));
		
		StartCoroutine(ShowMeleeCooldown());
		
		yield return new WaitForSeconds(meleeFirePause);
		
		meleeActive = false;
		if (!objPlayer.GetComponent<PlayerController>().completingLevel) {
			StartFire();
		}
	}
	
	IEnumerator ShowMeleeCooldown () {
		labelCooldown.SetActiveRecursively(true);
		// The countdown shows whole seconds of the cooldown and ticks once per second. When it
		// reaches 0 it hides the label and restores the melee sprite's full alpha, which
		// MeleeAttack had dimmed to 0.25.
		meleeTimer = (int)meleeCooldown;
		labelCooldown.GetComponent<tk2dTextMesh>().text = meleeTimer.ToString();
		labelCooldown.GetComponent<tk2dTextMesh>().Commit();
		while (Time.time < (lastMeleeTime + meleeCooldown)) {
			yield return new WaitForSeconds(1.0f);
			meleeTimer--;
			if (meleeTimer > 0) {
				labelCooldown.GetComponent<tk2dTextMesh>().text = meleeTimer.ToString();
				labelCooldown.GetComponent<tk2dTextMesh>().Commit();
			}
			else {
				labelCooldown.SetActiveRecursively(false);
				spriteMelee.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
			}
		}
	}
}
