/*
 * Spawns obstacle warnings ahead of the player as they run. Start copies chapter, level and stage
 * from GameData, fills the lookup tables, and picks a cooldown and trap chance from column
 * (level-1)*5+stage; spawning begins only when StartObstacleSpawner is broadcast. The coroutine
 * checks every 0.1 seconds whether runDistance has moved past the last spawn by cooldown, and
 * SpawnWarning then picks a lane for the chapter, writes the obstacle layout onto the loaded
 * warning prefab, and instantiates the warning plus exclamation signs.
 */
using UnityEngine;
using System.Collections;

public class ObstacleSpawner : MonoBehaviour {
    public GameObject gameData;
    public GameObject objPlayer;
    /// <summary>
    /// Loaded prefab asset; SpawnWarning sets its ObstacleWarning fields right before each
    /// Instantiate, so each warning starts from that layout.
    /// </summary>
    public GameObject obstWarning;
    public GameObject obstExclamation;
    
    /// <summary>
    /// Chapter selects a table row; (level-1)*5+stage selects the column.
    /// </summary>
    public int chapter;
    public int level;
    public int stage;
    public bool isEndless;
	
    /// <summary>
    /// Loop condition of TimedWarningSpawner; Start sets it true only for a positive cooldown.
    /// </summary>
    public bool isSpawning;
    
    /// <summary>
    /// Rows are indexed by 3*chapter+size-4 and hold up to 8 obstacle numbers; 0 marks an empty
    /// cell.
    /// </summary>
    public int[,] obstAvailable;
    public float[,] obstCooldowns;
    /// <summary>
    /// Run distance required between warnings, compared with the player's runDistance.
    /// </summary>
    public float cooldown;
    
    // The percent chance to spawn traps.
    public float[,] trapChances;
    // The percent chance to spawn traps.
    public float trapChance;

    /// <summary>
    /// runDistance at the latest warning, or when the coroutine started.
    /// </summary>
    public float lastSpawn;
    /// <summary>
    /// 2 in chapter 1, otherwise 1; ObstacleWarning multiplies its scale by it.
    /// </summary>
    public int warningSize;
    /// <summary>
    /// Lane index; world x is spawnPos*12.5-50, so 0 gives -50, 4 gives 0, 8 gives 50.
    /// </summary>
    public int spawnPos;
    /// <summary>
    /// Even lanes that receive an exclamation sign.
    /// </summary>
    public int[] exclamationPos;
    
    public float[] obstRatio;
    /// <summary>
    /// Player's playerPosition read in Start; warnings are placed at y = -coorZ, z = coorZ.
    /// </summary>
    public float coorZ;

    void Awake () {
        gameData = GameObject.FindGameObjectWithTag("Game Data");
        objPlayer = GameObject.FindGameObjectWithTag("Player Object");
        
        // Start reads gameData and objPlayer found above, so both tagged objects must exist by
        // then.
        obstWarning = (GameObject) Resources.Load("obstacles/obstWarning");
        obstExclamation = (GameObject) Resources.Load("obstacles/obstExclamation");
    }

    void Start () {
        chapter = gameData.GetComponent<GameData>().chapter;
        level = gameData.GetComponent<GameData>().level;
        stage = gameData.GetComponent<GameData>().stage;
        
        InitiateAvailableObstacles();
        InitiateObstacleCooldowns();
        // Columns 1 to 15 are filled, so level must be 1 to 3 and stage 1 to 5; e.g. level 3,
        // stage 1 gives (3-1)*5+1 = 11, and chapter 1 then yields cooldown 45.
        cooldown = obstCooldowns[chapter,(level-1)*5+stage];
        
        // Set up a trap chance.
        InitiateTrapChances();
        // Same column; chapter 2 gives 0.25, a 25% trap chance per warning.
        trapChance = trapChances[chapter,(level-1)*5+stage];
        InitiateObstaclesRatio();
        
        // A zero cooldown, as in chapter 1 levels 1 and 2, keeps isSpawning false so the
        // coroutine's loop body never runs.
        if (cooldown > 0) {
            isSpawning = true;
        }
        else {
            isSpawning = false;
        }
        
        // Start spawning obstacles while running.
        coorZ = objPlayer.GetComponent<PlayerController>().playerPosition;
        // Each broadcast starts another coroutine, so every broadcast adds its own polling loop.
        Messenger.AddListener("StartObstacleSpawner", OnStartObstacleSpawner);
    }
    
