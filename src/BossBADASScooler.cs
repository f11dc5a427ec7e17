/*
 * Enemy subtype adding a damaged flag and links to other objects.
 */
using UnityEngine;

public class bossBADASScooler : Enemy {
	public GameObject damagedEffect;
	public GameObject targetCrosshair;
	public GameObject otherCooler;
	public bool damaged;
}
