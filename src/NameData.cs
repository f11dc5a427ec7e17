/*
 * Holds the shop's item texts, built in Awake. Weapon and upgrade entries are indexed by item and
 * by the level the player owns (0 = not owned yet); the texts restate the numbers that WeaponData,
 * PlayerController, PlayerFire, PowerUpController and EnemySpawner use for that level.
 */
using UnityEngine;

/// <summary>
/// The arrays stay null until Awake runs, so a script that reads them in its own Awake may find
/// nothing. The first index is the item and the second is the owned level.
/// </summary>
public class NameData : MonoBehaviour {
	
	public string[,] weaponName;
	public string[,] weaponDesc;
	public string[,] upgradeName;
	public string[,] upgradeDesc;
	public string[] premiumName;
	public string[] premiumDesc;
	
	/// <summary>
	/// Indexed by level. The first two marks are alike, so an unowned item and its level 1 show the
	/// same name, and level 2 adds " II".
	/// </summary>
	string[] levelMarks = {"", "", " II", " III", " IV"};
	
	void Awake () {
		weaponName = new string[4,5];
		weaponDesc = new string[4,5];
		// Each call passes four texts, for levels 1 to 4. SetWeapon fills five slots from them, so
		// a call with fewer than four texts throws when it reaches level 4.
		SetWeapon(0, "Handgun",
			"Damage 10, 10 rounds\nReload 0.75 s",
			"Damage 15, 12 rounds\nReload 0.5 s",
			"Damage 20, 15 rounds\nReload 0.25 s",
			"Damage 25, 20 rounds\nReload 0.25 s\nComes with headgear");
		SetWeapon(1, "Machine Gun",
			"Damage 6, 30 rounds\nFast fire",
			"Damage 8, 40 rounds\nFaster fire",
			"Damage 10, 50 rounds\nFastest fire",
			"Damage 12, 60 rounds\nFastest fire\nComes with headgear");
		SetWeapon(2, "Shotgun",
			"6 pellets of damage 13\n10 shells",
			"6 pellets of damage 18\n10 shells, faster fire",
			"6 pellets of damage 23\n10 shells, faster fire",
			"6 pellets of damage 25\n10 shells, fastest fire\nComes with headgear");
		SetWeapon(3, "Launcher",
			"Damage 25, 5 rounds\nOne shot a second",
			"Damage 30, 5 rounds\nOne shot a second",
			"Damage 35, 5 rounds\nExplosive rounds",
			"Damage 40, 5 rounds\nExplosive rounds\nComes with headgear");
		
		// Upgrades have levels 0 to 3. Unlike weapons, level 0 has a text of its own that tells
		// what not owning the upgrade means.
		upgradeName = new string[9,4];
		upgradeDesc = new string[9,4];
		SetUpgrade(0, "Health", "Max health 40", "Max health 60", "Max health 80", "Max health 100");
		SetUpgrade(1, "Strafe Speed", "You cannot\nmove sideways", "Sideways speed 1", "Sideways speed 2", "Sideways speed 3");
		SetUpgrade(2, "Power-up Slots", "No slots\nfor power-ups", "Holds 1 power-up", "Holds 2 power-ups", "Holds 3 power-ups");
		SetUpgrade(3, "Melee", "No melee attack",
			"Slash the zombies\nnear you\nReady every 10 s",
			"Slash the zombies\nnear you\nReady every 8 s",
			"Slash the zombies\nnear you\nReady every 6 s");
		SetUpgrade(4, "Speed Boost", "A power-up that\nmakes you run faster\nAlso brings health\nand damage power-ups",
			"Run 50% faster\nfor 1.5 s", "Run 50% faster\nfor 2 s", "Run 50% faster\nfor 2.5 s");
		SetUpgrade(5, "Distraction", "A power-up that\ndraws zombies away",
			"Draws zombies away\nLevel 1", "Draws zombies away\nLevel 2", "Draws zombies away\nLevel 3");
		SetUpgrade(6, "Bomb", "A power-up that\nblows up zombies",
			"Blows up zombies\nLevel 1", "Blows up zombies\nLevel 2", "Blows up zombies\nLevel 3");
		// All three owned levels of piercing share one text, so only the name mark shows the
		// level.
		SetUpgrade(7, "Piercing Bullets", "Bullets stop at\nthe first zombie",
			"Bullets go through\nzombies", "Bullets go through\nzombies", "Bullets go through\nzombies");
		SetUpgrade(8, "More Power-ups", "A power-up zombie\nevery 15 s",
			"A power-up zombie\nevery 12 s", "A power-up zombie\nevery 9 s", "A power-up zombie\nevery 6 s");
		
		// premiumName and premiumDesc are parallel: the same index names and describes one pack,
		// four in all.
		premiumName = new string[] {"10 Diamonds", "25 Diamonds", "60 Diamonds", "5000 Gold"};
		premiumDesc = new string[] {"Buy 10 diamonds\nfor $0.99", "Buy 25 diamonds\nfor $1.99", "Buy 60 diamonds\nfor $3.99", "Trade 1 diamond\nfor 5000 gold"};
	}
	
	// Level 0 (not owned) shows the first level's text.
	void SetWeapon (int type, string name, params string[] descs) {
		for (int i = 0; i < 5; i++) {
			weaponName[type, i] = name + levelMarks[i];
			// Level i shows text i-1, and level 0 falls back to index 0. For example, Handgun
			// levels 0 and 1 both get the damage 10 text, and level 4 gets the damage 25 text.
			weaponDesc[type, i] = descs[i > 0 ? i - 1 : 0];
		}
	}
	
	/// <summary>
	/// index must be 0 to 8, and descs must hold four texts, one for each level 0 to 3, or the
	/// array access throws.
	/// </summary>
	void SetUpgrade (int index, string name, params string[] descs) {
		for (int i = 0; i < 4; i++) {
			upgradeName[index, i] = name + levelMarks[i];
			upgradeDesc[index, i] = descs[i];
		}
	}
}