    void OnStartObstacleSpawner() {
        StartCoroutine(TimedWarningSpawner());
    }

    // Spawns an obstacle warning
    IEnumerator TimedWarningSpawner() {
        // Resetting the baseline here keeps distance already run before the start from triggering
        // an immediate warning.
        lastSpawn = objPlayer.GetComponent<PlayerController>().runDistance;
        while (isSpawning == true) {
            yield return new WaitForSeconds(0.1f);
            // e.g. with cooldown 30 and lastSpawn 100, a warning comes once runDistance exceeds
            // 130; SpawnWarning then raises lastSpawn.
            if (objPlayer.GetComponent<PlayerController>().runDistance > lastSpawn + cooldown) {
                SpawnWarning();
            }            
        }
	}
    
    void SpawnWarning() {
        // Recording distance first makes the next warning wait a full cooldown from here.
        lastSpawn = objPlayer.GetComponent<PlayerController>().runDistance;
        int r;
        // size is either 1h or 2h, 2h takes up two cells, 1 taken up by exclamation
        if (chapter == 1) {
            warningSize = 2;
            
            // Integer Random.Range excludes the maximum, so r is 0, 1 or 2.
            r = Random.Range(0,3);
            spawnPos = r * 2 + 1; // 1 3 5
            // A two-lane warning leaves three even lanes for signs; e.g. spawnPos 3 sits between
            // lanes 2 and 4, so signs go at 0, 6 and 8.
            exclamationPos = new int[3];
            switch (spawnPos) {
                case 1:
                    exclamationPos[0] = 4;
                    exclamationPos[1] = 6;
                    exclamationPos[2] = 8;
                    break;
            
                case 3:
                    exclamationPos[0] = 0;
                    exclamationPos[1] = 6;
                    exclamationPos[2] = 8;
                    break;
            
                case 5:
                    exclamationPos[0] = 0;
                    exclamationPos[1] = 2;
                    exclamationPos[2] = 8;
                    break;
                
                case 7:
                    exclamationPos[0] = 0;
                    exclamationPos[1] = 2;
                    exclamationPos[2] = 4;
                    break;
            }
        }
        else {
            // Set up spawn position for single wide.
            warningSize = 1;
            
            // Any other chapter leaves spawnPos at its previous value.
            if (chapter == 2) {
                r = Random.Range(0,2);
                spawnPos = (r + 1) * 2; // 2 4
            }
            else if (chapter == 3) {
                r = Random.Range(0,4);
                spawnPos = r * 2; // 0 2 4 6
            }
            
            // A single-wide warning takes one even lane of 0 to 8 and the other four get signs;
            // e.g. spawnPos 4 leaves 0, 2, 6 and 8.
            exclamationPos = new int[4];
            switch (spawnPos) {
                case 0:
                    exclamationPos[0] = 2;
                    exclamationPos[1] = 4;
                    exclamationPos[2] = 6;
                    exclamationPos[3] = 8;
                    break;
            
                case 2:
                    exclamationPos[0] = 0;
                    exclamationPos[1] = 4;
                    exclamationPos[2] = 6;
                    exclamationPos[3] = 8;
                    break;

                case 4:
                    exclamationPos[0] = 0;
                    exclamationPos[1] = 2;
                    exclamationPos[2] = 6;
                    exclamationPos[3] = 8;
                    break;
                
                case 6:
                    exclamationPos[0] = 0;
                    exclamationPos[1] = 2;
                    exclamationPos[2] = 4;
                    exclamationPos[3] = 8;
                    break;
                
                case 8:
                    exclamationPos[0] = 0;
                    exclamationPos[1] = 2;
                    exclamationPos[2] = 4;
                    exclamationPos[3] = 6;
                    break;
            }
        }
        
        // Set the obstacle pattern which follows the warning.
        obstWarning.GetComponent<ObstacleWarning>().posX = spawnPos;
        // posX also places the trap in the same lane as the warning.
        obstWarning.GetComponent<ObstacleWarning>().warningSize = warningSize;
        
        // Set the trap type.
        obstWarning.GetComponent<ObstacleWarning>().trapChance = trapChance;
        
        // Fresh arrays clear the previous warning's layout from the prefab, so an unused slot
        // keeps size 0 and number 0.
        obstWarning.GetComponent<ObstacleWarning>().obstSizes = new int[2];
        obstWarning.GetComponent<ObstacleWarning>().obstPos = new int[2];
        obstWarning.GetComponent<ObstacleWarning>().obstNums = new int[2];
        if (chapter == 1) {
            // Sets the obstacle size and position.
            obstWarning.GetComponent<ObstacleWarning>().obstChapter = 1;
            // e.g. spawnPos 1 puts a size-3 obstacle at pos 6, x = 6*12.5-50 = 25, and leaves the
            // second slot empty.
            switch (spawnPos) {
                case 1:
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[0] = 3;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[0] = 6;
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[1] = 0;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[1] = 0;
                break;
    
                case 3:
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[0] = 1;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[0] = 0;
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[1] = 2;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[1] = 7;
                break;
            
                case 5:
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[0] = 2;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[0] = 1;
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[1] = 1;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[1] = 8;
                break;
            
                case 7:
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[0] = 3;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[0] = 2;
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[1] = 0;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[1] = 0;
                break;
            }
        }
        else if (chapter == 2) {
            // e.g. spawnPos 4 places two size-2 obstacles at pos 1 and 7, x = -37.5 and 37.5.
            obstWarning.GetComponent<ObstacleWarning>().obstChapter = 2;
            switch (spawnPos) {
                case 2:
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[0] = 1;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[0] = 0;
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[1] = 3;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[1] = 6;
                break;
    
                case 4:
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[0] = 2;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[0] = 1;
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[1] = 2;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[1] = 7;
                break;
            
                case 6:
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[0] = 1;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[0] = 8;
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[1] = 3;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[1] = 2;
                break;
            }
        }
        else if (chapter == 3) {
            // spawnPos 0 and 8 use one size-4 obstacle at pos 5 or 3; the middle lanes use two
            // smaller ones.
            obstWarning.GetComponent<ObstacleWarning>().obstChapter = 3;
            switch (spawnPos) {
                case 0:
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[0] = 4;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[0] = 5;
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[1] = 0;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[1] = 0;
                break;
    
                case 2:
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[0] = 1;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[0] = 0;
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[1] = 3;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[1] = 6;
                break;

                case 4:
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[0] = 2;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[0] = 1;
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[1] = 2;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[1] = 7;
                break;
            
                case 6:
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[0] = 1;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[0] = 8;
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[1] = 3;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[1] = 2;
                break;

                case 8:
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[0] = 4;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[0] = 3;
                    obstWarning.GetComponent<ObstacleWarning>().obstSizes[1] = 0;
                    obstWarning.GetComponent<ObstacleWarning>().obstPos[1] = 0;
                break;
            }
        }
        
        // Obstacle spawn chooser, depends on chapter and size.
        for (int i=0;i<2;i++) {
            if (obstWarning.GetComponent<ObstacleWarning>().obstSizes[i] > 0) {
                obstWarning.GetComponent<ObstacleWarning>().obstNums[i] = ObstacleChooser(chapter, obstWarning.GetComponent<ObstacleWarning>().obstSizes[i]);
            }
        }
        
        // Spawn the actual warning.
        Instantiate(obstWarning, new Vector3(spawnPos * 12.5f - 50, -coorZ, coorZ), Quaternion.Euler(0,0,0));
        
        // Instantiate warning signs wherever the obstacle won't be.
        for (int i=0;i<exclamationPos.Length;i++) {
            // Signs sit 40 further along z and 40 lower in y than the warning, with the same lane
            // spacing.
            Instantiate(obstExclamation, new Vector3(exclamationPos[i] * 12.5f - 50, -coorZ - 40, coorZ + 40), Quaternion.Euler(0,0,0));
        }
        
    }
	
