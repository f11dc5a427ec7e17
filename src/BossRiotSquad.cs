/*
 * Holds tuning for the riot squad boss: bullet, shield and grenade prefabs, shot and reload
 * sounds, a state number, shield duration, ammo limits, and shot and grenade cooldowns with hidden
 * last-use times.
 */
using UnityEngine;

public class BossRiotSquad : Enemy {
	public GameObject bossBullet;
	public GameObject bossShield;
	public GameObject bossGrenade;
    public GameObject UIroot;

    public AudioClip shotSound;
    public AudioClip reloadSound;
	
	public int bossState;

    public float bulletPower;
	public float bossShieldDuration;
	
	public int bossAmmo;
	public int bossMaxAmmo;
	
	public bool bossShieldActive;
	public bool bossFireActive;
	public bool bossReloadActive;

	[HideInInspector] public float lastShot;
	public float shotCooldown;
	public float bossAccuracy;
	public float shotAngle;
	
	[HideInInspector] public float lastGrenade;
	public float grenadeCooldown;
}
