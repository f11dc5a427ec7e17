/*
 * Sweeps the boss's gun back and forth and fires bursts from its muzzle until the magazine
 * empties, then reloads and starts again. A "FireMinigun" message starts the cycle and
 * "BossEnrage" changes its figures. Rotation runs in FixedUpdate, while firing and reloading run
 * as coroutines that hand off to each other through OnFireMinigun.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Enemy minigun.
/// </summary>
public class EnemyMinigun : MonoBehaviour {

	#region Variable Declarations

	public GameObject root;
	public GameObject sprite;
	public GameObject objPlayer;
	public GameObject objBullet;
	public GameObject muzzle;

	public bool gunIsRotating = false;
	public float rotateDirection;
	public float rotateSpeed;
	public int rotateMax;
	public int rotateAmt;
	public int rotateCount;

	public bool gunIsActive = false;
	public int maxAmmo;
	public int ammo;
	public float shotCooldown;
	public float lastShot;
	public bool gunIsReloading = false;
	public float reloadTime;

	#endregion

	#region Built-in Methods

	void Awake() {
		objPlayer = GameObject.FindGameObjectWithTag ("Player Object");
	}

	void Start() {
		Messenger.AddListener ("FireMinigun", OnFireMinigun);
		Messenger.AddListener ("BossEnrage", OnBossEnrage);

		rotateDirection = 1f;
		rotateSpeed = 3f;
		rotateMax = 45;

		// With speed 3 and max 45, rotateAmt is 90 / 3 = 30 steps per sweep; starting the count at
		// 15 ends the first sweep after 45 degrees, so the gun swings 45 degrees either side of
		// its starting yaw.
		rotateAmt = rotateMax * 2 / (int) rotateSpeed;
		rotateCount = rotateAmt / 2;

		maxAmmo = 8;
		ammo = maxAmmo;
		shotCooldown = 0.25f;
		reloadTime = 3f;
	}

	void FixedUpdate(){

		if (gunIsRotating) {
			transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y + rotateDirection * rotateSpeed, transform.eulerAngles.z);

			rotateCount++;

			if (rotateCount == rotateAmt) {
				rotateCount = 0;
				rotateDirection *= -1f;
			}
		}
	}

	#endregion

	#region Minigun Functions

	/// <summary>
	/// Change gun stats on enrage.
	/// </summary>
	void OnBossEnrage () {
		maxAmmo = 10;
		shotCooldown = 0.3f;
		reloadTime = 2f;
	}

	void OnFireMinigun () {

		if (!gunIsRotating) {
			gunIsRotating = true;
		}

		gunIsActive = true;
		StartCoroutine(ShootGun());
	}

	IEnumerator ShootGun () {

		// Backdating lastShot lets the first shot go on the first poll; with a 0.25 cooldown and
		// 0.1 s polls, later shots land on every third poll, about 0.3 s apart.
		lastShot = Time.time - shotCooldown;
		sprite.GetComponent<tk2dAnimatedSprite>().Play("Boss_Minigun");

		while (gunIsActive) {

			yield return new WaitForSeconds(0.1f);

			if (Time.time > lastShot + shotCooldown) {
					
				if (ammo > 0) {
					lastShot = Time.time;
					Shoot();
				} 
				else {
					// Stop Animation
					sprite.GetComponent<tk2dAnimatedSprite>().Stop();

					// Stop Gun
					gunIsActive = false;

					// Reload Gun
					gunIsReloading = true;
					StartCoroutine(ReloadGun());
				}
			}
		}
	}

	void Shoot() {

		ammo--;
		// Damage is written onto the bullet before Instantiate, taken from the Enemy on root,
		// which the boss assigns in its Start.
		objBullet.GetComponent<Bullet> ().damage = root.GetComponent<Enemy>().power;
		Instantiate (objBullet, muzzle.transform.position, muzzle.transform.rotation);
		AudioController.Play("Sound_Weapon_2_shot3");
	}

	IEnumerator ReloadGun () {

		yield return new WaitForSeconds(reloadTime);

		ammo = maxAmmo;
		gunIsReloading = false;
		// Restarting through OnFireMinigun makes the fire and reload cycle repeat with no end; an
		// enraged maxAmmo takes effect at this refill.
		OnFireMinigun ();
	}

	#endregion
}