    // Choose which obstacle to spawn
    int ObstacleChooser(int ch, int sz) {
        // Counts non-zero entries in the row; every row built by InitiateAvailableObstacles is
        // filled from column 0 with no gaps, so they are the first avail columns.
        int avail = 0;
        for (int i=0;i<8;i++) {
            // Chapter 1 sizes 1 to 3 map to rows 0 to 2, chapter 2 to rows 3 to 5, chapter 3 sizes
            // 1 to 4 to rows 6 to 9.
            if (obstAvailable[3*ch+sz-4,i] > 0) {
                avail++;
            }
        }
        
        int num = 0;
        // e.g. row 3 has 4 entries, so Range(0,4) returns 1, 4, 8 or 9 with equal odds; a row with
        // one entry always returns column 0.
        if (avail > 1) {
            num = obstAvailable[3*ch+sz-4,Random.Range(0,avail)];
        }
        else {
            num = obstAvailable[3*ch+sz-4,0];
        }
        return num;
    }
    
    // Sets up availability for all obstacles.
    void InitiateAvailableObstacles() {
        // Values are the number part of the Resources path obstacles/obst_<size>_<number> that
        // ObstacleWarning loads.
        obstAvailable = new int[10,8];
        obstAvailable[0,0] = 1;
        obstAvailable[0,1] = 2;
        obstAvailable[0,2] = 3;
        obstAvailable[0,3] = 8;
        obstAvailable[0,4] = 9;
        
        obstAvailable[1,0] = 1;
        obstAvailable[1,1] = 2;
        obstAvailable[1,2] = 3;
        obstAvailable[1,3] = 6;
        obstAvailable[1,4] = 7;

        obstAvailable[2,0] = 1;

        obstAvailable[3,0] = 1;
        obstAvailable[3,1] = 4;
        obstAvailable[3,2] = 8;
        obstAvailable[3,3] = 9;

        obstAvailable[4,0] = 1;
        obstAvailable[4,1] = 4;
        obstAvailable[4,2] = 5;
        obstAvailable[4,3] = 6;
        obstAvailable[4,4] = 7;

        obstAvailable[5,0] = 2;
        obstAvailable[5,1] = 3;
        obstAvailable[5,2] = 4;
        obstAvailable[5,3] = 5;
        
        obstAvailable[6,0] = 1;
        obstAvailable[6,1] = 5;
        obstAvailable[6,2] = 6;
        obstAvailable[6,3] = 7;
        obstAvailable[6,4] = 8;
        obstAvailable[6,5] = 9;

        obstAvailable[7,0] = 1;
        obstAvailable[7,1] = 8;

        obstAvailable[8,0] = 6;

        obstAvailable[9,0] = 1;
    }


