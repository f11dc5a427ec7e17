using UnityEngine;
using System.Collections;

public class EnemySpawner : MonoBehaviour {
	[HideInInspector] public GameObject	objPlayer;
	public GameObject					objPopUp;
	public GameObject					gameData;
	
	public GameObject[]			walkers;					// Holds "walkers" - all walking mobs
	public GameObject			thisEnemy;					// Selected enemy to spawn
	
	[HideInInspector]	public float	randomizer;				// USED TO RANDOMLY ASSIGN ALL ATTRIBUTES OF SPAWNED ENEMIES
	[HideInInspector]	public int		chapter;
	[HideInInspector]	public int		level;
	[HideInInspector]	public int		stage;
	public				bool			isEndless;
	public				int				wave;

	public int			enemyAmt;					// Holds total amount of enemies in game
	
	public int			spawnMode;					// Modes: 0, OFF - 1, ON - 2, LEVEL COMPLETE
	public int			spawnRate;					// Spawning only starts while this is above zero
	
	public float		minSpawnDelay;				// RANGE: Holds minimum default time to pass before spawning another set of enemies in one go
	public float		maxSpawnDelay;				// RANGE: Holds maximum default time to pass before spawning another set of enemies in one go
	
	public float[]		minSpawnDelays;				// RANGE: Holds minimum default time to pass before spawning another set of enemies in one go
	public float[]		maxSpawnDelays;				// RANGE: Holds maximum default time to pass before spawning another set of enemies in one go
	
	[HideInInspector]	public float	lastSpawnPosX;	// Stores random x position of randomEnemy
	[HideInInspector]	public float[]	spawnPosX;// MODIFIER: X position of where enemies are spawned - AUTOMATED
	public				float			spawnPosY;// MODIFIER: Y position of where enemies are spawned
	[HideInInspector]	public float[]	spawnRatio;	// CATEGORY: Holds the spawn percentages for the 4 types of enemies
	
	public bool			bossIsSpawned;				// Holds whether the boss has been spawned
	public bool			spawnPopUp;
	public float		lastPopUp;
	public bool			spawnPowerUp;
	public float		lastPowerUp;
	public float		powerUpCooldown;
	public bool			reverse;
	public bool			isDream;

	public EnemyList[,]	list;

	public int			first;						// Holds the type the first enemies spawned
	public float		firstMin;					// RANGE: Holds minimum default time to pass before spawning another set of first enemies
	public float		firstMax;					// RANGE: Holds maximum default time to pass before spawning another set of first enemies
	
	public int			second;						// Holds the type for second enemies spawned
	public float		secondMin;					// RANGE: Holds minimum default time to pass before spawning another set of second enemies
	public float		secondMax;					// RANGE: Holds maximum default time to pass before spawning another set of second enemies
	
	public int			third;						// Holds the type for third enemies spawned
	public float		thirdMin;					// RANGE: Holds minimum default time to pass before spawning another set of third enemies
	public float		thirdMax;					// RANGE: Holds maximum default time to pass before spawning another set of third enemies
	
	public int			fourth;						// Holds the type for fourth enemies spawned
	public float		fourthMin;					// RANGE: Holds minimum default time to pass before spawning another set of fourth enemies
	public float		fourthMax;					// RANGE: Holds maximum default time to pass before spawning another set of fourth enemies
		
	public float		popUpCooldown;				// RANGE: Holds maximum default time to pass before spawning another pop up object
	public int			boss;						// Holds the boss type
	public int			enemyMaxAmt;
	
	public float		lastSpawn;
	// Has Method To Read Level Info Collected And Assign It To Above Varibles

	void Awake() {
		objPlayer = GameObject.FindGameObjectWithTag("Player Object");
		gameData = GameObject.FindGameObjectWithTag("Game Data");
	}
	
