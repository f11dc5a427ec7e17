/*
 * A serializable index entry for one sprite collection. It holds the collection's name, its GUIDs
 * and a managed flag, plus three arrays of per-sprite names, texture GUIDs and texture timestamps.
 */
using UnityEngine;

[System.Serializable]
public class tk2dSpriteCollectionIndex
{
	public string name;
	
	// new in version 3
	public string spriteCollectionGUID, spriteCollectionDataGUID;
	public bool managedSpriteCollection;

	// version 2, data for managed sprite collections
	public int version; // deprecated.

	/// <summary>
	/// All three arrays start empty rather than null, so a new entry can be read without null
	/// checks.
	/// </summary>
	public string[] spriteNames = new string[0];		// initial names, used for inspector display and legacy lookups (cannot be changed)
	public string[] spriteTextureGUIDs = new string[0];	// initial texture guids, used when a texture changes or the sprite is renamed, and for inspector display
	public string[] spriteTextureTimeStamps = new string[0]; // used to check when a texture rename changes

}
