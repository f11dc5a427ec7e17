/*
 * Holds tuning and runtime state for the generator boss: the prefabs it fires and summons, its
 * cooling-system objects, flags for which attacks are active, and per-attack limits. Each attack
 * pairs a hidden last-use time with an editable cooldown, and ammo pairs a hidden current count
 * with an editable maximum.
 */
using UnityEngine;

public class bossBADASSgenerator : Enemy {
	public GameObject bossShield;
	public GameObject bossBullet;
	public GameObject bossElectrode;
	public GameObject[] bossCoolingSystem;
	public GameObject targetCrosshair;
	public GameObject UIroot;
	public AudioClip shotSound;
    
	public int bossState;

	public float bulletPower;
	public bool bossSystemActive;
	public bool bossFireActive;
	public bool bossElectrodesActive;
	public bool bossSummonActive;
	
	/// <summary>
	/// Overheat time is hidden runtime state, while time to overheat and reboot time stay editable.
	/// </summary>
	[HideInInspector] public float bossOverheatTime;
	public float bossTimeToOverheat;
	public float bossRebootTime;
	
	public bool bossThinking;
	public bool bossMoveActive;
	public bool bossShieldActive;
	
	[HideInInspector] public float lastShot;
	public float shotCooldown;
	public float bossAccuracy;
	public float shotAngle;
	
	[HideInInspector] public int bulletAmmo;
	public int bulletMaxAmmo;
	
	[HideInInspector] public float lastElectrodes;
	public float electrodesCooldown;
	public int electrodesAmmo;
	public int electrodesMaxAmmo;
	
	[HideInInspector] public float lastSummon;
	public float summonCooldown;	
	

	[HideInInspector] public float randomizer; //for boss AI
	public float[] horizontalPos; //possible positions
	public int currentPos; //where the boss is
}
