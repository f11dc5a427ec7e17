/*
 * Gives every background tile the same randomly chosen look, then drifts the whole object slowly.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour {

	public GameObject[] sprites;
	public tk2dSpriteCollectionData[] spriteCollections;

	public float offset;

	// Use this for initialization
	void Start () {

		// The drift divisor shrinks as the x scale grows. A scale of 2 gives 300, so each axis
		// moves by at most 1/300 unit per step.
		offset = 600/transform.localScale.x;
		// The collections array parallels sprites by index, and each entry needs a tk2dSprite.
		spriteCollections = new tk2dSpriteCollectionData[sprites.Length];

		for(int i = 0; i < sprites.Length; i++)
		{
			spriteCollections[i] = sprites[i].GetComponent<tk2dSprite>().collection;
		}

		// There is a 50/50 choice, and every tile gets the same name so the pattern matches.
		if(Random.value < 0.5f)
		{
			for(int j = 0; j < sprites.Length; j++)
			{
				sprites[j].GetComponent<tk2dSprite>().spriteId = spriteCollections[j].GetSpriteIdByName("tiled_bg_1");
			}
		}
		else
		{
			for(int i = 0; i < sprites.Length; i++)
			{
				sprites[i].GetComponent<tk2dSprite>().spriteId = spriteCollections[i].GetSpriteIdByName("tiled_bg_2");
			}
		}
	}
	
	void FixedUpdate () {

		// Sine and cosine of time trace a slow circular wobble in the object's own space.
		transform.Translate(
								new Vector3(
											Mathf.Sin(Time.time) / offset, 
											Mathf.Cos(Time.time) / offset,
											0
										)
							);
		
	}
}
