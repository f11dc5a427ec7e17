/*
 * Serializable data holders: an asset wrapping one object reference, and a GUID-keyed table entry.
 */
using UnityEngine;

public class tk2dResource : ScriptableObject 
{
	public UnityEngine.Object objectReference;
}

[System.Serializable]
public class tk2dResourceTocEntry
{
	public string resourceGUID = string.Empty;
	
	public string assetName = string.Empty;
	public string assetGUID = string.Empty;
}
