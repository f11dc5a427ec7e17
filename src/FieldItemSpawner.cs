/*
 * Spawns the pickups, obstacles, clouds and cosmetic items that appear as the player runs, timed
 * by the player's run distance rather than by clock time. Start reads chapter, level and stage
 * from the level controller and builds lookup tables indexed by them. Start also registers
 * OnLevelStart for the "StartLevel" message. That handler turns the spawn flags on and starts the
 * polling coroutine, and for chapter 3 level 1 it also starts the cart coroutine. Each spawn path
 * instantiates a prefab picked from the Inspector arrays by an index stored in those tables.
 */
using UnityEngine;
using System.Collections;

public class FieldItemSpawner : MonoBehaviour {
	[HideInInspector]
	public GameObject objPlayer;
	public GameObject objLevel;
	public GameObject[] powerUpFood;	//Kumpulan berbagai prefab food
	public GameObject[] powerUpDrink;	//Kumpulan berbagai prefab drink
	public GameObject[] objObstacle;	//Kumpulan berbagai prefab obstacle
	public GameObject[] objCosmetic;	//Kumpulan berbagai prefab item kosmetik
	public GameObject objCloud;			//Prefab cloud
	/// <summary>
	/// Only instantiated by SpawnBasementCart, which runs only when chapter is 3, level is 1 and
	/// stage is below 5.
	/// </summary>
	public GameObject basementCart;		//Spawner basement cart saat berada di C3L1

	/// <summary>
	/// Copied from LevelController in Start. Every table here is filled only for chapter 1 to 3,
	/// level 1 to 3 and stage 1 to 5, so other values reach default entries.
	/// </summary>
	public int chapter;		//Berdasarkan informasi dari level controller
	public int level;
	public int stage;

	/// <summary>
	/// Index into spawnPosX, 0 to 9, written by SpawnFood and SpawnDrink only when they actually
	/// pick a new slot.
	/// </summary>
	public int lastSpawnPosX;	//Untuk menghindari spawn food/drink di posisi yang sama berulang
	/// <summary>
	/// Start overwrites any Inspector value with ten lanes, from -50 to 40 in steps of 10.
	/// </summary>
	public float[] spawnPosX;	//Posisi spawner untuk food/drink, dapat diubah sewaktu-sewaktu

	public int lastSpawnedObst;	//Untuk menghindari spawn obstacle yang sama dua kali berulang
	/// <summary>
	/// Index of the one slot in the current obstacle pattern that gets a food or drink pickup
	/// instead of an obstacle.
	/// </summary>
	public int randomPowerUp;		//Untuk menentukan lokasi power-up dalam obstacle pattern
	/// <summary>
	/// Number of the five pattern slots used per obstacle wave; 0 for chapter 1 level 1 stage 1, up
	/// to 5 later.
	/// </summary>
	public int maxObstAmt;		//Jumlah obstacle tetap berdasarkan level, diambil dari maxObstList
	/// <summary>
	/// First pattern slot of the wave's contiguous window of maxObstAmt slots.
	/// </summary>
	public int randomStarter;	//Untuk membantu membuat variasi pola obstacle

	/// <summary>
	/// Scratch value shared by the food and drink roll; it is overwritten on each roll.
	/// </summary>
	[HideInInspector]
	public float randomizerFloat;
	[HideInInspector]
	public int randomizerInt;

	//Statistik spawning berdasarkan stage
	//Jumlah maksimal obstacle yang dapat muncul
	public int[,,] maxObstList;
	
	public bool spawnActive;	//Jika true, spawner berjalan
	public bool spawnFood;		//Jika true, food dapat muncul
	public bool spawnDrink;		//Jika true, drink dapat muncul
	public bool spawnObst;		//Jika true, obstacle dapat muncul
	public bool spawnCloud;		//Jika true, decorative cloud muncul
	public bool spawnCosmetic;	//Jika true, item kosmetik dapat muncul
	/// <summary>
	/// Start overwrites this with weights 30, 30, 20, 15 and 5 that sum to 100. They are read as
	/// cumulative thresholds against a roll in [0, 100].
	/// </summary>
	public float[] spawnRatio;	//Bagaimana besar proporsi suatu food/drink tertentu yang spawn
	
	/// <summary>
	/// Run distance at the last power-up check that passed, not at a confirmed spawn.
	/// </summary>
	public float lastPowerUp;			//Variabel ini untuk mencegah power-up yang spawn terlalu rapat
	public float lastObst;				//Variabel ini untuk mencegah obstacle yang spawn terlalu rapat
	public float lastCloud;				//Variabel ini untuk mencegah cloud yang spawn terlalu rapat
	public float lastCosmetic;			//Variabel ini untuk mencegah kosmetik yang spawn terlalu rapat
	/// <summary>
	/// Run distance at the last cart spawn; reset in SpawnBasementCart before its loop.
	/// </summary>
	public float lastBasementCart;

	public float powerUpCooldown;	//Variabel ini untuk menentukan jarak antara pick-up yang spawn
	public float obstCooldown;		//Variabel ini untuk menentukan jarak antara obstacle yang spawn
	public float cloudCooldown;		//Variabel ini untuk menentukan jarak antara cloud yang spawn
	public float cosmeticCooldown;	//Variabel ini untuk menentukan jarak antara kosmetik yang spawn
	/// <summary>
	/// Distance gap between carts, jittered by up to half its value in either direction.
	/// </summary>
	public float basementCartCooldown;	//Spawn chance/frequency untuk C3L1

