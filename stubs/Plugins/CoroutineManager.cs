// Stand-in for the CoroutineManager plugin: a registry of coroutines that can be paused, resumed or ended together.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class CoroutineManager
{
	class Entry
	{
		public IEnumerator routine;
		public bool paused, ended;
	}

	static readonly List<Entry> registry = new List<Entry>();

	static CoroutineManager() { Engine.Resetting += registry.Clear; }

	// Runs the routine on the owner, held in the registry so the calls below act on it.
	public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
	{
		Entry e = new Entry { routine = routine };
		registry.Add(e);
		return owner.StartCoroutine(Run(e));
	}

	static IEnumerator Run(Entry e)
	{
		while (!e.ended)
		{
			if (e.paused) { yield return null; continue; }
			if (!e.routine.MoveNext()) break;
			yield return e.routine.Current;
		}
		registry.Remove(e);
	}

	public static void DestroyAllCoroutines()
	{
		foreach (Entry e in registry) e.ended = true;
		registry.Clear();
	}

	public static void PauseAllCoroutines() { foreach (Entry e in registry) e.paused = true; }
	public static void ResumeAllCoroutines() { foreach (Entry e in registry) e.paused = false; }
}
