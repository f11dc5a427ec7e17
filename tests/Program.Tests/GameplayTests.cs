/*
 * Plays real stages through Scenes.StartStage and drives the player with simulated tilt, taps, the
 * horizontal axis and HUD button messages. Results are read from HUD text, sprite names, player
 * components, Time.timeScale and the loaded level name. Play sets data, player and fire, so it
 * must run before anything uses them. Tests that try more than one setup call Restart before each
 * new Play. Many tests finish by requiring Engine.Errors to be empty, so a logged error fails a
 * test even when the behaviour matches.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// RBRGameplay as the start builds it: steering, firing and reloading, melee, health, pause and leaving, slow motion,
// the dream stage and the tutorials.
public class GameplayTests : HostTest
{
	/// <summary>
	/// The Game Data that Play received. The test's set callback edits it before the intro ends,
	/// and later checks read saved flags from it.
	/// </summary>
	GameData data;
	PlayerController player;
	PlayerFire fire;

	// The stage loaded as the start loads it (with the Game Data set as saved), stepped until the intro run ends.
	void Play(int chapter, int level, int stage, Action<GameData> set = null)
	{
		data = Scenes.StartStage(chapter, level, stage);
		// The settings are applied before any Step, so the intro and the stage start already see
		// them.
		if (set != null) set(data);
		// Checks that Player exists before reading its component, because Find returns null until
		// the player has been created. Waits up to 10 seconds for the Normal state.
		Assert.True(Engine.RunUntil(() => GameObject.Find("Player") != null
			&& GameObject.Find("Player").GetComponent<PlayerController>().CurrentState is PlayerController.Normal, 10));
		player = GameObject.Find("Player").GetComponent<PlayerController>();
		fire = player.GetComponent<PlayerFire>();
	}

	static GameObject Find(string name) { return GameObject.Find(name); }
	static GameObject[] Bullets() { return GameObject.FindGameObjectsWithTag("Player Bullet"); }
	/// <summary>
	/// Sends OnPress to a named HUD object as a touch would. A missing object throws
	/// NullReferenceException.
	/// </summary>
	static void Press(string button, bool down) { Find(button).SendMessage("OnPress", down); }
	float X { get { return player.transform.position.x; } }

	[Fact]
	public void TiltSteersWithinTheFieldAndTheDynamicCameraFollows()
	{
		// Camera type 1, sensitivity 3 and upgrade slot 1 at level 2.
		Play(1, 1, 3, d => { d.cameraType = 1; d.sensitivity = 3; d.upgradeLevels[1] = 2; });
		Input.SetAcceleration(new Vector3(0, -0.5f, 0));
		Engine.Step();
		// A tilt of 0.5 moves the player 3 in one step, written as 0.5 * 2 * 3: the tilt times the
		// two values set above.
		Assert.Equal(0.5f * 2 * 3, X, 3);
		Engine.Run(1);
		// The player stops at the field edge of 50, with the dynamic camera at 30, which is 0.6 of
		// the player's x. The same holds at -50 with the camera at -30, and z stays at 40.
		Assert.Equal(50, X);
		Assert.Equal(new Vector3(30, 300, 0), Find("Main Camera").transform.position);
		Input.SetAcceleration(new Vector3(0, 0.5f, 0));
		Engine.Run(2);
		Assert.Equal(-50, X);
		Assert.Equal(-30, Find("Main Camera").transform.position.x);
		Assert.Equal(40, player.transform.position.z);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void InTheEditorTheHorizontalAxisSteersAndTheStaticCameraStays()
	{
		Engine.IsEditor = true;
		Play(1, 1, 3);
		// Tilt is set as well, but in the editor the player follows the axis and ends at -10 after
		// 0.2 seconds, which is 50 per second. The camera stays at (0, 300, 0).
		Input.SetAcceleration(new Vector3(0, -1, 0));
		Input.SetAxis("Horizontal", -1);
		Engine.Run(0.2f);
		Assert.Equal(-10, X, 3);
		Assert.Equal(new Vector3(0, 300, 0), Find("Main Camera").transform.position);
	}

	[Fact]
	public void TapControlMovesTowardTheTouchedSideWhileTouched()
	{
		Play(1, 1, 3, d => d.controlType = 1);
		Input.SetAcceleration(new Vector3(0, -1, 0));
		Input.SetMousePosition(new Vector3(Screen.width, Screen.height / 2, 0));
		Engine.Run(0.2f);
		// With tap control, tilt is ignored and nothing moves until Fire1 is held.
		Assert.Equal(0, X);
		Input.SetButton("Fire1", true);
		Engine.Run(0.2f);
		Assert.Equal(10, X, 3);
		Input.SetMousePosition(new Vector3(0, Screen.height / 2, 0));
		Engine.Run(0.4f);
		// Moving from +10 to -10 in 0.4 seconds is the same 50 per second in the other direction.
		Assert.Equal(-10, X, 3);
	}

	[Fact]
	public void AutomaticFireCountsAmmoDownOnTheHudAndReloadsWhenEmpty()
	{
		Play(1, 1, 3, d => d.weapon = 2);
		GameObject ammo = Find("Ammo");
		// Automatic fire shows no Fire or Reload button.
		Assert.Null(Find("Fire"));
		Assert.Null(Find("Reload"));
		Engine.Step();
		Engine.Step();
		// After two Steps one round has gone, so the ammo reads 11 and a single bullet with damage
		// 15 exists.
		Assert.Equal("11", Shown(ammo));
		Bullet shot = Bullets().Single().GetComponent<Bullet>();
		Assert.Equal(15, shot.damage);
		Assert.Contains("Sound_Weapon_1_shot2", AudioController.Played);
		float z = shot.transform.position.z;
		Engine.Step();
		// Normal bullets move 4 toward lower z on each step.
		Assert.Equal(z - 4, shot.transform.position.z, 3);

		Assert.True(Engine.RunUntil(() => Shown(ammo) == "0", 4));
		float empty = Time.time;
		Assert.True(Engine.RunUntil(() => Shown(ammo) == "12", 2));
		// Reloading from 0 to 12 takes between 0.8 and 0.975 seconds. The bounds are written as
		// 0.3 plus 0.5, and 0.3 plus 0.625 plus 0.05 of slack.
		Assert.InRange(Time.time - empty, 0.3f + 0.5f, 0.3f + 0.625f + 0.05f);
		Assert.Contains("Sound_Weapon_1_reload", AudioController.Played);
		Engine.Run(0.1f);
		Assert.Equal("11", Shown(ammo));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ManualFireShootsOnlyWhileTheFireButtonIsHeldAndReloadRefills()
	{
		Play(1, 1, 3, d => d.controlType = 2);
		GameObject ammo = Find("Ammo");
		Input.SetAcceleration(new Vector3(0, -1, 0));
		Engine.Run(1);
		// With manual fire the ammo reads 10 and no bullet exists while tilt carries the player to
		// 50.
		Assert.Equal("10", Shown(ammo));
		Assert.Empty(Bullets());
		Assert.Equal(50, X);
		Press("Fire", true);
		Engine.Run(0.7f);
		// Holding for 0.7 seconds fires three rounds.
		Assert.Equal("7", Shown(ammo));
		Press("Fire", false);
		Engine.Run(1);
		Assert.Equal("7", Shown(ammo));
		Find("Reload").SendMessage("OnClick");
		// The reload click is still at 7 after 0.74 seconds and full at 10 by 0.94 seconds.
		Engine.Run(0.74f);
		Assert.Equal("7", Shown(ammo));
		Engine.Run(0.2f);
		Assert.Equal("10", Shown(ammo));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ShotgunFiresItsPelletsInASpreadForOneRound()
	{
		Play(1, 1, 3, d => d.weapon = 9);
		// Six pellets appear together for a single round of ammo, and none are added on the next
		// Step.
		Assert.True(Engine.RunUntil(() => Bullets().Length == 6, 1));
		Engine.Step();
		Assert.Equal(6, Bullets().Length);
		Assert.Equal("9", Shown(Find("Ammo")));
		Engine.Run(0.1f);
		// Each pellet flies within 22.5 degrees either side of straight ahead, and they part.
		Assert.All(Bullets(), b => Assert.InRange(b.transform.position.x / (35 - b.transform.position.z), -0.415f, 0.415f));
		Assert.True(Bullets().Select(b => b.transform.position.x).Distinct().Count() > 3);
	}

	[Fact]
	public void PiercingBulletsGoThroughZombiesAndOthersStopAtTheFirst()
	{
		foreach (int piercing in new[] { 0, 1 })
		{
			// Restart before each Play, so the second loop pass gets a fresh stage.
			Restart();
			Play(1, 1, 3, d => d.upgradeLevels[7] = piercing);
			// Both zombies stand in the player's lane, the back one 30 further down the bullets'
			// path.
			Enemy front = Zombie(0, 0), back = Zombie(0, -30);
			Engine.Run(0.5f);
			Assert.True(front.health < 100);
			Assert.Equal(piercing == 1, back.health < 100);
		}
	}

	[Fact]
	public void ReverseBulletsFlyBackwardsFourTimesAsFast()
	{
		Play(1, 1, 3, d => d.reverse = true);
		Assert.True(Engine.RunUntil(() => Bullets().Length == 1, 1));
		Transform shot = Bullets()[0].transform;
		float z = shot.position.z;
		Engine.Step();
		// Reverse bullets move +16 on each step, against -4 normally.
		Assert.Equal(z + 16, shot.position.z, 3);
	}

	[Fact]
	public void LauncherRoundsGoThroughZombiesOrBlowUpAroundTheFirst()
	{
		Play(1, 1, 3, d => d.weapon = 13);
		Enemy front = Zombie(0, 0), back = Zombie(0, -30);
		Engine.Run(0.6f);
		// Weapon 13 must hurt both zombies in the lane by more than 25.
		Assert.True(front.health < 100 - 25 && back.health < 100 - 25);

		Restart();
		Play(1, 1, 3, d => d.weapon = 15);
		// Weapon 15: the zombie hit and one 20 to the side and 5 along each lose 35, one 40 to the
		// other side is untouched, and the player keeps full health.
		Enemy hit = Zombie(0, 0), near = Zombie(20, 5), far = Zombie(-40, 0);
		Engine.Run(0.5f);
		Assert.Equal(100 - 35, hit.health);
		Assert.Equal(100 - 35, near.health);
		Assert.Equal(100, far.health);
		Assert.Equal(player.playerMaxHealth, player.playerHealth);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MeleeSlashKillsAZombieNearbyThenCoolsDownOnItsLabel()
	{
		Play(1, 1, 3, d => d.upgradeLevels[3] = 1);
		Assert.NotNull(Find("Melee Icon"));
		Assert.Null(Find("Melee Cooldown"));
		Enemy zombie = Zombie(0, 25);
		Press("Melee Button", true);
		// The slash spawns at once on the press, before any Step, with the melee clip playing, the
		// cooldown label at 10 and firing off.
		Press("Melee Button", false);
		GameObject slash = GameObject.FindGameObjectWithTag("Melee");
		Assert.Equal("melee1(Clone)", slash.name);
		Assert.Equal("PlayerMelee1", Find("Player Sprite").GetComponent<tk2dAnimatedSprite>().CurrentClip);
		Assert.Equal("10", Shown(Find("Melee Cooldown")));
		Assert.False(fire.fireActive);
		Engine.Step();
		// A zombie 25 ahead dies on the next Step and counts as one kill.
		Assert.IsType<Enemy.Die>(zombie.CurrentState);
		Assert.Equal(1, Find("Level Controller").GetComponent<ScoreCalculator>().totalKillAmt);
		Engine.Run(0.5f);
		Assert.True(fire.fireActive);
		Assert.Equal("PlayerRunNormal", Find("Player Sprite").GetComponent<tk2dAnimatedSprite>().CurrentClip);
		Assert.Null(GameObject.FindGameObjectWithTag("Melee"));
		// Three seconds in, the label reads 7, and a press during the cooldown spawns no slash.
		Engine.Run(3);
		Assert.Equal("7", Shown(Find("Melee Cooldown")));
		Press("Melee Button", true);
		Assert.Null(GameObject.FindGameObjectWithTag("Melee"));
		Engine.Run(7);
		// By about 10.5 seconds the label is gone and the icon is fully opaque, so a press spawns
		// a slash again.
		Assert.Null(Find("Melee Cooldown"));
		Assert.Equal(1f, Find("Melee Icon").GetComponent<tk2dSprite>().color.a);
		Press("Melee Button", true);
		Assert.NotNull(GameObject.FindGameObjectWithTag("Melee"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MeleeNeedsTheUpgradeAndWithTapControlHoldsMovementHalfASecond()
	{
		Play(1, 1, 3);
		// Without the melee upgrade, no melee button is built.
		Assert.Null(Find("Melee Button"));

		Restart();
		Play(1, 1, 3, d => { d.controlType = 1; d.upgradeLevels[3] = 3; });
		Input.SetButton("Fire1", true);
		Input.SetMousePosition(new Vector3(Screen.width, 0, 0));
		Press("Melee Button", true);
		Assert.Equal("melee3(Clone)", GameObject.FindGameObjectWithTag("Melee").name);
		// At upgrade level 3 the slash is melee3 and the cooldown is 6.
		Assert.Equal("6", Shown(Find("Melee Cooldown")));
		// Tap movement to the right is held back: still at 0 after 0.48 seconds, moving by 0.58.
		Engine.Run(0.48f);
		Assert.Equal(0, X);
		Engine.Run(0.1f);
		Assert.True(X > 0);
		float x = X;
		// Releasing the melee button does not stop the tap movement.
		Press("Melee Button", false);
		Engine.Run(0.1f);
		Assert.True(X > x);
	}

	// An obstacle of the field in the player's path.
	void RunIntoObstacle()
	{
		// Spawned on the player; 0.2 seconds covers the collision.
		UnityEngine.Object.Instantiate(Resources.Load("obstacles/obst_1_1"), player.transform.position, Quaternion.identity);
		Engine.Run(0.2f);
	}

	[Fact]
	public void HitsLowerHealthOnTheHudAndEndThePerfectRun()
	{
		Play(1, 1, 3, d => d.upgradeLevels[0] = 2);
		// Upgrade slot 0 at level 2 gives 80 health and HUD icons up to Health 4.
		Assert.Equal(80, player.playerHealth);
		Assert.NotNull(Find("Health 4"));
		Assert.Null(Find("Health 5"));
		Assert.True(data.perfectRun);
		RunIntoObstacle();
		// One hit of 10 breaks the top icon, switches the portrait to hit for under half a second,
		// and ends the perfect run.
		Assert.Equal(70, player.playerHealth);
		Assert.Equal("icon_pacifier_broken", Find("Health 4").GetComponent<tk2dSprite>().spriteName);
		Assert.Equal("icon_pacifier", Find("Health 3").GetComponent<tk2dSprite>().spriteName);
		Assert.Equal("portrait_hit", Find("Status Portrait").GetComponent<tk2dSprite>().spriteName);
		Assert.False(data.perfectRun);
		Engine.Run(0.5f);
		Assert.Equal("portrait_healthy", Find("Status Portrait").GetComponent<tk2dSprite>().spriteName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AtNoHealthThePlayerDiesAndTheStageCountsAsLost()
	{
		Play(1, 1, 3, d => d.upgradeLevels[0] = 0);
		// Set true first, so reading false afterwards shows that the death cleared it.
		data.levelSurvive = true;
		for (int i = 0; i < 3; i++) RunIntoObstacle();
		Engine.Run(0.5f);
		// Three hits of 10 leave 10 health with a critical portrait and a single icon. The fourth
		// hit goes to the score scene.
		Assert.Equal(10, player.playerHealth);
		Assert.Equal("portrait_critical", Find("Status Portrait").GetComponent<tk2dSprite>().spriteName);
		Assert.NotNull(Find("Health 1"));
		Assert.Null(Find("Health 2"));
		RunIntoObstacle();
		Assert.Equal("RBRScore", Application.loadedLevelName);
		Assert.False(data.levelSurvive);
	}

	[Fact]
	public void PauseFreezesTheRunUntilResumed()
	{
		Play(1, 1, 3);
		Input.SetAcceleration(new Vector3(0, -0.1f, 0));
		Engine.Run(1);
		GameObject pause = Find("Pause");
		pause.SendMessage("OnClick");
		Engine.Step();
		// The second click goes to the held Pause object, which Find no longer returns, and the
		// game must stay paused.
		pause.SendMessage("OnClick");
		float run = player.runDistance, x = X;
		string ammo = Shown(Find("Ammo"));
		Assert.NotNull(Find("Pause Screen"));
		Assert.Null(Find("Pause"));
		Engine.Run(2);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(run, player.runDistance);
		Assert.Equal(x, X);
		Assert.Equal(ammo, Shown(Find("Ammo")));
		Find("Resume").SendMessage("OnClick");
		// Resume puts time back at once, without a Step.
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Find("Pause Screen"));
		Assert.NotNull(Find("Pause"));
		Engine.Run(1);
		Assert.True(player.runDistance > run && X > x);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RetryAndReturnLeaveThePausedStageAtNormalSpeed()
	{
		Play(1, 1, 3);
		Find("Pause").SendMessage("OnClick");
		Find("Retry").SendMessage("OnClick");
		Engine.Step();
		Assert.Equal("RBRLoadout", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);

		Restart();
		Play(1, 1, 3);
		Find("Pause").SendMessage("OnClick");
		Find("Return").SendMessage("OnClick");
		Engine.Step();
		Assert.Equal("RBRChapterSelect", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		// Leaving keeps the same Game Data object and records the build index of RBRLoading as the
		// previous scene.
		Assert.Same(data, GameObject.FindGameObjectWithTag("Game Data").GetComponent<GameData>());
		Assert.Equal(Array.IndexOf(Engine.BuildOrder, "RBRLoading"), data.previousScene);
	}

	[Fact]
	public void QuitEndsTheLevelSavesTheOptionsAndGoesToTheSelectScreen()
	{
		// Covers both endless and chapter runs. Each builds a fresh Game Data after Restart to
		// show that the options changed before Quit were saved.
		foreach (bool endless in new[] { false, true })
		{
			Restart();
			Play(1, 1, 3, d => d.isEndless = endless);
			bool ended = false;
			Messenger.AddListener("EndLevel", () => ended = true);
			data.controlType = 1;
			data.reverse = true;
			Find("Pause").SendMessage("OnClick");
			Find("Quit").SendMessage("OnClick");
			Engine.Step();
			Assert.True(ended);
			Assert.Equal(endless ? "RBREndlessSelect" : "RBRChapterSelect", Application.loadedLevelName);
			Assert.Equal(1, Time.timeScale);
			Restart();
			GameData saved = Build(Scenes.GameData).GetComponent<GameData>();
			Assert.Equal(1, saved.controlType);
			Assert.True(saved.reverse);
		}
	}

	[Fact]
	public void SlowMotionRunsAtHalfSpeedWithDoubleStrafeForFiveSeconds()
	{
		Play(1, 1, 3);
		Find("Slow Motion").SendMessage("OnClick");
		Assert.Equal(0.5f, Time.timeScale);
		// Slow motion halves the time scale and doubles strafe speed.
		Assert.Equal(2, player.strafeSpeed);
		// Still slow at 9.9 and normal by 10.1. At a scale of 0.5, ten seconds on the host is five
		// seconds of game time.
		Engine.Run(9.9f);
		Assert.Equal(0.5f, Time.timeScale);
		Engine.Run(0.2f);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, player.strafeSpeed);
	}

	[Fact]
	public void NextStageButtonAdvancesTheStageLevelAndChapter()
	{
		// Each row is a start chapter, level and stage followed by the expected ones. Stage 4 goes
		// to 5, stage 5 goes to the next level's stage 1, level 3 stage 5 goes to the next
		// chapter, and chapter 3 wraps to its own level 1.
		foreach (int[] step in new[] { new[] { 1, 1, 4, 1, 1, 5 }, new[] { 1, 1, 5, 1, 2, 1 }, new[] { 1, 3, 5, 2, 1, 1 }, new[] { 3, 3, 5, 3, 1, 1 } })
		{
			Restart();
			Play(step[0], step[1], step[2]);
			Find("Next Stage").SendMessage("OnClick");
			Engine.Step();
			Assert.Equal("RBRLoadout", Application.loadedLevelName);
			Assert.Equal(new[] { step[3], step[4], step[5] }, new[] { data.chapter, data.level, data.stage });
		}
	}

	[Fact]
	public void TutorialPausesTheFirstStagesWithTheirTextUntilResumed()
	{
		Play(1, 1, 2);
		// The tutorial stops time without showing the pause screen, and run distance does not
		// change during a second of host time.
		Assert.Equal(0, Time.timeScale);
		Assert.Null(Find("Pause Screen"));
		Assert.Null(Find("Tutorial Tilt"));
		Assert.NotNull(Find("Tutorial Melee"));
		Assert.StartsWith("You can now use\nMelee Attack", Shown(Find("Tutorial Text")));
		float run = player.runDistance;
		Engine.Run(1);
		Assert.Equal(run, player.runDistance);
		// Okay removes the tutorial and gives back time scale 1 at once. Stage 1-1-3 shows no
		// tutorial at all.
		Find("Tutorial Okay").SendMessage("OnClick");
		Assert.Null(Find("Tutorial"));
		Assert.Equal(1, Time.timeScale);
		Assert.NotNull(Find("Pause"));

		Restart();
		Play(1, 1, 3);
		Assert.Null(Find("Tutorial"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void DreamStageEndsInASwarmThenFadesToASurvivedCount()
	{
		// Menu music playing beforehand must be stopped by the dream stage.
		AudioController.PlayMusic("Music_Menu");
		Play(1, 1, 1);
		Assert.Null(AudioController.Music);
		Assert.NotNull(Find("Dream Layer"));
		Assert.Null(Find("Dream Black"));
		Assert.StartsWith("Tilt or Tap", Shown(Find("Tutorial Text")));
		Find("Tutorial Okay").SendMessage("OnClick");
		// The HUD goes away within 40 seconds, at a run distance of exactly 100, with the dream
		// flags set on the player and the spawner.
		Assert.True(Engine.RunUntil(() => Find("HUD") == null, 40));
		float end = Time.time;
		Assert.Equal(100, player.runDistance);
		Assert.True(player.isDream);
		Assert.True(Find("Level Controller").GetComponent<EnemySpawner>().isDream);
		Assert.True(Engine.RunUntil(() => Find("Dream Black") != null, 8));
		// The black fade comes 7 seconds after the end, and the score scene 15 seconds after, with
		// the stage counted as survived.
		Assert.Equal(end + 7, Time.time, 1);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "RBRScore", 9));
		Assert.Equal(end + 15, Time.time, 1);
		Assert.True(data.levelSurvive);
		Assert.Empty(Engine.Errors);
	}
}