	void Start () {
		Debug.Log("Enemy Spawner");
		reverse = gameData.GetComponent<GameData>().reverse;
		
		Messenger.AddListener("EndDream", OnEndDream);
		Messenger.AddListener("StartEnemySpawner", OnStartEnemySpawner);
		
		InitializeEnemyList();
		
		GetLevelInfo();
		
		enemyAmt = 0;
		spawnRate = 1;
		lastSpawnPosX = 0;
		bossIsSpawned = false;

		if (gameData.GetComponent<GameData>().controlType < 3) {
			spawnPosX = new float [8];
			
			for (int i = 0; i < 8; i++) {
				spawnPosX[i] = i * 10.0f - 40.0f;
			}
		}
		else {
			spawnPosX = new float [5];
			spawnPosX[0] = -50.0f;
			spawnPosX[1] = -25.0f;
			spawnPosX[2] = 0.0f;
			spawnPosX[3] = 25.0f;
			spawnPosX[4] = 50.0f;
		}

		if (popUpCooldown <= 0.0f) {
			spawnPopUp = false;
		}
		else {
			spawnPopUp = true;
		}
				
		if (chapter == 1 && level == 1 && stage < 3) {			// No PowerUps in the first stages
			spawnPowerUp = false;
		}
		else {
			spawnPowerUp = true;
		}
		powerUpCooldown = 15.0f - gameData.GetComponent<GameData>().upgradeLevels[8] * 3;
		spawnPosY = 120.0f;
		
Debug.Log("Enemy Spawner 2");
	}

	void OnStop() {
		spawnMode = 0;
		CoroutineManager.DestroyAllCoroutines();
	}
	
	void FixedUpdate() {
		CountEnemy();
	}
	
	void OnStartEnemySpawner() {
		if (spawnRate > 0) {
			spawnMode = 1;
			
			if (isEndless) {
				StartCoroutine(EndlessEnemySpawner(0));
				StartCoroutine(EndlessEnemySpawner(1));
				StartCoroutine(EndlessEnemySpawner(2));
				StartCoroutine(EndlessEnemySpawner(3));
				StartCoroutine(EndlessEnemySpawner(4));
				StartCoroutine(EndlessEnemySpawner(5));
			}
			else {
				StartCoroutine(IndividualEnemySpawner(0, minSpawnDelays[0], maxSpawnDelays[0]));
				StartCoroutine(IndividualEnemySpawner(1, minSpawnDelays[1], maxSpawnDelays[1]));
				StartCoroutine(IndividualEnemySpawner(2, minSpawnDelays[2], maxSpawnDelays[2]));
				StartCoroutine(IndividualEnemySpawner(3, minSpawnDelays[3], maxSpawnDelays[3]));
			}
			
			StartCoroutine(PopUpSpawner());
			StartCoroutine(PowerUpSpawner());
		}
	}

	void OnEnemySpawn() {
		enemyAmt += 1;
	}

	void OnEnemyDead() {
		enemyAmt -= 1;
		
		if (enemyAmt < 0) {
			enemyAmt = 0;
		}
	}
	
	void OnEndDream() {
		enemyMaxAmt = 30;
		isDream = true;
		StartCoroutine(DreamEndSpawner());
	}
	
	IEnumerator DreamEndSpawner() {
		while (isDream == true) {
			int random = Random.Range(1, 4);
			switch (random) {
			case 1:
				SpawnEnemy(1);
				break;
				
			case 2:
				SpawnEnemy(21);
				break;
				
			case 3:
				SpawnEnemy(31);
				break;
			}
			yield return new WaitForSeconds(0.25f);
		}
	}

	void CountEnemy() {			// Counts number of enemies on screen every fixed update
		enemyAmt = GameObject.FindGameObjectsWithTag("Enemy Object").Length;
	}	

