// Stand-in for the AudioController sound toolkit: there is no sound device, so it keeps what is playing and each category's volume.
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
	// Sounds played and not stopped keep playing; Played keeps every play in order.
	public static readonly HashSet<string> Playing = new HashSet<string>();
	public static readonly List<string> Played = new List<string>();
	public static readonly List<string> Stopped = new List<string>();
	public static string Music { get; private set; }
	static readonly Dictionary<string, float> volumes = new Dictionary<string, float>();

	static AudioController()
	{
		Engine.Resetting += () => { Playing.Clear(); Played.Clear(); Stopped.Clear(); volumes.Clear(); Music = null; };
	}

	public static void Play(string audioID)
	{
		if (string.IsNullOrEmpty(audioID)) return;
		Playing.Add(audioID);
		Played.Add(audioID);
	}

	public static void Stop(string audioID)
	{
		if (Playing.Remove(audioID)) Stopped.Add(audioID);
	}

	public static void PlayMusic(string audioID) { Music = audioID; }
	public static void StopMusic() { Music = null; }

	// 0 mutes the category, anything above is full volume (kept on a 0..1 scale).
	public static void SetCategoryVolume(string category, float volume) { volumes[category] = Mathf.Clamp(volume, 0, 1); }
	public static float GetCategoryVolume(string category)
	{
		float v;
		return volumes.TryGetValue(category, out v) ? v : 1f;
	}
}
