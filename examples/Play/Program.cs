using System;
using UnityEngine;

// The start: plays one stage (chapter level stage, default 1 1 1) from the loading screen to the score count,
// steering by tilt and closing the tutorial as a player would, and prints what the game computed. The engine's log
// goes to standard error.
public static class Program
{
	public static int Main(string[] args)
	{
		int chapter = args.Length > 0 ? int.Parse(args[0]) : 1;
		int level = args.Length > 1 ? int.Parse(args[1]) : 1;
		int stage = args.Length > 2 ? int.Parse(args[2]) : 1;

		GameData data = Play(chapter, level, stage, 600);
		if (data == null)
		{
			Console.WriteLine("The stage did not end.");
			return 1;
		}
		Console.WriteLine("Stage          " + chapter + "-" + level + "-" + stage + (data.levelSurvive ? " escaped" : " failed"));
		Console.WriteLine("Distance run   " + data.distance.ToString("f1") + " m");
		Console.WriteLine("Zombies killed " + LastRun.totalKillAmt);
		Console.WriteLine("Max combo      " + LastRun.maxCombo);
		Console.WriteLine("Gold gained    " + data.playerGainedScore);
		Console.WriteLine("Total gold     " + data.gold);
		Console.WriteLine("Perfect run    " + (data.perfectRun ? "yes" : "no"));
		Console.WriteLine("Progression    " + PlayerPrefs.GetInt("progression") + " (saved)");
		return 0;
	}

	// The score keeper of the last stage played.
	public static ScoreCalculator LastRun;

	// The tilt that lines the gun up with the nearest zombie still coming up the field (the fallback tilt if none).
	public static float Aim(float tilt)
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player Object");
		if (player == null) return tilt;
		Vector3 p = player.transform.position;
		float nearest = float.MinValue;
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy Object"))
		{
			Vector3 e = enemy.transform.position;
			if (e.z < p.z - 12 && e.z > nearest) { nearest = e.z; tilt = Mathf.Clamp((p.x - e.x) / 4, -1, 1); }
		}
		return tilt;
	}

	// Plays the stage; the Game Data once the score screen has shown, or null if it did not end in time.
	public static GameData Play(int chapter, int level, int stage, float maxSeconds)
	{
		UnityEngine.Random.seed = 1;
		GameData data = Scenes.StartStage(chapter, level, stage);
		LastRun = null;
		float t = 0;
		bool ended = Engine.RunUntil(() =>
		{
			t += Engine.FrameTime;
			Input.SetAcceleration(new Vector3(0, Aim(0.5f * Mathf.Sin(t)), 0));
			GameObject level0 = GameObject.FindGameObjectWithTag("Level Controller");
			if (level0 != null) LastRun = level0.GetComponent<ScoreCalculator>();
			GameObject okay = GameObject.Find("Tutorial Okay");
			if (okay != null) okay.SendMessage("OnClick");
			return Application.loadedLevelName == "RBRScore";
		}, maxSeconds);
		if (!ended) return null;
		Engine.Step();
		return data;
	}
}