	void InitializeEnemyList() {
		list = new EnemyList[4, 16];
		
		list[1, 1] = new EnemyList(
							1, 3f, 5f, 
							1, 3f, 5f, 
							0, 0f, 0f, 
							0, 0f, 0f, 
							0.0f, 0, 3);
		list[1, 2] = new EnemyList(
							1, 3f, 5f, 
							1, 3f, 5f, 
							1, 5f, 7f, 
							0, 0f, 0f, 
							0f, 0, 5);
		list[1, 3] = new EnemyList(
							1, 3f, 5f, 
							1, 3f, 5f, 
							1, 5f, 7f, 
							1, 7f, 9f, 
							0f, 0, 7);
		list[1, 4] = new EnemyList(
							1, 3f, 5f, 
							1, 3f, 5f, 
							21, 5f, 7f, 
							0, 0f, 0f, 
							0f, 0, 5);
		list[1, 5] = new EnemyList(
							1, 3f, 5f, 
							1, 3f, 5f, 
							21, 5f, 7f, 
							21, 7f, 9f, 
							0f, 0, 7);
		list[1, 6] = new EnemyList(
							1, 2f, 4f, 
							1, 3f, 5f, 
							31, 5f, 7f, 
							0, 0f, 0f, 
							0f, 0, 5);
		list[1, 7] = new EnemyList(
							1, 2f, 4f, 
							1, 3f, 5f, 
							31, 5f, 7f, 
							31, 7f, 9f, 
							0f, 0, 7);
		list[1, 8] = new EnemyList(
							1, 2f, 4f, 
							1, 3f, 5f, 
							21, 5f, 7f, 
							31, 5f, 7f, 
							0f, 0, 7);
		list[1, 9] = new EnemyList(
							1, 2f, 4f, 
							1, 3f, 5f, 
							1, 5f, 7f, 
							0, 0f, 0f, 
							15f, 0, 5);
		list[1, 10] = new EnemyList(
							1, 2f, 4f, 
							1, 3f, 5f, 
							21, 5f, 7f, 
							31, 5f, 7f, 
							15f, 0, 7);
		list[1, 11] = new EnemyList(
							1, 1f, 3f, 
							1, 2f, 4f, 
							1, 3f, 5f, 
							0, 0f, 0f, 
							15f, 0, 5);
		list[1, 12] = new EnemyList(
							1, 1f, 3f, 
							1, 2f, 4f, 
							1, 3f, 5f, 
							1, 5f, 7f, 
							10f, 0, 7);
		list[1, 13] = new EnemyList(
							1, 1f, 3f, 
							1, 2f, 4f, 
							21, 4f, 6f, 
							21, 4f, 6f, 
							10f, 0, 7);
		list[1, 14] = new EnemyList(
							1, 1f, 3f, 
							1, 2f, 4f, 
							31, 4f, 6f, 
							31, 4f, 6f, 
							10f, 0, 7);
		list[1, 15] = new EnemyList(
							1, 1f, 3f, 
							1, 2f, 4f, 
							21, 3f, 5f, 
							31, 3f, 5f, 
							10f, 0, 7);
		
		list[2, 1] = new EnemyList(
							1, 1f, 2f, 
							1, 2f, 4f, 
							22, 3f, 5f, 
							0, 0f, 0f, 
							0f, 0, 9);
		list[2, 2] = new EnemyList(
							1, 1f, 2f, 
							1, 2f, 4f, 
							22, 3f, 5f, 
							22, 4f, 6f, 
							10f, 0, 12);
		list[2, 3] = new EnemyList(
							1, 1f, 2f, 
							1, 2f, 4f, 
							32, 3f, 5f, 
							0, 0f, 0f, 
							0f, 0, 9);
		list[2, 4] = new EnemyList(
							1, 1f, 2f, 
							1, 2f, 4f, 
							32, 3f, 5f, 
							32, 4f, 6f, 
							10f, 0, 12);
		list[2, 5] = new EnemyList(
							1, 1f, 2f, 
							1, 2f, 4f, 
							22, 3f, 5f, 
							32, 3f, 5f, 
							10f, 0, 12);
		list[2, 6] = new EnemyList(
							1, 1f, 2f, 
							1, 2f, 4f, 
							42, 3f, 5f, 
							0, 0f, 0f, 
							0f, 0, 12);
		list[2, 7] = new EnemyList(
							1, 1f, 2f, 
							1, 2f, 4f, 
							22, 3f, 5f, 
							42, 3f, 5f, 
							10f, 0, 12);
		list[2, 8] = new EnemyList(
							1, 1f, 2f, 
							1, 2f, 4f, 
							32, 3f, 5f, 
							42, 3f, 5f, 
							10f, 0, 12);
		list[2, 9] = new EnemyList(
							1, 1f, 2f, 
							22, 2f, 4f, 
							32, 3f, 5f, 
							42, 3f, 5f, 
							10f, 0, 12);
		list[2, 10] = new EnemyList(
							1, 1f, 2f, 
							6, 2f, 4f, 
							52, 3f, 5f, 
							0, 0f, 0f, 
							10f, 0, 12);
		list[2, 11] = new EnemyList(
							1, 1f, 2f, 
							6, 2f, 4f, 
							22, 3f, 5f, 
							52, 3f, 5f, 
							10f, 0, 12);
		list[2, 12] = new EnemyList(
							1, 1f, 2f, 
							6, 2f, 4f, 
							32, 3f, 5f, 
							52, 3f, 5f, 
							10f, 0, 12);
		list[2, 13] = new EnemyList(
							1, 1f, 2f, 
							6, 2f, 4f, 
							42, 3f, 5f, 
							52, 3f, 5f, 
							10f, 0, 12);
		list[2, 14] = new EnemyList(
							6, 2f, 3f, 
							22, 3f, 5f, 
							32, 3f, 5f, 
							52, 3f, 5f, 
							10f, 0, 12);
		list[2, 15] = new EnemyList(
							6, 2f, 3f, 
							52, 2f, 4f, 
							52, 3f, 5f, 
							52, 4f, 6f, 
							10f, 0, 7);
		
		list[3, 1] = new EnemyList(
							6, 2f, 3f, 
							23, 2f, 4f, 
							23, 3f, 5f, 
							0, 0f, 0f, 
							10f, 0, 12);
		list[3, 2] = new EnemyList(
							6, 2f, 3f, 
							33, 2f, 4f, 
							33, 3f, 5f, 
							0, 0f, 0f, 
							10f, 0, 12);
		list[3, 3] = new EnemyList(
							6, 2f, 3f, 
							23, 2f, 4f, 
							33, 3f, 5f, 
							0, 0f, 0f, 
							10f, 0, 12);
		list[3, 4] = new EnemyList(
							6, 2f, 3f, 
							23, 2f, 4f, 
							33, 1f, 5f, 
							43, 3f, 5f, 
							10f, 0, 15);
		list[3, 5] = new EnemyList(
							6, 2f, 3f, 
							43, 2f, 3f, 
							43, 2f, 4f, 
							43, 3f, 5f, 
							10f, 0, 15);
		list[3, 6] = new EnemyList(
							6, 1f, 3f, 
							6, 2f, 4f, 
							23, 2f, 4f, 
							43, 3f, 5f, 
							10f, 0, 15);
		list[3, 7] = new EnemyList(
							6, 1f, 3f, 
							6, 2f, 4f, 
							33, 2f, 4f, 
							43, 3f, 5f, 
							10f, 0, 15);
		list[3, 8] = new EnemyList(
							6, 1f, 3f, 
							6, 2f, 4f, 
							43, 2f, 4f, 
							53, 3f, 5f, 
							10f, 0, 15);
		list[3, 9] = new EnemyList(
							6, 1f, 3f, 
							23, 1f, 3f, 
							43, 2f, 4f, 
							53, 3f, 5f, 
							10f, 0, 15);
		list[3, 10] = new EnemyList(
							6, 1f, 3f, 
							33, 1f, 3f, 
							43, 2f, 4f, 
							53, 3f, 5f, 
							10f, 0, 15);
		list[3, 11] = new EnemyList(
							6, 1f, 2f, 
							23, 1f, 3f, 
							33, 2f, 4f, 
							43, 3f, 5f, 
							10f, 0, 15);
		list[3, 12] = new EnemyList(
							6, 1f, 2f, 
							23, 1f, 3f, 
							33, 2f, 4f, 
							53, 3f, 5f, 
							10f, 0, 15);
		list[3, 13] = new EnemyList(
							6, 1f, 2f, 
							33, 1f, 3f, 
							43, 2f, 4f, 
							53, 3f, 5f, 
							10f, 0, 15);
		list[3, 14] = new EnemyList(
							23, 1f, 3f, 
							33, 1f, 3f, 
							43, 2f, 4f, 
							53, 3f, 5f, 
							10f, 0, 15);
		list[3, 15] = new EnemyList(
							6, 2f, 4f, 
							6, 3f, 5f, 
							23, 6f, 8f, 
							33, 7f, 9f, 
							20f, 1, 7);
	}
	
