/*
 * Builds the ground track for the current stage by instantiating tiles from one prefab, each given
 * a sprite named from that stage's 20-entry sequence. Start picks the prefab, fills the sequence
 * table and the list of two-part sprites, subscribes to SpawnGround and places the first tile.
 * After that, each scrolling tile broadcasts SpawnGround once, and OnSpawnGround instantiates the
 * next tile and advances a counter that loops through the sequence. The prefab itself is edited
 * before every instantiation, so its sprite and tiled flag hold whatever the last spawn set.
 */
using UnityEngine;
	
public class GroundSpawner : MonoBehaviour {

	public GameObject gameData;
	
	[HideInInspector]
	public GameObject objPlayer;
	public GameObject objLevel;
	public GameObject objRiver;
	public GameObject[] objGrounds;
	
	public GameObject objGround;
	
	public int chapter;
	public int level;
	public int stage;
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteID;
	
	public string spriteString;
	
	public float groundDistance;
	
	public int groundCounter;
	
	public string[] extraSprites;
	
	/// <summary>
	/// Fixed 20-step sequence of tile numbers; each entry becomes the last part of a sprite name.
	/// The constructor copies its twenty arguments in order.
	/// </summary>
	public struct GroundList {
		
		public int[] sequence;
		
		public GroundList(int ground1, int ground2, int ground3, int ground4, int ground5, int ground6, int ground7, int ground8, int ground9, int ground10, int ground11, int ground12, int ground13, int ground14, int ground15, int ground16, int ground17, int ground18, int ground19, int ground20) {
			
			sequence = new int[20];
			sequence[0] = ground1;
			sequence[1] = ground2;
			sequence[2] = ground3;
			sequence[3] = ground4;
			sequence[4] = ground5;
			sequence[5] = ground6;
			sequence[6] = ground7;
			sequence[7] = ground8;
			sequence[8] = ground9;
			sequence[9] = ground10;
			sequence[10] = ground11;
			sequence[11] = ground12;
			sequence[12] = ground13;
			sequence[13] = ground14;
			sequence[14] = ground15;
			sequence[15] = ground16;
			sequence[16] = ground17;
			sequence[17] = ground18;
			sequence[18] = ground19;
			sequence[19] = ground20;
			
		}
		
	}
	
	/// <summary>
	/// Indexed [chapter, (level-1)*5 + stage]. Only rows 1-3 and columns 1-15 are filled, so row 0
	/// and column 0 hold default structs whose sequence is null.
	/// </summary>
	public GroundList[,] listGround;
	
	void Awake () {
		gameData = GameObject.FindGameObjectWithTag("Game Data");
		objPlayer = GameObject.FindGameObjectWithTag("Player Object");
		objLevel = GameObject.FindGameObjectWithTag("Level Controller");
	}
	
	void Start () {
		
		chapter = gameData.GetComponent<GameData>().chapter;
		level = gameData.GetComponent<GameData>().level;
		stage = gameData.GetComponent<GameData>().stage;
		
		// Three prefabs per chapter, in order of level; e.g. chapter 2, level 3 gives (2-1)*3 +
		// (3-1) = 5.
		objGround = objGrounds[(chapter-1)*3 + (level-1)];
				
		spriteCollection = objGround.GetComponent<tk2dSprite>().collection;
		
		InitializeGroundList();
		
		InitalizeExtraSprites();
		
		Messenger.AddListener<float>("SpawnGround", OnSpawnGround);
		
		// Places the first tile directly at z = 0; from there the chain of SpawnGround broadcasts
		// from the tiles takes over.
		OnSpawnGround(0);
		
	}
	
	void OnSpawnGround(float posZ) {
				
				// E.g. chapter 2, level 1, stage 1 reads listGround[2,1]; with groundCounter 1 the
				// entry is 2, giving the name tileset_2_1_2.
				spriteID = spriteCollection.GetSpriteIdByName("tileset_" + chapter +"_"+ level + "_" + listGround[chapter, (level-1)*5 + stage].sequence[groundCounter]);
				spriteString = "tileset_" + chapter +"_"+ level + "_" + listGround[chapter, (level-1)*5 + stage].sequence[groundCounter];
		
		// The sprite must be set and tiled cleared on the prefab before instantiating, so the copy
		// can request its own successor. CheckExtraSprite leaves the prefab tiled and showing its
		// "b" sprite, so this reset has to come first.
		objGround.GetComponent<tk2dSprite>().spriteId = spriteID;
		objGround.GetComponent<GroundScroll>().tiled = false;
		
		// The 90 degree X rotation lays the tile flat and points its local -Y scroll direction
		// along world -Z.
		Instantiate(objGround, new Vector3(0, -groundDistance, posZ), Quaternion.Euler(90,0,0));
		
		CheckExtraSprite(posZ);
		
		// Wraps after the twentieth tile, so the stage's sequence repeats for the whole run.
		groundCounter++;
		if(groundCounter > 19) {
			groundCounter = 0;
		}
		
	}
						
