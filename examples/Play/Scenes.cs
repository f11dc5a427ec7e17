using UnityEngine;

// The host's part: what the engine would load from the game's scenes and prefabs, built in code.
public static class Scenes
{
	public static GameObject Obj(string name, string tag = "Untagged", GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	// The "Game Data" object of the first scene, kept across loads as the menu's first click keeps it.
	public static GameObject GameData()
	{
		GameObject go = Obj("Game Data", "Game Data");
		go.AddComponent<GameData>();
		go.AddComponent<WeaponData>();
		go.AddComponent<UnlockData>();
		go.AddComponent<NameData>();
		go.AddComponent<DiaryData>();
		Object.DontDestroyOnLoad(go);
		return go;
	}
}