	/// <summary>
	/// The third index is the pattern type 1 to 5; higher slots stay default. Rebuilt often, so the
	/// RandomObst and Random.Range values inside change between waves.
	/// </summary>
	private PatternList[,,] listPattern;	//Pola obstacle per chapter, level dan tipe pola
	private ItemList[,,] listItem;			//Daftar food/drink per chapter, level dan stage
	private CosmeticList[,,] listCosmetic;	//Daftar kosmetik per chapter, level dan stage
	
	/// <summary>
	/// Tag lookups happen here so Start can use objLevel and the coroutines can use objPlayer; both
	/// tags must exist in the scene or the later GetComponent calls fail.
	/// </summary>
	void Awake()
	{
		objPlayer = GameObject.FindGameObjectWithTag("Player Object");
		objLevel = GameObject.FindGameObjectWithTag("Level Controller");
	}

	// Use this for initialization
	void Start () 
	{
		// Must run before the table lookups below, since every table is indexed by these three
		// values.
		chapter = objLevel.GetComponent<LevelController>().chapter;
		level = objLevel.GetComponent<LevelController>().level;
		stage = objLevel.GetComponent<LevelController>().stage;

		InitializePatternList();
		InitializeItemList();
		InitializeCosmeticList();
		// Must come before the next line, which reads the table this call fills.
		InitializeMaxObstList();
		maxObstAmt = maxObstList[chapter, level, stage];

		// Spawning only begins when "StartLevel" is sent; until then spawnActive stays at its
		// Inspector value.
		Messenger.AddListener("StartLevel", OnLevelStart);

		lastSpawnPosX = 0;

		// The cumulative thresholds used in TimedFieldItemSpawner are 30, 60, 80 and 95. For
		// example, a roll of 72 falls below 80 but not 60, so it selects item type 2.
		spawnRatio = new float[5];
		spawnRatio [0] = 30;
		spawnRatio [1] = 30;
		spawnRatio [2] = 20;
		spawnRatio [3] = 15;
		spawnRatio [4] = 5;

		spawnPosX = new float[10];
		for (int i = 0; i < 10; i++)
		{
			// i = 0 gives -50 and i = 9 gives 40.
			spawnPosX[i] = i * 10 - 50;
		}
	}

	void OnLevelStart()
	{
		// Guards against a second start. After the first call spawnActive is true, so later
		// messages do nothing and no second coroutine is started.
		if (!this.spawnActive)
		{
			// The key is checked before removal so the call is made only while the event is
			// registered.
			if (Messenger.eventTable.ContainsKey("StartLevel"))
				Messenger.RemoveListener("StartLevel", OnLevelStart);
		
			this.spawnActive = true;
			this.spawnFood = true;
			// With drinks off, only the 20% food branch of each passed power-up check can spawn
			// anything.
			this.spawnDrink = false;

			if (chapter == 1 && level == 1 && stage == 1)
				spawnObst = false;
			else
				spawnObst = false;
			
			// Clouds appear only in chapters 1 and 2.
			if (chapter < 3)
				spawnCloud = true;
			else
				spawnCloud = false;
			
			spawnCosmetic = false;
			
			// The cooldowns are passed by value, so changing the fields after this call does not
			// affect the running loop.
			StartCoroutine(TimedFieldItemSpawner (powerUpCooldown, obstCooldown, cloudCooldown, cosmeticCooldown));

			// The cart coroutine runs independently and keeps going even if spawnActive later
			// turns false.
			if (chapter == 3 && level == 1 && stage < 5)
				StartCoroutine(SpawnBasementCart());
		}
	}
	