	public void GetLevelInfo() {
		minSpawnDelays = new float[4];
		maxSpawnDelays = new float[4];
		
		chapter = GetComponent<LevelController>().chapter;		// Stores the current chapter
		level = GetComponent<LevelController>().level;
		stage = GetComponent<LevelController>().stage;
		isEndless = GetComponent<LevelController>().isEndless;
		
		first = list[chapter, (level - 1) * 5 + stage].enemyFirst;
		minSpawnDelays[0] = list[chapter, (level - 1) * 5 + stage].enemyFirstMin;
		maxSpawnDelays[0] = list[chapter, (level - 1) * 5 + stage].enemyFirstMax;
		
		second = list[chapter, (level - 1) * 5 + stage].enemySecond;
		minSpawnDelays[1] = list[chapter, (level - 1) * 5 + stage].enemySecondMin;
		maxSpawnDelays[1] = list[chapter, (level - 1) * 5 + stage].enemySecondMax;
		
		third = list[chapter, (level - 1) * 5 + stage].enemyThird;
		minSpawnDelays[2] = list[chapter, (level - 1) * 5 + stage].enemyThirdMin;
		maxSpawnDelays[2] = list[chapter, (level - 1) * 5 + stage].enemyThirdMax;
		
		fourth = list[chapter, (level - 1) * 5 + stage].enemyFourth;
		minSpawnDelays[3] = list[chapter, (level - 1) * 5 + stage].enemyFourthMin;
		maxSpawnDelays[3] = list[chapter, (level - 1) * 5 + stage].enemyFourthMax;
		
		popUpCooldown = list[chapter, (level - 1) * 5 + stage].enemyPopUpCD;
		
		boss = list[chapter, (level - 1) * 5 + stage].enemyBoss;
		
		enemyMaxAmt = list[chapter, (level - 1) * 5 + stage].enemyMaxAmt;
	}
	
