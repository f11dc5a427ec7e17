/*
 * Holds tuning and runtime state for the CyMEDS boss: shield, bullet, grenade and interceptor
 * prefabs with their sounds, an enrage threshold, bullet and plasma power, and flags for which
 * behaviours are active. Each weapon pairs a hidden last-use time with an editable cooldown, and a
 * hidden ammo count with an editable maximum.
 */
using UnityEngine;

public class BossCyMEDS : Enemy {
	public GameObject bossShield;
	public GameObject bossBullet;
	public GameObject bossGrenade;
	public GameObject bossInterceptors;
	public GameObject targetCrosshair;
    public GameObject UIroot;

    public AudioClip shotSound;
    public AudioClip grenadeSound;
    public AudioClip interceptorSound;
	
	public int bossState;
	
	public float enragePercent;
	public float bulletPower;
	public float bulletPlasmaPower;
	
	/// <summary>
	/// The shield break time is hidden runtime state, paired with the editable regeneration value
	/// below.
	/// </summary>
	[HideInInspector] public float bossShieldBreak;
	public float bossShieldRegen;
	
	public bool bossThinking;
	public bool bossMoveActive;
	public bool bossShieldActive;
	public bool bossFireActive;
	public bool bossGrenadeActive;
	public bool bossInterceptorsActive;
	public bool bossEmergencyProtocolActive;
	
	[HideInInspector] public float randomizer;
	[HideInInspector] public int currentPos;
	
	[HideInInspector] public float lastShot;
	public float shotCooldown;
	public float bossAccuracy;
	public float shotAngle;
	
	[HideInInspector] public int bulletAmmo;
	public int bulletMaxAmmo;
	
	[HideInInspector] public float lastThrow;
	public float throwCooldown;
	
	[HideInInspector] public float grenadeAmmo;
	public float grenadeMaxAmmo;
	
	[HideInInspector] public float lastLaunch;
	public float launchCooldown;
	
	[HideInInspector] public float interceptorsAmmo;
	public float interceptorsMaxAmmo;
	
	public float[] horizontalPos;
}
