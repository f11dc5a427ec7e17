/*
 * A serializable record of one sprite in a batch: its sprite id, optional parent index, transform
 * values and tint. A spriteId of -1 marks it as not drawn.
 */
using UnityEngine;

[System.Serializable]
public class tk2dBatchedSprite {
	public int spriteId;
	public bool alwaysPixelPerfect; // renderer needs this to store once in material.

	public string name = string.Empty; // useful for debugging

	public int parentId = -1;
	public Quaternion rotation = Quaternion.identity;
	public Vector3 position = Vector3.zero;
	public Vector3 localScale = Vector3.one;
	public Color color = Color.white;

	public tk2dBatchedSprite() { // default for public var workaround
		parentId = -1;
	}

	/// <summary>
	/// Only -1 counts as undrawn; any other id, including 0, is drawn.
	/// </summary>
	public bool IsDrawn { get { return spriteId != -1; } }	
}
