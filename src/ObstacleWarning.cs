/*
 * Warning marker that ObstacleSpawner configures on its prefab before each Instantiate. It scales
 * itself by warningSize, waits spawnDelay seconds, loads and spawns up to two obstacle prefabs
 * named by size and number at random depths, maybe adds a chapter trap in its own lane, then
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class ObstacleWarning : MonoBehaviour {
    public GameObject levelController;
    
    public int posX;
    public float coorZ;
    public float spawnDelay;
    
    public int warningSize;
    public int obstChapter;
    public int[] obstNums;
    public int[] obstSizes;
    public int[] obstPos;
    
    public float trapChance;
	public int randomizer;
    
    void Awake () {
        levelController = GameObject.FindGameObjectWithTag("Level Controller");
    }
    
	// Spawns the obstacle after delay;
    void Start () {
        // warningSize 2 doubles every axis; 1 leaves the scale unchanged.
        transform.localScale = new Vector3(transform.localScale.x * warningSize, transform.localScale.y * warningSize, transform.localScale.z * warningSize);
        StartCoroutine(DelayedSpawn());
	}
	
	// Spawns the obstacle after a delay, then destructs warning.
	IEnumerator DelayedSpawn() {
	    yield return new WaitForSeconds(spawnDelay);
	    
	    // Spawn the actual obstacles.
	    for (int i=0;i<2;i++) {
	        // Each slot gets its own depth between 150 and 170, with y mirrored as -coorZ.
	        coorZ = Random.Range(150f,170f);
		    // Size 0 marks an unused slot and skips the load.
		    if(obstSizes[i] > 0){
                Instantiate(Resources.Load("obstacles/obst_" + obstSizes[i] + "_" + obstNums[i]), new Vector3(obstPos[i] * 12.5f - 50, -coorZ, coorZ), Quaternion.Euler(0,0,0));
            }
        }
        
        if (Random.value < trapChance) {
            coorZ = 150;
            // The trap index is chapter minus one, e.g. chapter 2 loads traps/trap_1, placed at
            // fixed depth 150.
            Instantiate(Resources.Load("traps/trap_" + (obstChapter - 1).ToString()), new Vector3(posX * 12.5f - 50, -coorZ, coorZ), Quaternion.Euler(0,0,0));
        }
        
        Destroy(gameObject);
	}
}