    // Sets up cool downs for all obstacles.
    void InitiateObstacleCooldowns() {
        // Each row represents one chapter,
        // each column represents one level and one stage.
        obstCooldowns = new float[4,16];
        
        // Cooldown for whether to send a warning to spawn an obstacle.
        obstCooldowns[1,1] = 0f;
        // Row 0 and column 0 stay 0; chapter 1 columns 1 to 10 are 0, so those stages spawn no
        // warnings.
        obstCooldowns[1,2] = 0f;
        obstCooldowns[1,3] = 0f;
        obstCooldowns[1,4] = 0f;
        obstCooldowns[1,5] = 0f;
        obstCooldowns[1,6] = 0f;
        obstCooldowns[1,7] = 0f;
        obstCooldowns[1,8] = 0f;
        obstCooldowns[1,9] = 0f;
        obstCooldowns[1,10] = 0f;
        // From column 11 (level 3) chapter 1 needs 45 distance units between warnings.
        obstCooldowns[1,11] = 45f;
        obstCooldowns[1,12] = 45f;
        obstCooldowns[1,13] = 45f;
        obstCooldowns[1,14] = 45f;
        obstCooldowns[1,15] = 45f;

        obstCooldowns[2,1] = 30f;
        obstCooldowns[2,2] = 30f;
        obstCooldowns[2,3] = 30f;
        obstCooldowns[2,4] = 30f;
        obstCooldowns[2,5] = 30f;
        obstCooldowns[2,6] = 30f;
        obstCooldowns[2,7] = 30f;
        obstCooldowns[2,8] = 30f;
        obstCooldowns[2,9] = 30f;
        obstCooldowns[2,10] = 30f;
        obstCooldowns[2,11] = 30f;
        obstCooldowns[2,12] = 30f;
        obstCooldowns[2,13] = 30f;
        obstCooldowns[2,14] = 30f;
        // Zero at chapter 2, level 3, stage 5 turns spawning off for that stage.
        obstCooldowns[2,15] = 0f;

        obstCooldowns[3,1] = 30f;
        obstCooldowns[3,2] = 30f;
        obstCooldowns[3,3] = 30f;
        obstCooldowns[3,4] = 30f;
        obstCooldowns[3,5] = 30f;
        obstCooldowns[3,6] = 30f;
        obstCooldowns[3,7] = 30f;
        obstCooldowns[3,8] = 30f;
        obstCooldowns[3,9] = 30f;
        obstCooldowns[3,10] = 30f;
        obstCooldowns[3,11] = 30f;
        obstCooldowns[3,12] = 30f;
        obstCooldowns[3,13] = 30f;
        obstCooldowns[3,14] = 30f;
        // Chapter 3's last stage widens the gap to 60.
        obstCooldowns[3,15] = 60f;
    }
    
