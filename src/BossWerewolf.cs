/*
 * Holds tuning for the werewolf boss: hound, puppy and howl prefabs, and jump, hound and howl
 * cooldowns. It also holds a hound count and cap, regeneration delay and rate, and an enrage
 * threshold.
 */
using UnityEngine;

public class BossWerewolf : Enemy {
	public GameObject objHound;
	public GameObject objPuppy;
	public GameObject objHowl;
    public GameObject UIroot;
	
	[HideInInspector] public float lastJump;
	public float jumpCooldown;
	
	public int houndAmt;
	public int houndMax;
	
	[HideInInspector] public float lastHound;
	public float houndCooldown;
	
	[HideInInspector] public float lastHowl;
	public float howlCooldown;
	
	public bool regenActive;
	[HideInInspector] public float regenStopped;
	public float regenDelay;
	public float regenRate;
	[HideInInspector] public float lastRegen;
	
	public float enragePercent;
	public bool lycanEnrage;
}