	IEnumerator TimedEnemySpawner(float delay) {
		lastSpawn = Time.time - delay;
		lastPopUp = Time.time - popUpCooldown;
		lastPowerUp = Time.time - powerUpCooldown;
		
		while (spawnMode > 0) {
			yield return new WaitForSeconds(0.1f);

			if (Time.time - delay > lastSpawn) {
				lastSpawn = Time.time;

				if (spawnMode == 1) {							// Spawn Enemies
					randomizer = Random.value * 100;
					if (randomizer < spawnRatio[0]) {
						SpawnEnemy(first);
					}
					else if (randomizer < spawnRatio[0] + spawnRatio[1]) {
						SpawnEnemy(second);
					}
					else if (randomizer < spawnRatio[0] + spawnRatio[1] + spawnRatio[2]) {
						SpawnEnemy(third);
					}
					else if (randomizer < spawnRatio[0] + spawnRatio[1] + spawnRatio[2] + spawnRatio[3]) {
						SpawnEnemy(fourth);
					}
				}
				else if(spawnMode == 2 && enemyAmt <= 0) {			// Level Complete
					if (boss <= 0) {
						spawnMode = 0;
						Debug.Log("Level Complete");
						GetComponent<LevelController>().OnLevelComplete();
					}
				}
				
				RandomizeDelay();
			}
		}
	}
	
	IEnumerator IndividualEnemySpawner(int type, float min, float max) {
		if (boss > 0 && bossIsSpawned == false) {			// Boss Level
			SpawnBoss(boss);
		}

		while (spawnMode == 1) {
			yield return new WaitForSeconds(Random.Range(min, max));
			
			if (spawnMode == 1) {							// Spawn Enemies
				if (type == 0) {
					SpawnEnemy(first);
				}
				if (type == 1) {
					SpawnEnemy(second);
				}
				if (type == 2) {
					SpawnEnemy(third);
				}
				if (type == 3) {
					SpawnEnemy(fourth);
				}
			}
		}
	}
	