	/// <summary>
	/// For sprites listed in extraSprites, spawns a second tile at the same z with the matching "b"
	/// sprite, at y = +groundDistance instead of -groundDistance. It is marked tiled so it never
	/// requests more ground, and only the first match is used.
	/// </summary>
	void CheckExtraSprite(float posZ) {
		for(int i = 0; i < extraSprites.Length; i++) {
			if(extraSprites[i] == spriteString) {
				objGround.GetComponent<tk2dSprite>().spriteId = spriteCollection.GetSpriteIdByName(extraSprites[i] + "b");
				objGround.GetComponent<GroundScroll>().tiled = true;
				Instantiate(objGround, new Vector3(0, groundDistance, posZ), Quaternion.Euler(90,0,0));
				return;
			}
		}
	}
	
	/// <summary>
	/// Compared exactly against spriteString, so entries must follow the same
	/// tileset_chapter_level_number format.
	/// </summary>
	void InitalizeExtraSprites() {
		
		extraSprites = new string[6];
		
		extraSprites[0] = "tileset_2_1_1";
		extraSprites[1] = "tileset_2_1_2";
		extraSprites[2] = "tileset_2_3_1";
		extraSprites[3] = "tileset_2_3_2";
		extraSprites[4] = "tileset_3_3_1";
		extraSprites[5] = "tileset_3_3_2";
		
	}
	
