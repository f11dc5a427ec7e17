/*
 * Enemy subtype that adds only a reference to the UI root.
 */
using UnityEngine;

public class BossBrute : Enemy {
	public GameObject UIroot;
	
}