	IEnumerator EndlessEnemySpawner(int type) {
		while (spawnMode == 1) {
			wave = GetComponent<LevelController>().wave;
			float min = 0f;
			float max = 0f;
			
			switch (type) {
			case  0:
				min = 4.0f - wave;
				if (min < 0.1f) {
					min = 0.1f;
				}
				
				max = 6.0f - wave;
				if (max < 0.5f) {
					max = 0.5f;
				}
				break;
			
			case 1:
				min = 4.0f - wave;
				if (min < 0.1f) {
					min = 0.1f;
				}
				
				max = 6.0f - wave;
				if (max < 0.5f) {
					max = 0.5f;
				}
				break;
			
			case 2:
				min = 6.0f - wave;
				if (min < 0.1f) {
					min = 0.1f;
				}
				
				max = 8.0f - wave;
				if (max < 1.0f) {
					max = 1.0f;
				}
				break;
			
			case 3:
				min = 6.0f - wave;
				if (min < 0.1f) {
					min = 0.1f;
				}
				
				max = 8.0f - wave;
				if (max < 1.0f) {
					max = 1.0f;
				}
				break;
			
			case 4:
				min = 8 - wave;
				if (min < 1.0f) {
					min = 1.0f;
				}
				
				max = 10.0f - wave;
				if (max < 1.5f) {
					max = 1.5f;
				}
				break;
			
			case 5:
				min = 8.0f - wave;
				if (min < 1.0f) {
					min = 1.0f;
				}
				
				max = 10.0f - wave;
				if (max < 1.5f) {
					max = 1.5f;
				}
				break;
			}
			
			enemyMaxAmt = 4 + wave;
			if (enemyMaxAmt > 15) {
				enemyMaxAmt = 15;
			}
			
			yield return new WaitForSeconds(Random.Range(min, max));
			
			if (spawnMode == 1) {							// Spawn Enemies
				if (chapter == 1) {
					if (type == 0) {
						SpawnEnemy(1);
					}
					if (type == 1) {
						SpawnEnemy(1);
					}
					if (type == 2) {
						SpawnEnemy(21);
					}
					if (type == 3) {
						SpawnEnemy(31);
					}
					if (type == 4) {
						SpawnEnemy(21);
					}
					if (type == 5) {
						SpawnEnemy(31);
					}
				}
				else if (chapter == 2) {
					if (type == 0) {
						SpawnEnemy(1);
					}
					if (type == 1) {
						SpawnEnemy(1);
					}
					if (type == 2) {
						SpawnEnemy(22);
					}
					if (type == 3) {
						SpawnEnemy(32);
					}
					if (type == 4) {
						SpawnEnemy(42);
					}
					if (type == 5) {
						SpawnEnemy(52);
					}
				}
				else if (chapter == 3) {
					if (type == 0) {
						SpawnEnemy(6);
					}
					if (type == 1) {
						SpawnEnemy(6);
					}
					if (type == 2) {
						SpawnEnemy(23);
					}
					if (type == 3) {
						SpawnEnemy(33);
					}
					if (type == 4) {
						SpawnEnemy(43);
					}
					if (type == 5) {
						SpawnEnemy(53);
					}
				}
			}
		}
	}

	void RandomizeDelay() {
		randomizer = Random.Range(minSpawnDelay, maxSpawnDelay);
		if (randomizer < 0.1f) {
			randomizer = 0.1f;
		}
	}
	