	/// <summary>
	/// Polls every 0.1 seconds while spawnActive is true. Each spawn kind passes when the distance
	/// run since its last pass exceeds its delay minus a fresh random jitter of up to half the
	/// delay. For example, with delay 20, last 100 and runDistance 115, the gap is 15, so the
	/// jitter must exceed 5, which is a 25% chance per poll. Spawns can come as soon as 0.5 times
	/// the delay.
	/// </summary>
	IEnumerator TimedFieldItemSpawner(float powerUpDelay, float obstDelay, float cloudDelay, float cosmeticDelay)
	{
		//Hack agar spawning segera dapat dilakukan tanpa delay saat start game
		lastPowerUp = objPlayer.GetComponent<PlayerController>().runDistance - powerUpDelay;
		// Setting each "last" value one full delay back makes the first poll's gap exactly the
		// delay, so a spawn passes on roughly any positive jitter.
		lastObst = objPlayer.GetComponent<PlayerController>().runDistance - obstDelay;
		lastCloud = objPlayer.GetComponent<PlayerController>().runDistance - cloudDelay;
		lastCosmetic = objPlayer.GetComponent<PlayerController>().runDistance - cosmeticDelay;
		
		while (this.spawnActive)
		{
			// The first checks happen one poll after the coroutine starts.
			yield return new WaitForSeconds (0.1f);
			
			if (objPlayer.GetComponent<PlayerController>().runDistance - powerUpDelay + Random.Range(-powerUpDelay * 0.5f, powerUpDelay * 0.5f) > lastPowerUp)
			{
				lastPowerUp = objPlayer.GetComponent<PlayerController>().runDistance;
				// Each passed check spawns food 20% of the time and otherwise goes to the drink
				// branch; the timer resets in both cases.
				if (Random.value < 0.2f)
				{
					if (spawnFood == true)
					{
						randomizerFloat = Random.value * 100;
						// The else-if chain walks the cumulative ratio thresholds; a roll of 95 or
						// more lands on type 4.
						if (randomizerFloat < spawnRatio[0])
							SpawnFood (chapter, level, stage, 0, lastSpawnPosX);
						else if (randomizerFloat < spawnRatio[0] + spawnRatio[1])
							SpawnFood (chapter, level, stage, 1, lastSpawnPosX);
						else if (randomizerFloat < spawnRatio[0] + spawnRatio[1] + spawnRatio[2])
							SpawnFood (chapter, level, stage, 2, lastSpawnPosX);
						else if (randomizerFloat < spawnRatio[0] + spawnRatio[1] + spawnRatio[2] + spawnRatio[3])
							SpawnFood (chapter, level, stage, 3, lastSpawnPosX);
						else 
							SpawnFood (chapter, level, stage, 4, lastSpawnPosX);
					}
				}
				
				else
				{
					if (spawnDrink == true)
					{
						randomizerFloat = Random.value * 100;
						if (randomizerFloat < spawnRatio[0])
							SpawnDrink (chapter, level, stage, 0, lastSpawnPosX);
						else if (randomizerFloat < spawnRatio[0] + spawnRatio[1])
							SpawnDrink (chapter, level, stage, 1, lastSpawnPosX);
						else if (randomizerFloat < spawnRatio[0] + spawnRatio[1] + spawnRatio[2])
							SpawnDrink (chapter, level, stage, 2, lastSpawnPosX);
						else if (randomizerFloat < spawnRatio[0] + spawnRatio[1] + spawnRatio[2] + spawnRatio[3])
							SpawnDrink (chapter, level, stage, 3, lastSpawnPosX);
						else 
							SpawnDrink (chapter, level, stage, 4, lastSpawnPosX);
					}
				}
			}
			
			if (spawnObst == true)
			{
				// Same jittered distance test as the power-ups, run only while obstacles are
				// enabled.
				if (objPlayer.GetComponent<PlayerController>().runDistance - obstDelay + Random.Range(-obstDelay * 0.5f, obstDelay * 0.5f) > lastObst)
				{
					lastObst = objPlayer.GetComponent<PlayerController>().runDistance;
			
					// The integer Random.Range excludes its upper bound, so this draws type 1 to
					// 4. SpawnObstacle may bump a repeat up to 5.
					SpawnObstacle(chapter, level, stage, Random.Range(1, 5));
				}
				
				// Runs on every poll while obstacles are on, so each wave reads freshly rolled
				// RandomObst choices and random X positions.
				InitializePatternList();
			}
			
			if (spawnCloud == true)
			{
				if (objPlayer.GetComponent<PlayerController>().runDistance - cloudDelay + Random.Range(-cloudDelay * 0.5f, cloudDelay * 0.5f) > lastCloud)
				{
					lastCloud = objPlayer.GetComponent<PlayerController>().runDistance;
		
					// Cloud X ranges over ±120 at a fixed height of 200 and a depth of 300, wider
					// than the item lanes.
					Instantiate( objCloud, new Vector3(Random.Range(-120f, 120f), 200, 300), Quaternion.identity);
				}
			}
			
			if (spawnCosmetic == true)
			{
				if (objPlayer.GetComponent<PlayerController>().runDistance - cosmeticDelay + Random.Range(-cosmeticDelay * 0.5f, cosmeticDelay * 0.5f) > lastCosmetic)
				{	
					lastCosmetic = objPlayer.GetComponent<PlayerController>().runDistance;
			
					//instantiate cosmetic item
					randomizerInt = Random.Range(1, 6);
		
					// The index 1 to 5 is used as a stage index into listCosmetic, not as the
					// current stage. Stage 1 entries hold item 1 and the rest hold item 2, so
					// about 20% of cosmetics use item 1. Their X was fixed once when the list was
					// built in Start.
					Instantiate( objCosmetic[listCosmetic[chapter, level, randomizerInt].itemCosmetic], new Vector3(listCosmetic[chapter, level, randomizerInt].itemX, -100, 80), Quaternion.identity);
				}
			}
		}
	}
	
	/// <summary>
	/// Random.value lies in [0, 1], so the floor of value × 9.9 gives 0 to 9. A roll equal to last
	/// skips the spawn for this check rather than rerolling.
	/// </summary>
	private void SpawnFood(int ch, int lvl, int stg, int type, int last)
	{
		//latest posX is absolutely different from the last spawnpoint
		randomizerInt = Mathf.FloorToInt(Random.value * 9.9f);
		if (randomizerInt != last)
		{
			lastSpawnPosX = randomizerInt;
			// listItem stores a prefab index per type, for example 1 or 2. A null prefab slot is
			// skipped, but the lane is still recorded as used.
			if (powerUpFood[listItem[ch, lvl, stg].itemFood[type]] != null)
				Instantiate (powerUpFood[listItem[ch, lvl, stg].itemFood[type]], new Vector3(spawnPosX[randomizerInt], -99, 100), Quaternion.identity);
		
		}
	}

