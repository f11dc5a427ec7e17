using UnityEngine;
/*
	 * Lacks a state machine. Holds the
	 * grenade and its throw cooldown.
*/
/// <summary>
/// Enemy grenadier.
/// </summary>
public class EnemyGrenadier : Enemy {

	#region Variable Declarations

	[HideInInspector]
	public float lastThrow;
	public float throwCooldown;
	public GameObject objGrenade;

	#endregion

}
