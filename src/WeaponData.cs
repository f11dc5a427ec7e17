/*
 * Holds the stat block for every weapon tier in one array built in Awake, so other scripts can
 * read it from their Start onward. Entry 0 is all zeros, and entries 1 to 16 form four groups of
 * four tiers in which damage and the displayed ratings climb tier by tier. In each group the first
 * three tiers carry a coin price (none for the very first weapon). The fourth tier has a coin
 * price of 0 and a premium price instead.
 */
using UnityEngine;

public class WeaponData : MonoBehaviour {
	
	public string[] weaponName;
    public string[] weaponType;

    /// <summary>
    /// A value type, so copying an entry out of stats and changing the copy leaves the array
    /// untouched.
    /// </summary>
    public struct WeaponStats
    {
        public float weaponDamage;
        public float weaponAcc;
        public float weaponCooldown;
        // bulletType = 0 (normal), 1 (shotgun), 2 (cluster), 3 (flash)
        public int weaponBulletType;
        // mode = 1 (slow), 2 (burst 5), 3 (burst 10)
        public int weaponMode;
        public int weaponMaxAmmo;
        public float weaponReload;
        public int weaponShowDamage;
        /// <summary>
        /// The weaponShow fields are small whole-number ratings kept apart from the real values;
        /// for example, entry 5 shows 7 for bullets while its max ammo is 30.
        /// </summary>
        public int weaponShowBullets;
        public int weaponShowReloadSpeed;
        public int weaponShowFireRate;
        public int weaponPrice;
        public int weaponPremPrice;

        /// <summary>
        /// Parameter order differs from field order: maxAmmo and reload come before cooldown and
        /// accuracy. For stats[6], 8.0f is damage, 40 is max ammo, 1.25f is reload, 0.13f is
        /// cooldown and 100.0f is accuracy.
        /// </summary>
        public WeaponStats(float damage, int maxAmmo, float reload, float cooldown, float accuracy, int type, int mode,
            int showDmg, int showBullets, int showReloadSpeed, int showFireRate, int price, int premium)
        {
            this.weaponDamage = damage;
            this.weaponMaxAmmo = maxAmmo;
            this.weaponReload = reload;
            this.weaponCooldown = cooldown;
            this.weaponAcc = accuracy;
            this.weaponBulletType = type;
            this.weaponMode = mode;
            this.weaponShowDamage = showDmg;
            this.weaponShowBullets = showBullets;
            this.weaponShowReloadSpeed = showReloadSpeed;
            this.weaponShowFireRate = showFireRate;
            this.weaponPrice = price;
            this.weaponPremPrice = premium;
        }
    };

    public WeaponStats[] stats;

    void Awake()
    {
        InitializeStats();
    }

    void InitializeStats()
    {
        // Seventeen slots so that the tier groups start at index 1 after the zero entry.
        stats = new WeaponStats[17];

        stats[0] = new WeaponStats(0.0f, 0, 0f, 0f, 0.0f, 0, 0, 0, 0, 0, 0, 0, 0);

        stats[1] = new WeaponStats(10.0f, 10, 0.75f, 0.3f, 100.0f, 0, 0, 2, 2, 8, 5, 0, 0);
        stats[2] = new WeaponStats(15.0f, 12, 0.5f, 0.3f, 100.0f, 0, 0, 3, 3, 9, 5, 20000, 0);
        stats[3] = new WeaponStats(20.0f, 15, 0.25f, 0.3f, 100.0f, 0, 0, 4, 4, 10, 5, 40000, 0);
        stats[4] = new WeaponStats(25.0f, 20, 0.25f, 0.3f, 100.0f, 0, 0, 5, 5, 10, 5, 0, 10);

        stats[5] = new WeaponStats(6.0f, 30, 1.25f, 0.15f, 100.0f, 0, 0, 1, 7, 5, 8, 7500, 0);
        stats[6] = new WeaponStats(8.0f, 40, 1.25f, 0.13f, 100.0f, 0, 0, 2, 8, 5, 9, 30000, 0);
        stats[7] = new WeaponStats(10.0f, 50, 1.25f, 0.1f, 100.0f, 0, 0, 3, 9, 5, 10, 60000, 0);
        stats[8] = new WeaponStats(12.0f, 60, 1.25f, 0.1f, 100.0f, 0, 0, 4, 10, 5, 10, 0, 12);

        // This group is the only one with bullet type 1 and non-zero modes, reaching mode 3 at its
        // two top tiers.
        stats[9] = new WeaponStats(13.0f, 10, 1.0f, 1.0f, 100.0f, 1, 1, 5, 3, 5, 2, 25000, 0);
        stats[10] = new WeaponStats(18.0f, 10, 1.0f, 0.90f, 100.0f, 1, 2, 7, 3, 5, 3, 50000, 0);
        stats[11] = new WeaponStats(23.0f, 10, 1.0f, 0.80f, 100.0f, 1, 3, 9, 3, 5, 4, 100000, 0);
        stats[12] = new WeaponStats(25.0f, 10, 1.0f, 0.70f, 100.0f, 1, 3, 10, 3, 5, 5, 0, 15);

        stats[13] = new WeaponStats(25.0f, 5, 1.25f, 1.00f, 100.0f, 2, 0, 7, 1, 3, 2, 40000, 0);
        stats[14] = new WeaponStats(30.0f, 5, 1.25f, 1.00f, 100.0f, 3, 0, 8, 1, 4, 2, 80000, 0);
        stats[15] = new WeaponStats(35.0f, 5, 1.0f, 1.00f, 100.0f, 4, 0, 9, 1, 5, 2, 150000, 0);
        stats[16] = new WeaponStats(40.0f, 5, 1.0f, 1.00f, 100.0f, 4, 0, 10, 1, 6, 2, 0, 20);
    }
}
