/*
 * Holds tuning for the alligator boss: the prefabs it spawns, a state number, and bite, shockwave,
 * ambush and spawn cooldowns, each paired with a last-use time.
 */
using UnityEngine;

public class BossAlligator : Enemy {
	public GameObject objAlligator;
	public GameObject objShockwave;
	public GameObject objBite;
	public GameObject objSpawn;
	public GameObject UIroot;
	
	public int bossState;
	
	public float lastBite;
	public float biteCooldown;
	
	public float lastShockwave;
	public float shockwaveCooldown;
	
	public float lastAmbushPhase;
	public float ambushPhaseCooldown;
	public float ambushBiteCooldown;
	
	public float lastSpawn;
	public float spawnCooldown;
}