	void SpawnEnemy(int type) {		// Spawn enemy, giving the type as a parameter
		if (enemyAmt < enemyMaxAmt) {
			switch (type) {
			case 1:
				randomizer = Random.value * 100;
				if (randomizer < 30) {
					type = 11;
				}
				else if (randomizer < 60) {
					type = 12;
				}
				else if (randomizer < 75) {
					type = 13;
				}
				else if (randomizer < 90) {
					type = 14;
				}
				else if (randomizer < 95) {
					type = 11;
				}
				else {
					type = 12;
				}
				break;
				
			case 21:
				randomizer = Random.value;
				if (randomizer < 0.5f) {
					type = 211;
				}
				else {
					type = 212;
				}
				break;

			case 22:
				type = 221;
				break;

			case 23:
				type = 231;
				break;
			
			case 31:
				randomizer = Random.value;
				if (randomizer < 0.5f) {
					type = 311;
				}
				else {
					type = 312;
				}
				
				break;
			
			case 32:
				type = 321;
				break;
			
			case 33:
				type = 331;
				break;
						
			case 42:
				type = 421;
				break;
			
			case 43:
				randomizer = Random.value;
				if (randomizer < 0.5f) {
					type = 431;
				}
				else {
					type = 432;
				}
				break;
			
			case 52:
				type = 521;
				break;
			
			case 53:
				type = 531;
				break;
			
			case 6:
				randomizer = Random.value * 100;
				if (randomizer < 30) {
					type = 61;
				}
				else if (randomizer < 60) {
					type = 62;
				}
				else if (randomizer < 75) {
					type = 63;
				}
				else if (randomizer < 90) {
					type = 64;
				}
				else if (randomizer < 95) {
					type = 61;
				}
				else {
					type = 62;
				}

				break;
			
			}
			
			randomizer = Random.value * spawnPosX.Length;		// 0 - last spawn position
			if (Mathf.FloorToInt(randomizer) >= spawnPosX.Length) {
				randomizer = spawnPosX.Length - 1;
			}
			if (Mathf.FloorToInt(randomizer) != Mathf.FloorToInt(lastSpawnPosX)) {
				lastSpawnPosX = randomizer;
				
				if (type < 100) {
					switch (type) {
					case 11:
						thisEnemy = (GameObject)Instantiate(walkers[0], new Vector3(spawnPosX[Mathf.FloorToInt(randomizer)], spawnPosY, -spawnPosY), Quaternion.identity);
						AlterStatus(thisEnemy);
						break;
					
					case 12:
						thisEnemy = (GameObject)Instantiate(walkers[1], new Vector3(spawnPosX[Mathf.FloorToInt(randomizer)], spawnPosY, -spawnPosY), Quaternion.identity);
						AlterStatus(thisEnemy);
						break;
					
					case 13:
						thisEnemy = (GameObject)Instantiate(walkers[2], new Vector3(spawnPosX[Mathf.FloorToInt(randomizer)], spawnPosY, -spawnPosY), Quaternion.identity);
						AlterStatus(thisEnemy);
						break;
					 
					case 14:
						thisEnemy = (GameObject)Instantiate(walkers[3], new Vector3(spawnPosX[Mathf.FloorToInt(randomizer)], spawnPosY, -spawnPosY), Quaternion.identity);
						AlterStatus(thisEnemy);
						break;
						
					case 61:
						thisEnemy = (GameObject)Instantiate(walkers[4], new Vector3(spawnPosX[Mathf.FloorToInt(randomizer)], spawnPosY, -spawnPosY), Quaternion.identity);
						AlterStatus(thisEnemy);
						break;
					
					case 62:
						thisEnemy = (GameObject)Instantiate(walkers[5], new Vector3(spawnPosX[Mathf.FloorToInt(randomizer)], spawnPosY, -spawnPosY), Quaternion.identity);
						AlterStatus(thisEnemy);
						break;
					
					case 63:
						thisEnemy = (GameObject)Instantiate(walkers[6], new Vector3(spawnPosX[Mathf.FloorToInt(randomizer)], spawnPosY, -spawnPosY), Quaternion.identity);
						AlterStatus(thisEnemy);
						break;
					 
					case 64:
						thisEnemy = (GameObject)Instantiate(walkers[7], new Vector3(spawnPosX[Mathf.FloorToInt(randomizer)], spawnPosY, -spawnPosY), Quaternion.identity);
						AlterStatus(thisEnemy);
						break;
					}
				}
				else {
					thisEnemy = (GameObject)Instantiate(Resources.Load("enemies/enemy_" + type), new Vector3(spawnPosX[Mathf.FloorToInt(randomizer)], spawnPosY, -spawnPosY), Quaternion.identity);
					AlterStatus(thisEnemy);
				}
			}
		}
	}

