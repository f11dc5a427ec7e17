using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the engine afresh, with its own saved-preferences file, and builds its scene as a host would.
public abstract class HostTest : IDisposable
{
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	protected HostTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		Engine.Reset();
		UnityEngine.Random.seed = 7;
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		if (File.Exists(prefsFile)) File.Delete(prefsFile);
	}

	// A new start of the game with the same saved preferences.
	protected static void Restart()
	{
		Engine.Reset();
		UnityEngine.Random.seed = 7;
	}

	protected static GameObject Obj(string name, string tag = "Untagged", GameObject parent = null) { return Scenes.Obj(name, tag, parent); }

	protected static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}

	protected static T Build<T>(Func<T> builder)
	{
		T result = default(T);
		Engine.Build(() => result = builder());
		return result;
	}

	// A zombie of the stage's first kind where the spawner would put one, made tough so it outlives a few hits.
	protected static Enemy Zombie(float x, float z, float health = 100)
	{
		GameObject walker = GameObject.Find("Level Controller").GetComponent<EnemySpawner>().walkers[0];
		Enemy e = ((GameObject)UnityEngine.Object.Instantiate(walker, new Vector3(x, -z, z), Quaternion.identity)).GetComponent<Enemy>();
		e.maxHealth = health;
		return e;
	}

	protected static void Click(GameObject go) { go.SendMessage("OnClick"); }
	protected static string Shown(GameObject label) { return label.GetComponent<tk2dTextMesh>().shownText; }
}
