/*
 * The stage's end is reached two ways. A real run plays out through Program.Play or the
 * tilt-steering RunIntoObstacles until RBRScore loads. Or Score fills GameData the way
 * ScoreCalculator leaves it and loads RBRScore directly. Tests then check the bonuses and gold in
 * GameData, analytics events, score screen sprites, labels and scales over game time, what a new
 * GameData reads back after Restart, and which scene Next and Return load. StartStage and the
 * PlayerPrefs set before Score give the progression, stars and upgrades the score screen works
 * from.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The stage's end: the score count on the gameplay scene, then RBRScore (stars, progression, free upgrades, saving, the
// chapter star reward, sharing for extra gold) and the way on to the next stage's scene.
public class ScoreTests : HostTest
{
	static GameObject Find(string name) { return GameObject.Find(name); }
	static string SpriteOf(string name) { return Find(name).GetComponent<tk2dSprite>().spriteName; }
	static float ScaleOf(string name) { return Find(name).transform.localScale.x; }
	/// <summary>
	/// Restart then a new GameData, so the values it holds are the ones read back after the
	/// restart.
	/// </summary>
	static GameData Reloaded() { Restart(); return Build(Scenes.GameData).GetComponent<GameData>(); }

	// A careless player with manual fire: fires until it has killed that many and steers by tilt into the next obstacle
	// coming down the field, until the run is counted. The run's score keeper.
	static ScoreCalculator RunIntoObstacles(int kills)
	{
		ScoreCalculator run = null;
		Assert.True(Engine.RunUntil(() =>
		{
			GameObject player = Find("Player");
			if (player != null)
			{
				run = GameObject.FindGameObjectWithTag("Level Controller").GetComponent<ScoreCalculator>();
				// Fire is held while kills are below the target and released once it is reached.
				// int.MaxValue keeps firing for the whole run.
				Find("Fire").SendMessage("OnPress", run.totalKillAmt < kills);
				float x = player.transform.position.x, target = x, nearest = float.MaxValue;
				foreach (GameObject o in GameObject.FindGameObjectsWithTag("Obstacle"))
					if (o.transform.position.z > player.transform.position.z - 5 && o.transform.position.z < nearest) { nearest = o.transform.position.z; target = o.transform.position.x; }
				// The tilt is (x - target) / 10, clamped to ±1: an obstacle 5 to the left gives
				// 0.5.
				Input.SetAcceleration(new Vector3(0, Mathf.Clamp((x - target) / 10, -1, 1), 0));
			}
			return Application.loadedLevelName == "RBRScore";
		}, 300));
		// One more step after RBRScore loads, before the caller reads the score scene.
		Engine.Step();
		return run;
	}

	// A player of that chapter: the progression reached and the upgrades the score screen granted on the way.
	static GameData StartStage(int chapter, int level, int stage, int progression)
	{
		GameData data = Scenes.StartStage(chapter, level, stage);
		data.progression = progression;
		// Nine upgrade levels. The seventh is granted only from progression 20 on.
		data.upgradeLevels = new[] { 1, 1, 1, 1, 1, 1, progression >= 20 ? 1 : 0, 0, 0 };
		data.controlType = 2;
		return data;
	}

	// RBRScore as the engine loads it after a run of that stage, with the Game Data as ScoreCalculator leaves it.
	static GameData Score(int chapter, int level, int stage, bool perfect, bool combo)
	{
		Engine.RegisterScene("RBRScore", Scenes.Score);
		GameData data = Build(Scenes.GameData).GetComponent<GameData>();
		data.chapter = chapter;
		data.level = level;
		data.stage = stage;
		data.levelSurvive = true;
		data.perfectRun = perfect;
		data.comboReward = combo;
		data.playerScore = 400;
		data.comboBonus = 60;
		data.healthBonus = 30;
		data.powerUpBonus = 50;
		data.distanceBonus = 125;
		data.playerGainedScore = 665;
		// Bonuses sum to the gain: 400 + 60 + 30 + 50 + 125 = 665. The gain is added to gold, and
		// the result is also the total.
		data.playerTotalScore = data.gold += 665;
		Application.LoadLevel("RBRScore");
		Engine.Step();
		Engine.Step();
		return data;
	}

	[Fact]
	public void SurvivedRunAddsItsBonusesToTheSavedGoldAndReportsTheRun()
	{
		// The save of a player who has cleared 1-1-2: a power-up slot and the speed boost, gold and kills.
		foreach (string key in new[] { "progression", "upgradeLevels2", "upgradeLevels4" }) PlayerPrefs.SetInt(key, key == "progression" ? 2 : 1);
		PlayerPrefs.SetInt("gold", 1000);
		PlayerPrefs.SetInt("zombiesKilled", 5);
		PlayerPrefs.SetInt("powerUpCollected", 2);
		GameData data = Program.Play(1, 1, 3, 300);
		ScoreCalculator run = Program.LastRun;
		var events = FlurryAndroid.Events.Where(e => !e.timed).ToList();
		Assert.Equal(new[] { "Health at Finish", "Weapon Used", "Perfect Run", "Combo Reward", "Gold Gained" }, events.Select(e => e.name));
		Assert.All(events, e => Assert.Equal("Ch 1 Stg 3", e.parameters.Keys.Single()));
		// Gold is logged in bands 500 wide: a gain of 1234 falls in 1000, logged as 1000 to 1500.
		int health = int.Parse(events[0].parameters.Values.Single()), gold = data.playerGainedScore / 500 * 500;
		// Weapon is logged as 1. The two flags are logged through bool.ToString.
		Assert.Equal(new[] { "1", data.perfectRun.ToString(), data.comboReward.ToString(), gold + " to " + (gold + 500) }, events.Skip(1).Select(e => e.parameters.Values.Single()));

		Assert.True(data.levelSurvive && health > 0 && run.maxCombo > 0);
		// The combo reward is earned from a max combo of 12.
		Assert.Equal(run.maxCombo >= 12, data.comboReward);
		Assert.Equal(125f, data.distance);
		// Health bonus is half the finishing health, rounded down (75 gives 37). Combo bonus is 20
		// per max combo, and distance bonus is 125 for the full 125 distance.
		Assert.Equal(new[] { Mathf.FloorToInt(health / 2f), run.maxCombo * 20, 125 }, new[] { data.healthBonus, data.comboBonus, data.distanceBonus });
		Assert.Equal(data.playerScore + data.healthBonus + data.comboBonus + data.powerUpBonus + data.distanceBonus, data.playerGainedScore);
		Assert.Equal(1000 + data.playerGainedScore, data.gold);
		Assert.Equal(data.gold, data.playerTotalScore);
		// Saved kills and power-ups are added to, not replaced.
		Assert.Equal(new[] { 5 + run.totalKillAmt, 2 + run.powerUpAmt }, new[] { data.zombiesKilled, data.powerUpCollected });
		Assert.Equal("RBRScore", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LostStoryRunGetsNoBonusesAndShowsTheFailedScreen()
	{
		// Stage indexes are (chapter-1)*15 + (level-1)*5 + stage, so 2-1-1 is 16 and 1-2-5 is 10.
		// A lost run leaves progression at 15 and star 16 at 0.
		GameData data = StartStage(2, 1, 1, 15);
		ScoreCalculator run = RunIntoObstacles(5);
		Assert.False(data.levelSurvive || data.comboReward);
		Assert.True(run.maxCombo > 0 && run.maxCombo < 15);
		// A lost story run gets none of the four bonuses, so the gain is the bare score.
		Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { data.healthBonus, data.comboBonus, data.powerUpBonus, data.distanceBonus });
		Assert.True(data.playerScore > 0);
		Assert.Equal(data.playerScore, data.playerGainedScore);
		Assert.Equal(data.playerGainedScore, data.gold);
		Assert.Contains(FlurryAndroid.Events, e => e.name == "Gold Gained" && e.parameters.ContainsKey("Ch 2 Stg 1"));

		Assert.Equal("summary_frame_failed", SpriteOf("Summary Frame"));
		Assert.Equal("sisbaby_eaten", SpriteOf("Illustration"));
		Assert.Contains("Sound_Score_Defeat", AudioController.Played);
		Assert.Null(Find("Next"));
		Assert.Equal("Health Bonus", Shown(Find("Title 2")));
		Assert.Equal(15, data.progression);
		Assert.Equal(0, data.starSystem[16]);
		Click(Find("Return"));
		Engine.Step();
		Assert.Equal("RBRChapterSelect", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(5f, true)]
	[InlineData(1000f, false)]
	public void EndlessRunCountsItsDistanceAgainstTheChaptersRecord(float record, bool beaten)
	{
		// endlessRecord2 is the chapter 2 record. A record of 5 is beaten by any run past 5 m;
		// 1000 is not.
		PlayerPrefs.SetFloat("endlessRecord2", record);
		GameData data = StartStage(2, 3, 1, 30);
		data.isEndless = true;
		RunIntoObstacles(int.MaxValue);
		Assert.True(!data.levelSurvive && data.distance > 5);
		// The endless distance bonus is the floored distance, and there is no health bonus.
		Assert.Equal(Mathf.FloorToInt(data.distance), data.distanceBonus);
		Assert.Equal(0, data.healthBonus);
		Assert.Equal(data.playerScore + data.comboBonus + data.powerUpBonus + data.distanceBonus, data.playerGainedScore);
		Assert.Equal(beaten ? data.distance : record, data.endlessRecord2);
		// Distance is logged in 25 m bands: 63.4 m gives 50, logged as 50 to 75m.
		int d = (int)data.distance / 25 * 25;
		Assert.Equal(d + " to " + (d + 25) + "m", FlurryAndroid.Events.Single(e => e.name == "Endless Distance").parameters["Endless Ch 2"]);
		// Endless gold is logged under stage 0.
		Assert.Contains(FlurryAndroid.Events, e => e.name == "Gold Gained" && e.parameters.ContainsKey("Ch 2 Stg 0"));

		Assert.Equal("summary_frame", SpriteOf("Summary Frame"));
		Assert.Equal("Achieved " + data.distance.ToString("f1") + "m", Shown(Find("Distance")));
		Assert.Equal(new[] { "Distance Bonus", data.distanceBonus.ToString() }, new[] { Shown(Find("Title 2")), Shown(Find("Value 2")) });
		Assert.Null(Find("Next"));
		Assert.Null(Find("High Score Frame"));
		// The high score frame appears only after about 2 s, at scale 200, and only when the
		// record was beaten.
		Engine.Run(2.1f);
		Assert.Equal(beaten, Find("High Score Frame") != null);
		if (beaten) Assert.Equal(200, ScaleOf("High Score Frame"));
		Assert.False(data.endlessHighScore);
		Click(Find("Return"));
		Engine.Step();
		Assert.Equal("RBREndlessSelect", Application.loadedLevelName);
		Assert.Equal(data.endlessRecord2, Reloaded().endlessRecord2);
	}

	[Fact]
	public void EscapedStageEarnsStarsRaisesProgressionGrantsUpgradesAndSaves()
	{
		// Progression 9 and one star on stage 10 (1-2-5). Clearing it raises progression to 10,
		// stars to 2, and the sixth upgrade to 1.
		PlayerPrefs.SetInt("progression", 9);
		PlayerPrefs.SetInt("starSystem10", 1);
		GameData data = Score(1, 2, 5, false, true);
		Assert.Equal("summary_frame_escaped", SpriteOf("Summary Frame"));
		Assert.Equal("sisbaby_score", SpriteOf("Illustration"));
		Assert.Contains("Sound_Score_Victory", AudioController.Played);
		Assert.NotNull(Find("Next"));
		Assert.Equal(2, data.starSystem[10]);
		Assert.Equal(10, data.progression);
		// Only new item 9 is flagged.
		Assert.Equal(new[] { 9 }, Enumerable.Range(0, 13).Where(i => data.newItems[i]));
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 0, 0, 0 }, data.upgradeLevels);
		string[] labels = { "Score", "Title 1", "Value 1", "Title 2", "Value 2", "Title 3", "Value 3", "Gained Gold", "Total Gold" };
		Assert.Equal(new[] { "400", "Combo Bonus", "60", "Health Bonus", "30", "Backpack Bonus", "50", "665", "665" }, labels.Select(l => Shown(Find(l))));

		// The summary scales in over a second of game time, then each star earned.
		Engine.Run(0.5f);
		Assert.InRange(ScaleOf("Summary Frame"), 201, 999);
		Assert.Equal(0, ScaleOf("Star 1"));
		Engine.Run(2);
		// The frame settles at 200 and the two earned stars at 160. The third, not earned, stays
		// at 0.
		Assert.Equal(new[] { 200f, 160, 160, 0 }, new[] { "Summary Frame", "Star 1", "Star 2", "Star 3" }.Select(ScaleOf));

		GameData saved = Reloaded();
		Assert.Equal(new[] { 10, 2, 1, 665 }, new[] { saved.progression, saved.starSystem[10], saved.upgradeLevels[5], saved.gold });
		Assert.True(saved.newItems[9]);
	}

	[Fact]
	public void ReplayingAnEarlierStageKeepsTheBestStarsAndTheProgression()
	{
		// Progression 25 is past stage 3, and its saved 3 stars beat this run's 1, so both stay.
		// The seventh upgrade is already 1 because progression is past 20.
		PlayerPrefs.SetInt("progression", 25);
		PlayerPrefs.SetInt("starSystem3", 3);
		GameData data = Score(1, 1, 3, false, false);
		Assert.Equal(3, data.starSystem[3]);
		Assert.Equal(25, data.progression);
		Assert.DoesNotContain(true, data.newItems);
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 0, 0 }, data.upgradeLevels);
		Engine.Run(2);
		Assert.Equal(new[] { 160f, 0, 0 }, new[] { "Star 1", "Star 2", "Star 3" }.Select(ScaleOf));
	}

	[Fact]
	public void AllFortyFiveStarsOfAChapterGiveItsDiamondsOnce()
	{
		// Chapter 2 is stages 16 to 30. Fourteen at 3 stars plus stage 20 at 2 makes 44. This
		// perfect combo run on 2-1-5, stage 20, brings the total to 45.
		for (int i = 16; i <= 30; i++) PlayerPrefs.SetInt("starSystem" + i, i == 20 ? 2 : 3);
		PlayerPrefs.SetInt("cash", 4);
		GameData data = Score(2, 1, 5, true, true);
		Assert.Null(Find("Star Diamond Notification"));
		// The reward comes after the star animation: 4 + 10 = 14 diamonds, with
		// chapterCashGiven[1] set.
		Engine.Run(2.5f);
		Assert.Equal(14, data.cash);
		Assert.True(data.chapterCashGiven[1]);
		Click(Find("Star Diamond Okay"));
		Assert.Null(Find("Star Diamond Notification"));

		// Loading RBRScore again gives no more diamonds and shows no notification.
		Application.LoadLevel("RBRScore");
		Engine.Run(3);
		Assert.Equal(14, data.cash);
		Assert.Null(Find("Star Diamond Notification"));
	}

	/// <summary>
	/// A regex of the accepted post openings, filled in with the gold and kill counts.
	/// </summary>
	static string Texts(int gold, int kills)
	{
		return "^(Hmmm\\.\\. I've got " + gold + " Gold|Yeah, I've killed " + kills + " zombies|Guys! I think|How I wish this is real money\\.\\. I've got "
			+ gold + " Gold|If you read this|Seriously guys|I wish I was like him when I was a kid\\.\\. He killed " + kills + " zombies)";
	}

	[Fact]
	public void SharingLogsInFirstPostsAndGivesTenPercentOncePerNetwork()
	{
		GameData data = Score(1, 1, 3, false, false);
		data.zombiesKilled = 77;
		// The first Facebook click only logs in, asking for two permissions. The post goes out a
		// step later.
		Click(Find("Facebook"));
		Assert.Empty(Facebook.instance.Posts);
		Engine.Step();
		Assert.Equal(new[] { "user_games_activity", "publish_actions" }, FacebookAndroid.Permissions);
		Assert.Matches(Texts(665, 77), Facebook.instance.Posts.Single());
		Assert.Equal("Gained 10%\nextra gold!", Shown(Find("Social Text")));
		// Ten percent of the 400 score is 40: the score becomes 440, and gain and gold become 665
		// + 40 = 705.
		Assert.Equal(new[] { 440, 705, 705, 705 }, new[] { data.playerScore, data.playerGainedScore, data.playerTotalScore, data.gold });
		Assert.Equal(new[] { "440", "705", "705" }, new[] { "Score", "Gained Gold", "Total Gold" }.Select(l => Shown(Find(l))));
		Click(Find("Social Okay"));
		Assert.Null(Find("Social Notification"));

		// A second Facebook post goes out with no new permission request, and the score stays 440.
		Click(Find("Facebook"));
		Assert.Equal(2, Facebook.instance.Posts.Count);
		Assert.Single(FacebookAndroid.Permissions, "user_games_activity");
		Assert.NotNull(Find("Social Notification"));
		Assert.Equal(440, data.playerScore);

		// Twitter pays its own 10% once: 44 on 440 makes 484. Its text carries the updated 705
		// gold.
		Click(Find("Twitter"));
		Engine.Step();
		Assert.True(TwitterAndroid.isLoggedIn());
		Assert.Matches(Texts(705, 77) + ".* @examplestudio #\\w+ .+ http://store.example/app$", TwitterAndroid.Posts.Single());
		Assert.Equal(484, data.playerScore);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AFailedPostShowsTheFailureAndGivesNoBonus()
	{
		GameData data = Score(1, 1, 3, false, false);
		// With both fakes failing, each network shows its own failure text, nothing is posted, and
		// the score stays 400.
		Facebook.failing = TwitterAndroid.failing = true;
		Click(Find("Facebook"));
		Engine.Step();
		Assert.Equal("Facebook post\nfailed!", Shown(Find("Social Text")));
		Click(Find("Twitter"));
		Engine.Step();
		Assert.Equal("Twitter tweet\nfailed!", Shown(Find("Social Text")));
		Assert.Empty(Facebook.instance.Posts.Concat(TwitterAndroid.Posts));
		Assert.Equal(400, data.playerScore);
	}

	[Theory]
	[InlineData(1, 1, 3, "RBRLoadout", 0, 1, 1, 4)]
	[InlineData(1, 1, 5, "RBRLoadout", 0, 1, 2, 1)]
	[InlineData(3, 3, 4, "RBRCutscene", 4, 3, 3, 5)]
	[InlineData(1, 3, 5, "RBRCutscene", 2, 2, 1, 1)]
	[InlineData(2, 3, 5, "RBRCutscene", 3, 3, 1, 1)]
	[InlineData(3, 3, 5, "RBRCutscene", 5, 3, 1, 1)]
	public void NextLoadsTheNextStagesScene(int chapter, int level, int stage, string scene, int cutscene, int nextChapter, int nextLevel, int nextStage)
	{
		GameData data = Score(chapter, level, stage, false, false);
		// Only stage 3-3-5 (335) has no Return button.
		Assert.Equal(chapter * 100 + level * 10 + stage != 335, Find("Return") != null);
		Click(Find("Next"));
		Engine.Step();
		Assert.Equal(scene, Application.loadedLevelName);
		// After a level's fifth stage, Next goes to a cutscene and the next level. From 1-3-5 that
		// is chapter 2 with cutscene 2; within a level it goes to RBRLoadout and the next stage.
		Assert.Equal(cutscene, data.cutsceneNum);
		Assert.Equal(new[] { nextChapter, nextLevel, nextStage }, new[] { data.chapter, data.level, data.stage });
		// Next shows exactly one interstitial, End Stage.
		Assert.Equal(new[] { "End Stage" }, ChartBoostAndroid.ShownInterstitials);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheDreamStageMovesOnByItselfToTheFirstCutscene()
	{
		// Stage 1-1-1 moves on by itself to cutscene 1 and stage 1-1-2, without the victory sound.
		// It sets progression to 1, gives 2 stars, and makes the first five upgrades 1, 1, 0, 1,
		// 0.
		GameData data = Score(1, 1, 1, true, false);
		Assert.Equal("RBRCutscene", Application.loadedLevelName);
		Assert.Equal(1, data.cutsceneNum);
		Assert.Equal(new[] { 1, 1, 2 }, new[] { data.chapter, data.level, data.stage });
		Assert.Equal(new[] { 1, 2 }, new[] { data.progression, data.starSystem[1] });
		Assert.Equal(new[] { 1, 1, 0, 1, 0 }, data.upgradeLevels.Take(5));
		Assert.DoesNotContain("Sound_Score_Victory", AudioController.Played);
		Assert.Empty(Engine.Errors);
	}
}