	/// <summary>
	/// Same lane logic as SpawnFood, using the drink columns of listItem and the powerUpDrink
	/// prefabs.
	/// </summary>
	private void SpawnDrink(int ch, int lvl, int stg, int type, int last)
	{
		//latest posX is absolutely different from the last spawnpoint
		randomizerInt = Mathf.FloorToInt(Random.value * 9.9f);
		if (randomizerInt != last)
		{
			lastSpawnPosX = randomizerInt;
			if (powerUpDrink[listItem[ch, lvl, stg].itemDrink[type]] != null)
				Instantiate (powerUpDrink[listItem[ch, lvl, stg].itemDrink[type]], new Vector3(spawnPosX[randomizerInt], -99, 100), Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Builds one wave from pattern type for this chapter and level. It first avoids repeating the
	/// previous type, then uses a random contiguous window of maxObstAmt of the pattern's five
	/// slots.
	/// </summary>
	private void SpawnObstacle(int ch, int lvl, int stg, int type)
	{
		// A repeated type is bumped by one. For example, last 3 and draw 3 becomes 4, and last 4
		// and draw 4 becomes 5.
		if (type != lastSpawnedObst)
		{
			lastSpawnedObst = type;
		}
		
		else if (type != 5)
		{
			type = type + 1;
			lastSpawnedObst = type;
		}
		
		// The integer range excludes its upper bound. With maxObstAmt 3 the start is 0 or 1, so
		// the window covers slots 0–2 or 1–3.
		randomStarter = Random.Range(0, 5 - maxObstAmt);
		// Picks one slot inside the window to hold a pickup.
		randomPowerUp = Random.Range(randomStarter, randomStarter + maxObstAmt);
			
		for (int i = randomStarter; i < randomStarter + maxObstAmt; i++)
		{
			if (i == randomPowerUp)
			{
				// The pickup is food 25% of the time and drink otherwise. Its prefab comes from
				// the type-1 item column, so types 1 to 5 map to columns 0 to 4. World Y is -Z -
				// 100 and world Z is Z + 100. For example, pattern Z 20 gives (x, -120, 120).
				if (Random.value < 0.25f)
					Instantiate (powerUpFood[listItem[ch, lvl, stg].itemFood[type - 1]], new Vector3(listPattern[ch, lvl, type].patternX[i], -listPattern[ch, lvl, type].patternZ[i] - 100, listPattern[ch, lvl, type].patternZ[i] + 100), Quaternion.identity);
				
				else 
					Instantiate (powerUpDrink[listItem[ch, lvl, stg].itemDrink[type - 1]], new Vector3(listPattern[ch, lvl, type].patternX[i], -listPattern[ch, lvl, type].patternZ[i] - 100, listPattern[ch, lvl, type].patternZ[i] + 100), Quaternion.identity);
			}
			
			else if (objObstacle[listPattern[ch, lvl, type].patternObst[i]] != null)
			{
				// Each obstacle slot whose prefab is not null appears with 80% chance, so a wave
				// can show fewer than maxObstAmt obstacles.
				if (Random.value < 0.8f)
					Instantiate (objObstacle[listPattern[ch, lvl, type].patternObst[i]], new Vector3(listPattern[ch, lvl, type].patternX[i], -listPattern[ch, lvl, type].patternZ[i] - 100, listPattern[ch, lvl, type].patternZ[i] + 100), Quaternion.identity);
			}
		}
	}

	/// <summary>
	/// Uses the same jittered distance rule as TimedFieldItemSpawner but polls once a second and
	/// never stops on its own.
	/// </summary>
	private IEnumerator SpawnBasementCart()
	{
		lastBasementCart = objPlayer.GetComponent<PlayerController>().runDistance - basementCartCooldown;
		
		while (true)
		{
			yield return new WaitForSeconds (1);
			if (objPlayer.GetComponent<PlayerController>().runDistance - basementCartCooldown + Random.Range(-basementCartCooldown * 0.5f, basementCartCooldown * 0.5f) > lastBasementCart)
			{
				lastBasementCart = objPlayer.GetComponent<PlayerController>().runDistance;
				// The cart appears on the left at X -50 or on the right at X 49, with equal
				// chance.
				if (Random.value < 0.5f)
					Instantiate (basementCart, new Vector3(-50, 100, -100), Quaternion.identity);
				else
					Instantiate (basementCart, new Vector3(49, 100, -100), Quaternion.identity);
			}
		}
	}

	//Pola obstacle: (indeks obstacle, posisi X, posisi Z) x 5
	private void InitializePatternList()
	{
		// Index 0 of each dimension is never filled. Only pattern types 1 to 5 are set for
		// chapters 1 to 3 and levels 1 to 3.
		listPattern = new PatternList[4, 4, 11];

		//Chapter 1 Level 1
		listPattern[1, 1, 1] = new PatternList(1, 40, 20,		3, -50, 30,		RandomObst(9, 10), -40, 0,		RandomObst(9, 10), 40, 0,		RandomObst(9, 10), -20, 100);
		// Each row is five triples of obstacle prefab index, X and Z. RandomObst picks between two
		// indices at build time.
		listPattern[1, 1, 2] = new PatternList(1, -40, 100,		3, 50, 60,		RandomObst(9, 10), -20, 0,		RandomObst(9, 10), 40, 120,		RandomObst(9, 10), 20, 40);
		listPattern[1, 1, 3] = new PatternList(1, 40, 80,		RandomObst(9, 10), -30, 120,	RandomObst(9, 10), 40, 0,		RandomObst(9, 10), -40, 20,		RandomObst(9, 10), -20, 30);
		listPattern[1, 1, 4] = new PatternList(3, 50, 35,		RandomObst(9, 10), -30, 120,	RandomObst(9, 10), 40, 0,		RandomObst(9, 10), 40, 40,		RandomObst(9, 10), -20, 80);
		listPattern[1, 1, 5] = new PatternList(1, 0, 120,		3, -50, 35,		3, 40, 60,		RandomObst(9, 10), -40, 20,		RandomObst(9, 10), 40, 0);

		//Chapter 1 Level 2
		listPattern[1, 2, 1] = new PatternList(RandomObst(1, 2), 40, 90,	RandomObst(1, 2), -45, 0,	RandomObst(1, 2), 5, 50,	5, 80, 120,		RandomObst(9, 10), -20, 50);
		listPattern[1, 2, 2] = new PatternList(RandomObst(1, 2), 0, 0,		RandomObst(1, 2), 40, 90,	RandomObst(1, 2), 40, 100,	5, -30, 100,	13, -20, 40);
		listPattern[1, 2, 3] = new PatternList(RandomObst(1, 2), 30, 40,	RandomObst(1, 2), -40, 15,	5, 30, 0,		7, 45, 90,		7, 25, 80);
		listPattern[1, 2, 4] = new PatternList(RandomObst(1, 2), -10, 40,	RandomObst(1, 2), 50, 50,	7, -40, 0,		RandomObst(9, 10), 20, 20,	RandomObst(9, 10), 30, 100);
		listPattern[1, 2, 5] = new PatternList(RandomObst(1, 2), -35, 80,	5, -20, 0,		RandomObst(1, 2), 15, 45,	7, 0, 100,		13, 20, 30);

		//Chapter 1 Level 3
		listPattern[1, 3, 1] = new PatternList(RandomObst(1, 2), -40, 40,	RandomObst(1, 2), 20, 20,	RandomObst(1, 2), 10, 40,	RandomObst(5, 6), -30, 80,	RandomObst(5, 6), 40, 0);
		listPattern[1, 3, 2] = new PatternList(RandomObst(1, 2), 30, 70,	RandomObst(1, 2), -50, 40,	RandomObst(1, 2), 40, 90,	RandomObst(5, 6), 0, 100,	RandomObst(9, 10), -20, 0);
		listPattern[1, 3, 3] = new PatternList(RandomObst(1, 2), 50, 0,		RandomObst(1, 2), -10, 60,	RandomObst(5, 6), -40, 90,	RandomObst(5, 6), 30, 100,	RandomObst(9, 10), 20, 40);
		listPattern[1, 3, 4] = new PatternList(RandomObst(1, 2), -40, 65,	RandomObst(1, 2), 20, 50,	RandomObst(5, 6), 10, 40,	RandomObst(5, 6), -40, 0,	RandomObst(5, 6), 40, 80);
		listPattern[1, 3, 5] = new PatternList(RandomObst(1, 2), -45, 40,	RandomObst(1, 2), 35, 80,	RandomObst(5, 6), 10, 0,	RandomObst(5, 6), -5, 80,	RandomObst(9, 10), -20, 100);

		//Chapter 2 Level 1
		listPattern[2, 1, 1] = new PatternList(RandomObst(16, 18), 20, 20,	RandomObst(16, 18), -45, 0,	RandomObst(16, 18), 40, 50,	RandomObst(19, 20), 10, 70,	RandomObst(19, 21), -40, 95);
		listPattern[2, 1, 2] = new PatternList(RandomObst(16, 18), 0, 0,	RandomObst(16, 18), -30, 40,	RandomObst(16, 18), 15, 65,	RandomObst(19, 20), 40, 80,	RandomObst(19, 21), 20, 50);
		listPattern[2, 1, 3] = new PatternList(RandomObst(16, 18), -35, 0,	RandomObst(16, 18), 20, 15,	RandomObst(16, 18), -40, 100,	RandomObst(19, 20), -25, 80,	RandomObst(19, 21), 40, 70);
		listPattern[2, 1, 4] = new PatternList(RandomObst(16, 18), -10, 80,	RandomObst(16, 18), -45, 35,	RandomObst(19, 21), 30, 80,	RandomObst(19, 20), 0, 0,	RandomObst(19, 21), 40, 40);
		listPattern[2, 1, 5] = new PatternList(RandomObst(16, 18), -45, 10,	RandomObst(16, 18), 10, 50,	RandomObst(19, 21), 35, 30,	RandomObst(19, 20), -40, 60,	RandomObst(19, 21), 0, 100);

		//Chapter 2 Level 2
		listPattern[2, 2, 1] = new PatternList(1, -10, 50,	RandomObst(16, 18), -50, 70,	RandomObst(17, 21), -10, 80,	RandomObst(17, 21), -20, 0,	RandomObst(17, 21), 20, 30);
		listPattern[2, 2, 2] = new PatternList(1, 40, 0,	1, 15, 60,		RandomObst(17, 21), -10, 25,	RandomObst(17, 21), -25, 90,	RandomObst(17, 21), -25, 0);
		listPattern[2, 2, 3] = new PatternList(1, -35, 15,	1, 25, 90,		RandomObst(16, 18), 30, 20,	RandomObst(16, 18), -35, 100,	RandomObst(17, 21), -20, 50);
		listPattern[2, 2, 4] = new PatternList(1, -50, 10,	1, 45, 45,		RandomObst(16, 18), 0, 70,	RandomObst(17, 21), -25, 100,	RandomObst(17, 21), -15, 0);
		listPattern[2, 2, 5] = new PatternList(1, -30, 30,	1, -20, 100,	RandomObst(17, 21), -25, 50,	RandomObst(17, 21), 20, 80,	RandomObst(17, 21), -10, 20);

		//Chapter 2 Level 3
		listPattern[2, 3, 1] = new PatternList(1, 30, 60,	1, 10, 80,		1, -25, 0,		RandomObst(19, 22), 40, 20,	RandomObst(19, 22), -10, 50);
		listPattern[2, 3, 2] = new PatternList(1, -40, 0,	1, 10, 35,		RandomObst(19, 22), 0, 45,	RandomObst(19, 22), 35, 20,	RandomObst(19, 22), -20, 70);
		listPattern[2, 3, 3] = new PatternList(1, -50, 60,	1, 15, 80,		RandomObst(19, 22), 45, 35,	RandomObst(19, 22), -30, 0,	RandomObst(19, 22), -15, 40);
		listPattern[2, 3, 4] = new PatternList(1, 30, 15,	1, -50, 25,		1, -20, 60,		RandomObst(19, 22), 35, 50,	RandomObst(19, 22), 5, 0);
		listPattern[2, 3, 5] = new PatternList(1, -20, 0,	RandomObst(19, 22), -5, 90,	RandomObst(19, 22), 30, 50,	RandomObst(19, 22), 45, 30,	RandomObst(19, 22), -35, 75);

		//Chapter 3 Level 1
		listPattern[3, 1, 1] = new PatternList(RandomObst(7, 23), -10, 50,	RandomObst(7, 23), 35, 85,	RandomObst(7, 23), 20, 95,	RandomObst(26, 28), 30, 0,	RandomObst(26, 28), -35, 15);
		listPattern[3, 1, 2] = new PatternList(RandomObst(7, 23), 25, 35,	RandomObst(7, 23), -25, 75,	RandomObst(7, 23), -35, 15,	RandomObst(26, 28), 0, 50,	RandomObst(26, 28), -15, 25);
		listPattern[3, 1, 3] = new PatternList(RandomObst(7, 23), -35, 40,	RandomObst(7, 23), 0, 20,	RandomObst(26, 28), 20, 70,	RandomObst(26, 28), 35, 20,	RandomObst(26, 28), -25, 60);
		listPattern[3, 1, 4] = new PatternList(RandomObst(26, 28), 0, 0,	RandomObst(26, 28), -25, 35,	RandomObst(26, 28), 35, 55,	RandomObst(26, 28), 20, 80,	RandomObst(26, 28), -35, 85);
		listPattern[3, 1, 5] = new PatternList(RandomObst(26, 28), 35, 0,	RandomObst(26, 28), 5, 20,	RandomObst(26, 28), 25, 95,	RandomObst(26, 28), -25, 0,	RandomObst(26, 28), -35, 15);

		//Chapter 3 Level 2
		listPattern[3, 2, 1] = new PatternList(RandomObst(23, 25), -55, 10,	RandomObst(23, 25), 50, 60,	RandomObst(7, 27), 25, 20,	RandomObst(29, 30), -5, 85,	RandomObst(31, 33), -40, 50);
		listPattern[3, 2, 2] = new PatternList(RandomObst(23, 25), 30, 40,	RandomObst(23, 25), 15, 30,	RandomObst(7, 27), -10, 0,	RandomObst(29, 30), -35, 70,	RandomObst(31, 33), 40, 100);
		listPattern[3, 2, 3] = new PatternList(RandomObst(23, 25), 45, 80,	RandomObst(23, 25), 30, 0,	RandomObst(7, 27), -45, 50,	RandomObst(29, 30), -25, 25,	RandomObst(29, 30), 10, 60);
		listPattern[3, 2, 4] = new PatternList(RandomObst(23, 25), -25, 45,	RandomObst(23, 25), -30, 55,	RandomObst(23, 25), -55, 70,	RandomObst(23, 25), -45, 30,	RandomObst(31, 33), 20, 30);
		listPattern[3, 2, 5] = new PatternList(RandomObst(23, 25), 30, 30,	RandomObst(7, 27), 45, 50,	RandomObst(29, 30), -45, 70,	RandomObst(29, 30), -15, 80,	RandomObst(31, 33), -15, 10);

		//Chapter 3 Level 3
		listPattern[3, 3, 1] = new PatternList(RandomObst(23, 24), -50, 35,	RandomObst(23, 24), -45, 40,	RandomObst(23, 24), -55, 50,	RandomObst(27, 31), 20, 50,	RandomObst(32, 33), -20, 0);
		listPattern[3, 3, 2] = new PatternList(RandomObst(23, 24), 40, 50,	RandomObst(23, 24), 35, 65,	RandomObst(23, 24), 45, 70,	RandomObst(32, 33), -35, 80,	RandomObst(32, 33), 20, 15);
		// Here the X positions are rolled too, so this pattern's layout differs each time the list
		// is rebuilt.
		listPattern[3, 3, 3] = new PatternList(RandomObst(23, 24), Random.Range(5f, 15f), 80,
		                                       RandomObst(23, 24), Random.Range(10f, 20f), 65,
		                                       RandomObst(23, 24), Random.Range(5f, 15f), 55,
		                                       RandomObst(23, 24), Random.Range(15f, 25f), 45,
		                                       RandomObst(32, 33), -35, 30);
		// The four leading obstacles can land anywhere within ±50 in X, and only the last slot is
		// fixed.
		listPattern[3, 3, 4] = new PatternList(RandomObst(23, 24), Random.Range(-50f, 50f), 70,
		                                       RandomObst(23, 24), Random.Range(-50f, 50f), 50,
		                                       RandomObst(23, 24), Random.Range(-50f, 50f), 45,
		                                       RandomObst(23, 24), Random.Range(-50f, 50f), 25,
		                                       RandomObst(27, 31), 0, 0);
		listPattern[3, 3, 5] = new PatternList(RandomObst(23, 24), Random.Range(-50f, 50f), 75,
		                                       RandomObst(23, 24), Random.Range(-50f, 50f), 55,
		                                       RandomObst(23, 24), Random.Range(-50f, 50f), 30,
		                                       RandomObst(23, 24), Random.Range(-50f, 50f), 15,
		                                       RandomObst(23, 24), Random.Range(-50f, 50f), 0);
	}

	//Memilih salah satu dari dua obstacle secara acak
	private int RandomObst(int obst1, int obst2)
	{
		// Random.value below 0.5 returns the first index, so each is picked about half the time.
		if (Random.value < 0.5f)
			return obst1;
		return obst2;
	}

	//Daftar food/drink: (food x 5, drink x 5)
	private void InitializeItemList()
	{
		// Built only once in Start. Values are 1-based indices into powerUpFood and powerUpDrink,
		// ranging from 1 to 5, so those arrays must be at least that long.
		listItem = new ItemList[4, 4, 6];

		listItem[1, 1, 1] = new ItemList(1, 1, 1, 1, 1,	1, 1, 1, 1, 1);
		listItem[1, 1, 2] = new ItemList(1, 1, 1, 1, 1,	1, 1, 1, 1, 1);
		listItem[1, 1, 3] = new ItemList(1, 1, 1, 2, 2,	1, 1, 1, 2, 2);
		listItem[1, 1, 4] = new ItemList(1, 1, 1, 2, 2,	1, 1, 1, 2, 2);
		listItem[1, 1, 5] = new ItemList(1, 1, 1, 2, 2,	1, 1, 1, 2, 2);

		listItem[1, 2, 1] = new ItemList(1, 1, 1, 2, 2,	1, 1, 1, 2, 2);
		listItem[1, 2, 2] = new ItemList(1, 1, 1, 2, 2,	1, 1, 1, 2, 2);
		listItem[1, 2, 3] = new ItemList(1, 1, 2, 2, 2,	1, 1, 2, 2, 2);
		listItem[1, 2, 4] = new ItemList(1, 1, 2, 2, 2,	1, 1, 2, 2, 2);
		listItem[1, 2, 5] = new ItemList(1, 1, 2, 2, 3,	1, 1, 2, 2, 3);

		listItem[1, 3, 1] = new ItemList(1, 1, 2, 2, 3,	1, 1, 2, 2, 3);
		listItem[1, 3, 2] = new ItemList(1, 1, 2, 2, 3,	1, 1, 2, 2, 3);
		listItem[1, 3, 3] = new ItemList(1, 1, 2, 3, 3,	1, 1, 2, 3, 3);
		listItem[1, 3, 4] = new ItemList(1, 1, 2, 3, 3,	1, 1, 2, 3, 3);
		listItem[1, 3, 5] = new ItemList(1, 1, 2, 3, 3,	1, 1, 2, 3, 3);

		listItem[2, 1, 1] = new ItemList(2, 2, 3, 3, 3,	2, 2, 3, 3, 3);
		listItem[2, 1, 2] = new ItemList(2, 2, 3, 3, 3,	2, 2, 3, 3, 3);
		listItem[2, 1, 3] = new ItemList(2, 2, 3, 3, 3,	2, 2, 3, 3, 3);
		listItem[2, 1, 4] = new ItemList(2, 2, 3, 3, 4,	2, 2, 3, 3, 4);
		listItem[2, 1, 5] = new ItemList(2, 2, 3, 3, 4,	2, 2, 3, 3, 4);

		listItem[2, 2, 1] = new ItemList(2, 2, 3, 3, 4,	2, 2, 3, 3, 4);
		listItem[2, 2, 2] = new ItemList(2, 2, 3, 3, 4,	2, 2, 3, 3, 4);
		listItem[2, 2, 3] = new ItemList(2, 2, 3, 3, 4,	2, 2, 3, 3, 4);
		listItem[2, 2, 4] = new ItemList(2, 2, 3, 3, 4,	2, 2, 3, 3, 4);
		listItem[2, 2, 5] = new ItemList(2, 2, 3, 4, 4,	2, 2, 3, 3, 4);

		listItem[2, 3, 1] = new ItemList(2, 2, 3, 4, 4,	2, 2, 3, 4, 4);
		listItem[2, 3, 2] = new ItemList(2, 2, 3, 4, 4,	2, 2, 3, 4, 4);
		listItem[2, 3, 3] = new ItemList(2, 3, 3, 4, 4,	2, 2, 3, 4, 4);
		listItem[2, 3, 4] = new ItemList(2, 3, 3, 4, 4,	2, 2, 3, 4, 4);
		listItem[2, 3, 5] = new ItemList(2, 3, 3, 4, 4,	2, 2, 3, 4, 4);

		listItem[3, 1, 1] = new ItemList(3, 3, 3, 4, 4,	3, 3, 3, 4, 4);
		listItem[3, 1, 2] = new ItemList(3, 3, 3, 4, 4,	3, 3, 3, 4, 4);
		listItem[3, 1, 3] = new ItemList(3, 3, 3, 4, 4,	3, 3, 3, 4, 4);
		listItem[3, 1, 4] = new ItemList(3, 3, 4, 4, 4,	3, 3, 4, 4, 4);
		listItem[3, 1, 5] = new ItemList(3, 3, 4, 4, 4,	3, 3, 4, 4, 4);

		listItem[3, 2, 1] = new ItemList(3, 3, 4, 4, 5,	3, 3, 4, 4, 5);
		listItem[3, 2, 2] = new ItemList(3, 3, 4, 4, 5,	3, 3, 4, 4, 5);
		listItem[3, 2, 3] = new ItemList(3, 3, 4, 4, 5,	3, 3, 4, 4, 5);
		listItem[3, 2, 4] = new ItemList(3, 3, 4, 4, 5,	3, 3, 4, 4, 5);
		listItem[3, 2, 5] = new ItemList(3, 3, 4, 4, 5,	3, 3, 4, 4, 5);

		listItem[3, 3, 1] = new ItemList(3, 3, 4, 4, 5,	3, 3, 4, 4, 5);
		listItem[3, 3, 2] = new ItemList(3, 3, 4, 4, 5,	3, 3, 4, 4, 5);
		listItem[3, 3, 3] = new ItemList(3, 3, 4, 4, 5,	3, 3, 4, 4, 5);
		listItem[3, 3, 4] = new ItemList(3, 3, 4, 4, 5,	3, 3, 4, 4, 5);
		listItem[3, 3, 5] = new ItemList(3, 3, 4, 4, 5,	3, 3, 4, 4, 5);
	}

	//Kosmetik: stage 1 memakai item 1, stage lain item 2, posisi X acak
	private void InitializeCosmeticList()
	{
		// Built once in Start, so each entry's random X stays fixed for the whole level.
		listCosmetic = new CosmeticList[4, 4, 6];

		for (int ch = 1; ch <= 3; ch++)
		{
			for (int lvl = 1; lvl <= 3; lvl++)
			{
				for (int stg = 1; stg <= 5; stg++)
				{
					// A stage 1 entry gets item 1 and every other stage gets item 2. X is drawn
					// from -40 to 40.
					listCosmetic[ch, lvl, stg] = new CosmeticList(stg == 1 ? 1 : 2, Random.Range(-40f, 40f));
				}
			}
		}
	}

	private void InitializeMaxObstList()
	{
		// Read only once in Start to set maxObstAmt. Every fifth stage drops back to 2, and
		// chapter 1 level 1 stage 1 has 0.
		maxObstList = new int[4, 4, 6];

		maxObstList[1, 1, 1] = 0;
		maxObstList[1, 1, 2] = 2;
		maxObstList[1, 1, 3] = 2;
		maxObstList[1, 1, 4] = 2;
		maxObstList[1, 1, 5] = 2;

		maxObstList[1, 2, 1] = 3;
		maxObstList[1, 2, 2] = 3;
		maxObstList[1, 2, 3] = 3;
		maxObstList[1, 2, 4] = 3;
		maxObstList[1, 2, 5] = 2;

		maxObstList[1, 3, 1] = 3;
		maxObstList[1, 3, 2] = 3;
		maxObstList[1, 3, 3] = 3;
		maxObstList[1, 3, 4] = 3;
		maxObstList[1, 3, 5] = 2;

		maxObstList[2, 1, 1] = 3;
		maxObstList[2, 1, 2] = 3;
		maxObstList[2, 1, 3] = 3;
		maxObstList[2, 1, 4] = 3;
		maxObstList[2, 1, 5] = 2;

		maxObstList[2, 2, 1] = 3;
		maxObstList[2, 2, 2] = 3;
		maxObstList[2, 2, 3] = 4;
		maxObstList[2, 2, 4] = 4;
		maxObstList[2, 2, 5] = 2;

		maxObstList[2, 3, 1] = 4;
		maxObstList[2, 3, 2] = 4;
		maxObstList[2, 3, 3] = 4;
		maxObstList[2, 3, 4] = 4;
		maxObstList[2, 3, 5] = 2;

		maxObstList[3, 1, 1] = 4;
		maxObstList[3, 1, 2] = 4;
		maxObstList[3, 1, 3] = 5;
		maxObstList[3, 1, 4] = 5;
		maxObstList[3, 1, 5] = 2;

		maxObstList[3, 2, 1] = 5;
		maxObstList[3, 2, 2] = 5;
		maxObstList[3, 2, 3] = 5;
		maxObstList[3, 2, 4] = 5;
		maxObstList[3, 2, 5] = 2;

		maxObstList[3, 3, 1] = 5;
		maxObstList[3, 3, 2] = 5;
		maxObstList[3, 3, 3] = 5;
		maxObstList[3, 3, 4] = 5;
		maxObstList[3, 3, 5] = 2;
	}

	
	/// <summary>
	/// Three parallel five-element arrays, where slot i of each describes one obstacle. Because
	/// they are arrays, copies of the struct share the same data.
	/// </summary>
	public struct PatternList
	{
		public int[]	patternObst;
		public float[]  patternX;
		public float[]	patternZ;
		
		/// <summary>
		/// Arguments arrive in obstacle, X, Z order per slot and are split into the three arrays by
		/// position.
		/// </summary>
		public PatternList(int obst1, float x1, float z1, int obst2, float x2, float z2, int obst3, float x3, float z3, int obst4, float x4, float z4, int obst5, float x5, float z5)
		{
			patternObst = new int[5];
			patternX = new float[5];
			patternZ = new float[5];
			
			patternObst[0] = obst1;
			patternObst[1] = obst2;
			patternObst[2] = obst3;
			patternObst[3] = obst4;
			patternObst[4] = obst5;
			
			patternX[0] = x1;
			patternX[1] = x2;
			patternX[2] = x3;
			patternX[3] = x4;
			patternX[4] = x5;

			patternZ[0] = z1;
			patternZ[1] = z2;
			patternZ[2] = z3;
			patternZ[3] = z4;
			patternZ[4] = z5;
		}
	}
	/// <summary>
	/// itemFood and itemDrink are indexed by item type 0 to 4, chosen from spawnRatio or from an
	/// obstacle pattern's type.
	/// </summary>
	public struct ItemList
	{
		public int[]	itemFood;
		public int[]	itemDrink;
		
		public ItemList(int food1, int food2, int food3, int food4,int food5, int drink1, int drink2, int drink3, int drink4, int drink5)
		{
			itemFood = new int[5];
			itemDrink = new int[5];
			
			itemFood[0] = food1;
			itemFood[1] = food2;
			itemFood[2] = food3;
			itemFood[3] = food4;
			itemFood[4] = food5;
			
			itemDrink[0] = drink1;
			itemDrink[1] = drink2;
			itemDrink[2] = drink3;
			itemDrink[3] = drink4;
			itemDrink[4] = drink5;
		}
	}
	/// <summary>
	/// Holds the prefab index into objCosmetic and the X position used when spawning.
	/// </summary>
	public struct CosmeticList
	{
		public int		itemCosmetic;
		public float	itemX;
		
		public CosmeticList(int item, float x)
		{
			itemCosmetic = item;
			itemX = x;
		}
	}
}
