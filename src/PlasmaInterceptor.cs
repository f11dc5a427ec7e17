/*
 * Enemy subtype holding its boss reference, launch speed and start delay.
 */
using UnityEngine;

public class PlasmaInterceptor : Enemy {
	public GameObject objBoss;
	
	public float launchSpeed;
	public float startDelay;
}
