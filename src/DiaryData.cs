/*
 * Holds the diary's entry texts, built in Awake. Zombie entries 1 to 13 follow the enemy types in the
 * order EnemySpawner first sends them; power-up entries 1 to 11 follow DiaryMainController's photos.
 * Index 0 is unused.
 */
using UnityEngine;

public class DiaryData : MonoBehaviour {
	
	/// <summary>
	/// The four arrays run in pairs by index: zombieNames[i] goes with zombieDescs[i] (14 entries
	/// each), and powerUpNames[i] with powerUpDescs[i] (12 entries each).
	/// </summary>
	public string[] zombieNames;
	public string[] zombieDescs;
	public string[] powerUpNames;
	public string[] powerUpDescs;
	
	/// <summary>
	/// Awake builds new arrays each time it runs, so any values set on these fields before it are
	/// replaced.
	/// </summary>
	void Awake () {
		zombieNames = new string[] {"",
			"Walker", "Power-up Zombie", "Type 21", "Type 31", "Type 22", "Type 32", "Type 42",
			"Type 52", "Chapter 3 Walker", "Type 23", "Type 33", "Type 43", "Type 53"};
		// The "\n" in each text starts a new line when shown. Entry 1 is the chapter 1 and 2
		// walker and entry 9 the chapter 3 one, so both carry the same closing lines.
		zombieDescs = new string[] {"",
			"The common zombie of\nchapters 1 and 2\nRuns up to you, stays\nat your side, then bites",
			"Never attacks\nDrops a power-up\nwhen killed\nOne melee slash kills it",
			"First seen in 1-1-4\nComes in two looks",
			"First seen in 1-2-1\nComes in two looks",
			"First seen in 2-1-1",
			"First seen in 2-1-3",
			"First seen in 2-2-1",
			"First seen in 2-2-5",
			"The common zombie of\nchapter 3\nRuns up to you, stays\nat your side, then bites",
			"First seen in 3-1-1",
			"First seen in 3-1-2",
			"First seen in 3-1-4\nComes in two looks",
			"First seen in 3-2-3"};
		
		powerUpNames = new string[] {"",
			"Health", "Damage Boost",
			"Speed Boost", "Speed Boost II", "Speed Boost III",
			"Distraction", "Distraction II", "Distraction III",
			"Bomb", "Bomb II", "Bomb III"};
		// Each kind's three levels sit next to each other, so level L of a kind is at its first
		// index + L - 1. For example, Bomb III is at 9 + 2 = 11.
		powerUpDescs = new string[] {"",
			"Restores 20 health\nAt full health it\ngives 200 gold instead",
			"Doubles your bullet\ndamage for 10 s",
			"Run 50% faster\nfor 1.5 s", "Run 50% faster\nfor 2 s", "Run 50% faster\nfor 2.5 s",
			"Draws zombies away\nLevel 1", "Draws zombies away\nLevel 2", "Draws zombies away\nLevel 3",
			"Blows up zombies\nLevel 1", "Blows up zombies\nLevel 2", "Blows up zombies\nLevel 3"};
	}
}