    void InitiateObstaclesRatio() {
        // Five weights summing to 100.
        obstRatio = new float[5];
        obstRatio[0] = 40f;
        obstRatio[1] = 20f;
        obstRatio[2] = 20f;
        obstRatio[3] = 10f;
        obstRatio[4] = 10f;
    }
    
    /// <summary>
    /// Values are probabilities in 0 to 1 that ObstacleWarning compares with Random.value; chapter
    /// 1 is 0 throughout, chapters 2 and 3 are 0.25 except chapter 3's last stage.
    /// </summary>
    void InitiateTrapChances() {
        // Each row represents one chapter,
        // each column represents one level and one stage.
        trapChances = new float[4,16];
        
        // Chapter 1
        trapChances[1,1] = 0f;
        trapChances[1,2] = 0f;
        trapChances[1,3] = 0f;
        trapChances[1,4] = 0f;
        trapChances[1,5] = 0f;
        trapChances[1,6] = 0f;
        trapChances[1,7] = 0f;
        trapChances[1,8] = 0f;
        trapChances[1,9] = 0f;
        trapChances[1,10] = 0f;
        trapChances[1,11] = 0f;
        trapChances[1,12] = 0f;
        trapChances[1,13] = 0f;
        trapChances[1,14] = 0f;
        trapChances[1,15] = 0f;

        // Chapter 2
        trapChances[2,1] = .25f;
        trapChances[2,2] = .25f;
        trapChances[2,3] = .25f;
        trapChances[2,4] = .25f;
        trapChances[2,5] = .25f;
        trapChances[2,6] = .25f;
        trapChances[2,7] = .25f;
        trapChances[2,8] = .25f;
        trapChances[2,9] = .25f;
        trapChances[2,10] = .25f;
        trapChances[2,11] = .25f;
        trapChances[2,12] = .25f;
        trapChances[2,13] = .25f;
        trapChances[2,14] = .25f;
        trapChances[2,15] = .25f;

        // Chapter 3
        trapChances[3,1] = .25f;
        trapChances[3,2] = .25f;
        trapChances[3,3] = .25f;
        trapChances[3,4] = .25f;
        trapChances[3,5] = .25f;
        trapChances[3,6] = .25f;
        trapChances[3,7] = .25f;
        trapChances[3,8] = .25f;
        trapChances[3,9] = .25f;
        trapChances[3,10] = .25f;
        trapChances[3,11] = .25f;
        trapChances[3,12] = .25f;
        trapChances[3,13] = .25f;
        trapChances[3,14] = .25f;
        // Chapter 3, level 3, stage 5 gets no traps.
        trapChances[3,15] = 0f;
    }
}
