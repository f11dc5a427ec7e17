/*
 * Holds an asset GUID, set by the constructor, with a data GUID and a managed flag. The name and
 * asset accessors return fixed values and load nothing.
 */
using UnityEngine;

[System.Serializable]
public class tk2dGenericIndexItem {
	public string assetGUID;
	public string dataGUID;

	public bool @managed;

	public tk2dGenericIndexItem(string guid) { assetGUID = guid; }

	public string AssetName { get {
		return "unknown";
	} }

	public T GetAsset<T>() where T : UnityEngine.Object {
		return null;
	}

	public T GetData<T>() where T : UnityEngine.Object {
		return null;
	}
}