	void InitializeGroundList() {
		
		// 4 by 16 fits the largest indices the formula produces: chapter 3 and (3-1)*5 + 5 = 15.
		listGround = new GroundList[4,16];
		
		listGround[1,1] = new GroundList(1,2,3,4,2,4,3,1,2,1,3,2,4,2,4,3,2,4,1,3);
		listGround[1,2] = new GroundList(1,2,3,4,2,4,3,1,2,1,3,2,4,2,4,3,2,4,1,3);
		listGround[1,3] = new GroundList(1,2,3,4,2,4,3,1,2,1,3,2,4,2,4,3,2,4,1,3);
		listGround[1,4] = new GroundList(1,2,3,4,2,4,3,1,2,1,3,2,4,2,4,3,2,4,1,3);
		listGround[1,5] = new GroundList(1,2,3,4,2,4,3,1,2,1,3,2,4,2,4,3,2,4,1,3);
	
		listGround[1,6] = new GroundList(1,2,3,4,5,6,3,4,5,6,3,4,1,2,5,6,3,4,1,2);
		listGround[1,7] = new GroundList(1,2,3,4,5,6,3,4,5,6,3,4,1,2,5,6,3,4,1,2);
		listGround[1,8] = new GroundList(1,2,3,4,5,6,3,4,5,6,3,4,1,2,5,6,3,4,1,2);
		listGround[1,9] = new GroundList(1,2,3,4,5,6,3,4,5,6,3,4,1,2,5,6,3,4,1,2);
		listGround[1,10] = new GroundList(1,2,3,4,5,6,3,4,5,6,3,4,1,2,5,6,3,4,1,2);
		
		listGround[1,11] = new GroundList(1,2,1,1,2,1,1,3,4,4,5,2,1,1,3,4,4,4,5,1);
		listGround[1,12] = new GroundList(1,2,1,1,2,1,1,3,4,4,5,2,1,1,3,4,4,4,5,1);
		listGround[1,13] = new GroundList(1,2,1,1,2,1,1,3,4,4,5,2,1,1,3,4,4,4,5,1);
		listGround[1,14] = new GroundList(1,2,1,1,2,1,1,3,4,4,5,2,1,1,3,4,4,4,5,1);
		listGround[1,15] = new GroundList(1,2,1,1,2,1,1,3,4,4,5,2,1,1,3,4,4,4,5,1);
		
		listGround[2,1] = new GroundList(1,2,1,2,1,2,1,2,1,2,1,2,1,2,1,2,1,2,1,2);
		listGround[2,2] = new GroundList(1,2,2,1,2,1,1,2,1,2,1,2,1,1,2,2,1,2,1,2);
		listGround[2,3] = new GroundList(1,2,2,1,2,1,1,2,1,2,1,2,1,1,2,2,1,2,1,2);
		listGround[2,4] = new GroundList(1,2,2,1,2,1,1,2,1,2,1,2,1,1,2,2,1,2,1,2);
		listGround[2,5] = new GroundList(1,2,2,1,2,1,1,2,1,2,1,2,1,1,2,2,1,2,1,2);
		listGround[2,6] = new GroundList(1,2,3,2,1,1,3,2,1,2,2,3,1,2,3,2,2,1,3,2);
		listGround[2,7] = new GroundList(1,2,3,2,1,1,3,2,1,2,2,3,1,2,3,2,2,1,3,2);
		listGround[2,8] = new GroundList(1,2,3,2,1,1,3,2,1,2,2,3,1,2,3,2,2,1,3,2);
		listGround[2,9] = new GroundList(1,2,3,2,1,1,3,2,1,2,2,3,1,2,3,2,2,1,3,2);
		listGround[2,10] = new GroundList(1,2,3,2,1,1,3,2,1,2,2,3,1,2,3,2,2,1,3,2);
		listGround[2,11] = new GroundList(1,1,1,2,1,1,2,1,1,1,1,2,1,1,2,1,1,1,1,2);
		listGround[2,12] = new GroundList(1,1,1,2,1,1,2,1,1,1,1,2,1,1,2,1,1,1,1,2);
		listGround[2,13] = new GroundList(1,1,1,2,1,1,2,1,1,1,1,2,1,1,2,1,1,1,1,2);
		listGround[2,14] = new GroundList(1,1,1,2,1,1,2,1,1,1,1,2,1,1,2,1,1,1,1,2);
		listGround[2,15] = new GroundList(1,1,1,2,1,1,2,1,1,1,1,2,1,1,2,1,1,1,1,2);
		
		listGround[3,1] = new GroundList(1,1,2,1,2,2,1,2,1,2,2,1,1,2,1,1,2,2,1,2);
		listGround[3,2] = new GroundList(1,1,2,1,2,2,1,2,1,2,2,1,1,2,1,1,2,2,1,2);
		listGround[3,3] = new GroundList(1,1,2,1,2,2,1,2,1,2,2,1,1,2,1,1,2,2,1,2);
		listGround[3,4] = new GroundList(1,1,2,1,2,2,1,2,1,2,2,1,1,2,1,1,2,2,1,2);
		listGround[3,5] = new GroundList(1,1,2,1,2,2,1,2,1,2,2,1,1,2,1,1,2,2,1,2);
		listGround[3,6] = new GroundList(1,1,2,1,2,2,1,2,1,2,2,1,1,2,1,1,2,2,1,2);
		listGround[3,7] = new GroundList(1,1,2,1,2,2,1,2,1,2,2,1,1,2,1,1,2,2,1,2);
		listGround[3,8] = new GroundList(1,1,2,1,2,2,1,2,1,2,2,1,1,2,1,1,2,2,1,2);
		listGround[3,9] = new GroundList(1,1,2,1,2,2,1,2,1,2,2,1,1,2,1,1,2,2,1,2);
		listGround[3,10] = new GroundList(1,1,2,1,2,2,1,2,1,2,2,1,1,2,1,1,2,2,1,2);
		listGround[3,11] = new GroundList(1,2,3,2,1,3,2,1,2,3,2,3,1,3,1,3,2,1,2,3);
		listGround[3,12] = new GroundList(1,2,3,2,1,3,2,1,2,3,2,3,1,3,1,3,2,1,2,3);
		listGround[3,13] = new GroundList(1,2,3,2,1,3,2,1,2,3,2,3,1,3,1,3,2,1,2,3);
		listGround[3,14] = new GroundList(1,2,3,2,1,3,2,1,2,3,2,3,1,3,1,3,2,1,2,3);
		listGround[3,15] = new GroundList(1,2,3,2,1,3,2,1,2,3,2,3,1,3,1,3,2,1,2,3);
		
	}
	
}
