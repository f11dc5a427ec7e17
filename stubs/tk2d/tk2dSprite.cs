// Stand-in for 2D Toolkit's sprites (tk2dSpriteCollectionData, tk2dSprite, tk2dAnimatedSprite, tk2dSystem): sprite ids by name, tint, clips over game time.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	// One id space for every collection: the same name always gets the same id, and an id gives its name back.
	static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
	static readonly List<string> names = new List<string>();
	static tk2dSpriteCollectionData shared;

	static tk2dSpriteCollectionData() { Engine.Resetting += () => shared = null; }

	internal static tk2dSpriteCollectionData Default
	{
		get { return shared != null ? shared : (shared = Engine.Prefab("SpriteCollection").AddComponent<tk2dSpriteCollectionData>()); }
	}

	public int GetSpriteIdByName(string name)
	{
		int id;
		if (ids.TryGetValue(name, out id)) return id;
		id = names.Count;
		names.Add(name);
		ids[name] = id;
		return id;
	}

	public static string GetSpriteName(int id) { return id >= 0 && id < names.Count ? names[id] : null; }
}

public class tk2dSprite : MonoBehaviour
{
	tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
	public Color color = Color.white;

	public tk2dSpriteCollectionData collection
	{
		get { return spriteCollection != null ? spriteCollection : tk2dSpriteCollectionData.Default; }
		set { spriteCollection = value; }
	}

	// The name of the sprite shown.
	public string spriteName { get { return tk2dSpriteCollectionData.GetSpriteName(spriteId); } }
}

public class tk2dAnimatedSprite : tk2dSprite
{
	class Clip
	{
		public string[] frames;
		public float fps;
		public bool loop;
	}

	// Clips are art: the host registers those it has.
	static readonly Dictionary<string, Clip> library = new Dictionary<string, Clip>();
	static tk2dAnimatedSprite() { Engine.Resetting += library.Clear; }

	public static void RegisterClip(string name, float fps, bool loop, params string[] frames)
	{
		library[name] = new Clip { frames = frames, fps = fps, loop = loop };
	}

	string clipName;
	float clipTime;
	public bool Playing { get; private set; }
	public string CurrentClip { get { return clipName; } }

	// An unknown clip keeps the sprite as it is.
	public void Play(string name)
	{
		if (!library.ContainsKey(name)) return;
		clipName = name;
		PlayFromFrame(0);
	}

	public void PlayFromFrame(int frame)
	{
		Clip clip;
		if (clipName == null || !library.TryGetValue(clipName, out clip)) return;
		clipTime = frame / clip.fps;
		Playing = true;
		Show(clip);
	}

	public void Stop() { Playing = false; }

	void Update()
	{
		Clip clip;
		if (!Playing || !library.TryGetValue(clipName, out clip)) return;
		clipTime += Time.deltaTime;
		Show(clip);
	}

	void Show(Clip clip)
	{
		int frame = (int)(clipTime * clip.fps + 1e-4f);
		if (clip.loop) frame %= clip.frames.Length;
		else if (frame >= clip.frames.Length) { frame = clip.frames.Length - 1; Playing = false; }
		spriteId = collection.GetSpriteIdByName(clip.frames[frame]);
	}
}

public static class tk2dSystem
{
	static tk2dSystem() { Engine.Resetting += () => CurrentPlatform = null; }
	// The resolution variant of the sprite collections to load ("1x", "2x").
	public static string CurrentPlatform { get; set; }
}
