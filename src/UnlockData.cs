/*
 * Builds a fixed table of unlock values when the object starts, with one row per upgrade or weapon
 * category as labelled below and one column per tier. Nothing here reads or changes it afterwards;
 * other scripts read the public array once Start has run.
 */
using UnityEngine;

public class UnlockData : MonoBehaviour {
	
	/// <summary>
	/// Sized 13 by 5. Column 0 is never written and stays 0, so tiers are read from index 1 up.
	/// Rows 4 to 10 fill only columns 1 to 3 and rows 11 and 12 only column 1; every other cell
	/// defaults to 0.
	/// </summary>
	public int[,] progressionUnlocks;	
	
	void Start () {
		// Built in Start, so a script reading the table from its own Awake would find it null.
		InitiateProgressionUnlocks();
	}
	
	void InitiateProgressionUnlocks(){
		
		// B = UPGRADE B for power, acceleration and control
		progressionUnlocks = new int[13,5];
		// B POWER UNLOCKS
		progressionUnlocks[0,1] = 0;
		progressionUnlocks[0,2] = 6;
		progressionUnlocks[0,3] = 16;
		progressionUnlocks[0,4] = 0;
		
		// B ACCELERATION UNLOCKS
		progressionUnlocks[1,1] = 3;
		progressionUnlocks[1,2] = 12;
		progressionUnlocks[1,3] = 24;
		progressionUnlocks[1,4] = 0;

		// B CONTROL UNLOCKS
		progressionUnlocks[2,1] = 15;
		progressionUnlocks[2,2] = 25;
		progressionUnlocks[2,3] = 35;
		progressionUnlocks[2,4] = 0;

		// B SPECIAL UNLOCKS
		progressionUnlocks[3,1] = 30;
		progressionUnlocks[3,2] = 35;
		progressionUnlocks[3,3] = 40;
		progressionUnlocks[3,4] = 0;
		
		// HANDGUN  UNLOCKS
		progressionUnlocks[4,1] = 0;
		progressionUnlocks[4,2] = 15;
		progressionUnlocks[4,3] = 0;
		// SNIPER UNLOCKS
		progressionUnlocks[5,1] = 0;
		progressionUnlocks[5,2] = 15;
		progressionUnlocks[5,3] = 0;
		// BURSTER UNLOCKS
		progressionUnlocks[6,1] = 2;
		progressionUnlocks[6,2] = 15;
		progressionUnlocks[6,3] = 0;
		// MACHINEGUN UNLOCKS
		progressionUnlocks[7,1] = 1;
		progressionUnlocks[7,2] = 15;
		progressionUnlocks[7,3] = 0;
		// SHOTGUN UNLOCKS
		progressionUnlocks[8,1] = 2;
		progressionUnlocks[8,2] = 15;
		progressionUnlocks[8,3] = 0;
		// MELEE UNLOCKS
		progressionUnlocks[9,1] = 10;
		progressionUnlocks[9,2] = 20;
		progressionUnlocks[9,3] = 0;
		// SPECIAL UNLOCKS
		progressionUnlocks[10,1] = 20;
		progressionUnlocks[10,2] = 30;
		progressionUnlocks[10,3] = 0;
		// BONUS UNLOCKS
		progressionUnlocks[11,1] = 0;
		
		// PREMIUM UNLOCKS
		progressionUnlocks[12,1] = 0;
}
}