	private void AlterStatus(GameObject obj) {
		if (isEndless == true) {
			obj.GetComponent<Enemy>().maxHealth += (wave - 1)*10;
		}
		else if (isDream == true) {
			obj.GetComponent<Enemy>().speed = 7;
			obj.GetComponent<Enemy>().power = 0;
			obj.GetComponent<Enemy>().maxHealth = 500f;
		}
	}

	void SpawnBoss(int type) {
		Instantiate(Resources.Load("enemies/enemyBoss"), new Vector3(0, spawnPosY, -spawnPosY), Quaternion.identity);
		bossIsSpawned = true;
	}

	IEnumerator PopUpSpawner() {
		while (spawnMode > 0 && spawnPopUp == true) {
			yield return new WaitForSeconds(popUpCooldown);

			if (spawnMode > 0 && spawnPopUp == true) {
				SpawnPopUp();
			}
		}
	}

	void SpawnPopUp() {
		lastPopUp = Time.time;
		Instantiate(objPopUp, new Vector3(0, 200.0f, -20), Quaternion.identity);
	}

	IEnumerator PowerUpSpawner() {
		while (spawnMode > 0 && spawnPowerUp == true) {
			yield return new WaitForSeconds(powerUpCooldown);

			if (spawnMode > 0 && spawnPowerUp == true) {
				SpawnPowerUp();
			}
		}
	}
	
	void SpawnPowerUp() {
		lastPowerUp = Time.time;
		int index = Mathf.Min(Mathf.FloorToInt(Random.value * spawnPosX.Length), spawnPosX.Length - 1);
		Instantiate(Resources.Load("enemy_powerUp"), new Vector3(spawnPosX[index], spawnPosY, -spawnPosY), Quaternion.identity);
	}

	public struct EnemyList {
		public int		enemyFirst;						// Holds the type the first enemies spawned
		public float	enemyFirstMin;					// RANGE: Holds minimum default time to pass before spawning another set of first enemies
		public float	enemyFirstMax;					// RANGE: Holds maximum default time to pass before spawning another set of first enemies
		
		public int		enemySecond;						// Holds the type for second enemies spawned
		public float	enemySecondMin;					// RANGE: Holds minimum default time to pass before spawning another set of second enemies
		public float	enemySecondMax;					// RANGE: Holds maximum default time to pass before spawning another set of second enemies
		
		public int		enemyThird;						// Holds the type for third enemies spawned
		public float	enemyThirdMin;					// RANGE: Holds minimum default time to pass before spawning another set of third enemies
		public float	enemyThirdMax;					// RANGE: Holds maximum default time to pass before spawning another set of third enemies
		
		public int		enemyFourth;						// Holds the type for fourth enemies spawned
		public float	enemyFourthMin;					// RANGE: Holds minimum default time to pass before spawning another set of fourth enemies
		public float	enemyFourthMax;					// RANGE: Holds maximum default time to pass before spawning another set of fourth enemies
		
		public float	enemyPopUpCD;					// RANGE: Holds maximum default time to pass before spawning another pop up object
		public int		enemyBoss;						// Holds the boss type
		public int		enemyMaxAmt;
		
		public EnemyList(int first, float firstMin, float firstMax, int second, float secondMin, float secondMax, int third, float thirdMin, float thirdMax, int fourth, float fourthMin, float fourthMax, float popUpCD, int boss, int maxAmt) {
			enemyFirst = first;
			enemyFirstMin = firstMin;
			enemyFirstMax = firstMax;
			
			enemySecond = second;
			enemySecondMin = secondMin;
			enemySecondMax = secondMax;
			
			enemyThird = third;
			enemyThirdMin = thirdMin;
			enemyThirdMax = thirdMax;

			enemyFourth = fourth;
			enemyFourthMin = fourthMin;
			enemyFourthMax = fourthMax;
			
			enemyPopUpCD = popUpCD;
			enemyBoss = boss;
			enemyMaxAmt = maxAmt;
		}
	}
}
