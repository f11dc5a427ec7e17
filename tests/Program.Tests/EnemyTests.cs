/*
 * Starts gameplay stages through Scenes.StartStage and steps the engine while steering the player
 * with device tilt. It checks spawn times and places, each enemy kind's states and hits, kill gold
 * and combos, endless waves, the dream swarm and the boss. Stage must run first in each case,
 * because it sets data, spawner and started, which the helpers and checks read. Tagged, Await and
 * Watch find enemies by name prefix and tag, SteerTo aims or dodges, and Prefab maps an enemy back
 * to its source so health can be compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Enemies in the gameplay scene as the start builds it: the stage's spawning, each kind of enemy, combo gold, endless
// waves, the dream swarm and the boss.
public class EnemyTests : HostTest
{
	GameData data;
	EnemySpawner spawner;
	/// <summary>
	/// The game time when the spawner began, which the spawn timings are measured from.
	/// </summary>
	float started;

	// Starts the stage as the menu does, for a player with health to spare (and what `set` gives), past any tutorial,
	// and steps until the intro run ends and the spawner starts.
	void Stage(int chapter, int level, int stage, Action<GameData> set = null)
	{
		data = Scenes.StartStage(chapter, level, stage);
		// The health level is set after StartStage and before set runs, so a case can raise it
		// further, as the endless case does with 16.
		data.upgradeLevels[0] = 10;
		if (set != null) set(data);
		// The stage is ready once the level controller exists and its spawner is in mode 1; the
		// assert fails if that takes more than 10 s.
		Assert.True(Engine.RunUntil(() => Level != null && Level.GetComponent<EnemySpawner>().spawnMode == 1, 10));
		spawner = Level.GetComponent<EnemySpawner>();
		started = Time.time;
		// The tutorial is dismissed after started is taken, so timings count from the spawner's
		// start.
		if (GameObject.Find("Tutorial Okay") != null) Click(GameObject.Find("Tutorial Okay"));
	}

	/// <summary>
	/// Looked up again on every read, because the scene's objects change with each load and
	/// Restart.
	/// </summary>
	static GameObject Level { get { return GameObject.FindGameObjectWithTag("Level Controller"); } }
	static PlayerController Player { get { return GameObject.Find("Player").GetComponent<PlayerController>(); } }
	static ScoreCalculator Score { get { return Level.GetComponent<ScoreCalculator>(); } }

	static List<GameObject> Tagged(string name, string tag = "Enemy Object")
	{
		// This is a prefix match, so "walker" finds walker1(Clone), walker2(Clone) and so on.
		return GameObject.FindGameObjectsWithTag(tag).Where(e => e.name.StartsWith(name)).ToList();
	}

	// Steps until an object of that name (and tag) is on the field; it, or null.
	static GameObject Await(string name, float seconds, string tag = "Enemy Object")
	{
		GameObject found = null;
		// RunUntil stops at the first step on which the object appears; if none comes within the
		// time, found stays null.
		Engine.RunUntil(() => (found = Tagged(name, tag).FirstOrDefault()) != null, seconds);
		return found;
	}

	// The enemies that came on the field while stepping: name, when and where, and the enemy script.
	static List<(string name, float time, Vector3 at, Enemy enemy)> Watch(float seconds, Func<bool> until = null)
	{
		// Keyed by object, so each enemy is recorded once, at the first step it is seen; with no
		// until, the run lasts the full time.
		var seen = new Dictionary<GameObject, (string, float, Vector3, Enemy)>();
		Engine.RunUntil(() =>
		{
			foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy Object"))
				if (!seen.ContainsKey(e)) seen[e] = (e.name, Time.time, e.transform.position, e.GetComponent<Enemy>());
			return until != null && until();
		}, seconds);
		return seen.Values.ToList();
	}

	[Fact]
	public void TheStageRowSpawnsItsTypesOnTheirTimersWithPopUpsAndPowerUpCarriers()
	{
		Stage(1, 2, 5, d => d.upgradeLevels[8] = 2);
		// The stage's four spawn slots: walkers in the first two, and types 21 and 31 in the
		// others.
		Assert.Equal(new[] { 1, 1, 21, 31 }, new[] { spawner.first, spawner.second, spawner.third, spawner.fourth });
		var seen = Watch(17);
		Assert.Contains(seen, e => e.name.StartsWith("walker"));
		Assert.Contains(seen, e => e.name.StartsWith("enemy_21") && e.enemy is EnemyCharger);
		Assert.Contains(seen, e => e.name.StartsWith("enemy_31") && e.enemy.isZigZag);
		// Every enemy that appears behind the line at z 0 enters at z -120.
		Assert.All(seen.Where(e => e.at.z < 0), e => Assert.Equal(-120, e.at.z));
		// A carrier every 15 - 3 x 2 = 9 s; the pop-up after 15 s, whose zombie comes up behind the player when it goes.
		Assert.InRange(seen.Where(e => e.name == "enemy_powerUp(Clone)").Min(e => e.time) - started, 8.9f, 9.2f);
		// Exactly one enemy enters at z 100, about 16 s after the start.
		Assert.InRange(seen.Single(e => e.at.z == 100).time - started, 16, 16.2f);

		int count = -1;
		// Steps until two checks in a row see the same number of enemies. Count starts at -1, so
		// the first check never matches. The settled count must equal the spawner's own tally.
		Engine.RunUntil(() => { int now = GameObject.FindGameObjectsWithTag("Enemy Object").Length; bool same = now == count; count = now; return same; }, 5);
		Assert.Equal(count, spawner.enemyAmt);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NoPowerUpCarriersOnTheFirstTwoStages()
	{
		// Even with the carrier upgrade at 3, the second stage spawns no carriers.
		Stage(1, 1, 2, d => d.upgradeLevels[8] = 3);
		var seen = Watch(20);
		Assert.DoesNotContain(seen, e => e.name.StartsWith("enemy_powerUp"));
		Assert.Contains(seen, e => e.name.StartsWith("walker"));
	}

	// Tilts the device so that the player runs into the target's lane (or lines the gun up as the start does).
	static void SteerTo(GameObject target)
	{
		// The tilt is the player's x gap to the target divided by 4 and clamped to ±1. With the
		// player at 0, a target at 2 gives -0.5, and a target at 8 gives -2, so -1, full tilt.
		// With no target the tilt comes from Program.Aim(0).
		float tilt = target == null ? Program.Aim(0) : Mathf.Clamp((Player.transform.position.x - target.transform.position.x) / 4, -1, 1);
		Input.SetAcceleration(new Vector3(0, tilt, 0));
	}

	[Fact]
	public void AWalkerRunsUpClosesInShadowsThePlayerAndBitesOnContact()
	{
		Stage(1, 1, 3, d => d.weapon = 0);
		Enemy walker = Await("walker", 10).GetComponent<Enemy>();
		// The bite object is named after the walker, so walker1(Clone) gives walker1Attack.
		string bites = walker.name.Replace("(Clone)", "Attack");
		float health = Player.playerHealth;
		var states = new List<Type>();
		Engine.RunUntil(() =>
		{
			if (walker == null) return true;
			if (walker.CurrentState == null) return false;
			// A state is added only when it differs from the last one, so the list holds the order
			// of distinct states.
			if (states.Count == 0 || states.Last() != walker.CurrentState.GetType()) states.Add(walker.CurrentState.GetType());
			// The player keeps 30 away from its lane until it has come up behind, then stands.
			float x = walker.transform.position.x, away = x > 0 ? x - 30 : x + 30;
			bool coming = walker.CurrentState is Enemy.RunNormal || walker.CurrentState is Enemy.RunNearPlayer;
			Input.SetAcceleration(new Vector3(0, coming ? Mathf.Clamp((Player.transform.position.x - away) / 4, -1, 1) : 0, 0));
			// While beside the player, the walker stays 10 behind it in z, checked to 3 decimals.
			if (walker.CurrentState is Enemy.RunSidePlayer) Assert.Equal(Player.transform.position.z - 10, walker.transform.position.z, 3);
			return false;
		}, 20);
		Assert.Equal(new[] { typeof(Enemy.RunNormal), typeof(Enemy.RunNearPlayer), typeof(Enemy.RunSidePlayer) }, states);

		FieldEnemyAttacked bite = Tagged(bites, "Enemy Attack").Single().GetComponent<FieldEnemyAttacked>();
		Assert.Equal(walker.power, bite.attackPower);
		// The player loses the bite's power when it strikes (and as much again for any other bite striking with it).
		var pending = GameObject.FindGameObjectsWithTag("Enemy Attack").Select(a => a.GetComponent<FieldEnemyAttacked>()).Where(a => !a.attacked).ToList();
		health = Player.playerHealth;
		Assert.True(Engine.RunUntil(() => bite.attacked, 1));
		Assert.Equal(health - walker.power * pending.Count(a => a.attacked), Player.playerHealth);
		// Taking a bite ends the perfect run.
		Assert.False(data.perfectRun);
	}

	[Fact]
	public void AShotWalkerDiesAtNoHealthForAKillGoldAndItsDeathEffects()
	{
		Stage(1, 1, 3);
		Enemy walker = null;
		Assert.True(Engine.RunUntil(() =>
		{
			SteerTo(null);
			// Aiming on every step, this waits for a walker flagged as dead.
			return (walker = Tagged("walker").Select(e => e.GetComponent<Enemy>()).FirstOrDefault(e => e.isDead)) != null;
		}, 20));
		Vector3 at = walker.transform.position;
		Assert.Equal(0, walker.health);
		Assert.Equal(1, Level.GetComponent<LevelController>().enemiesKilled);
		Assert.Equal(1, Score.totalKillAmt);
		Assert.Equal(walker.currency, Score.playerScore);
		GameObject floating = GameObject.Find("floatingScore(Clone)");
		// The floating gold appears at the kill's x and z, at height 120.
		Assert.Equal(new Vector3(at.x, 120, at.z), floating.transform.position);
		Assert.Equal(walker.currency.ToString(), floating.GetComponent<tk2dTextMesh>().text);
		// The Currency text mesh shows new text only after the next frame commits it.
		Engine.Step();
		Assert.Equal(walker.currency.ToString(), Shown(GameObject.Find("Currency")));
		Assert.NotNull(GameObject.Find(walker.objDeath.name + "(Clone)"));
		Assert.True(Engine.RunUntil(() => walker == null, 0.2f));
		// The corpse is placed where the walker died.
		Assert.Equal(at, GameObject.Find(walker.objCorpse.name + "(Clone)").transform.position);
	}

	[Fact]
	public void AMeleeSlashKillsAWalkerOutright()
	{
		Stage(1, 1, 3, d => { d.weapon = 0; d.upgradeLevels[3] = 1; });
		Enemy walker = null;
		// Waits for a walker past z 20 before pressing the melee button.
		Assert.True(Engine.RunUntil(() => (walker = Tagged("walker").Select(e => e.GetComponent<Enemy>()).FirstOrDefault(e => e.transform.position.z > 20)) != null, 20));
		GameObject.Find("Melee Button").SendMessage("OnPress", true);
		Assert.True(Engine.RunUntil(() => walker.isDead || walker.CurrentState is Enemy.Die, 0.2f));
		// The walker's health is untouched, because the slash kills without wearing it down.
		Assert.Equal(walker.maxHealth, walker.health);
		Assert.Equal(1, Score.totalKillAmt);
		Assert.NotNull(GameObject.Find("effectMeleeHit(Clone)"));
	}

	[Fact]
	public void ASlowBulletSlowsAWalkerForItsDurationAndADistractionDrawsItOffTheField()
	{
		Stage(1, 1, 3, d => d.weapon = 0);
		Enemy walker = Await("walker", 10).GetComponent<Enemy>();
		// pace runs the engine for 0.2 s and returns the walker's speed along z in units per
		// second.
		Func<float> pace = () => { float z = walker.transform.position.z; Engine.Run(0.2f); return (walker.transform.position.z - z) / 0.2f; };
		float normal = pace();
		GameObject slow = Engine.Prefab("slowBullet");
		Scenes.Box(slow, 2, 2);
		Add<Bullet>(slow, b => { b.slowEffect = 0.5f; b.slowDuration = 1; });
		UnityEngine.Object.Instantiate(slow, walker.transform.position, Quaternion.identity);
		Engine.Step();
		Assert.True(walker.slowed);
		// The slow takes 20 × slowEffect = 10 off the speed, checked to 1 decimal; for example, a
		// normal pace of 30 would read 20.
		Assert.Equal(normal - 20 * 0.5f, pace(), 1);
		// After one more second, the slow's duration, the speed is back to normal.
		Engine.Run(1);
		Assert.False(walker.slowed);
		Assert.Equal(normal, pace(), 1);

		GameObject lure = Build(() => Obj("Distraction", "Distraction"));
		Scenes.Box(lure, 12, 12);
		// The lure sits 4 to the walker's side and 3 ahead of it.
		lure.transform.position = walker.transform.position + new Vector3(4, 0, 3);
		float gap = lure.transform.position.x - walker.transform.position.x;
		Assert.True(Engine.RunUntil(() => walker.CurrentState is Enemy.Distracted, 0.2f));
		// Within 0.2 s the walker turns toward the lure, closing the x gap by at least 0.5.
		Assert.InRange(lure.transform.position.x - walker.transform.position.x, 0, gap - 0.5f);
		// It drifts back down the field until it leaves it, which counts as a kill.
		Assert.True(Engine.RunUntil(() => walker.CurrentState is Enemy.Die, 5));
		// The walker ends below -120, beyond the line where spawned enemies enter.
		Assert.True(walker.transform.position.z < -120);
		Assert.True(Score.totalKillAmt > 0);
	}

	[Fact]
	public void AChargerBlinksThenChargesThroughThePlayerAndOffTheField()
	{
		Stage(3, 3, 4, d => d.weapon = 0);
		EnemyCharger charger = Await("enemy_231", 10).GetComponent<EnemyCharger>();
		var states = new List<Type>();
		float health = 0, hit = -1;
		Engine.RunUntil(() =>
		{
			if (charger == null) return true;
			SteerTo(charger.gameObject);
			if (charger.CurrentState != null && (states.Count == 0 || states.Last() != charger.CurrentState.GetType())) states.Add(charger.CurrentState.GetType());
			// The step it reaches the player in its charge.
			if (hit < 0 && charger.transform.position.z > Player.transform.position.z - 11) hit = health - Player.playerHealth;
			health = Player.playerHealth;
			return false;
		}, 15);
		Assert.Equal(new[] { typeof(EnemyCharger.RunNormal), typeof(EnemyCharger.Blinking), typeof(EnemyCharger.Charge) }, states);
		// The charger blinks for its whole chargeTime before it charges.
		Assert.Equal(charger.chargeTime, charger.chargeCounter);
		Assert.Equal(charger.power, hit);
		// Running off the field after a charge counts as no kill, unlike the distracted walker.
		Assert.Equal(0, Score.totalKillAmt);
	}

	[Fact]
	public void AShooterHoldsBackAndItsBulletsHurtThePlayer()
	{
		Stage(2, 2, 1, d => d.weapon = 0);
		EnemyShooter shooter = Await("enemy_42", 10).GetComponent<EnemyShooter>();
		float health = 0;
		BulletEnemy shot = null;
		Assert.True(Engine.RunUntil(() =>
		{
			SteerTo(shooter.gameObject);
			shot = shot ?? GameObject.Find("enemyBullet(Clone)")?.GetComponent<BulletEnemy>();
			// A shot that was found and now compares equal to null has been destroyed, which means
			// it hit; health holds the value from the step before.
			if ((object)shot != null && shot == null) return true;
			health = Player.playerHealth;
			return false;
		}, 10));
		// The shooter holds back at z -50.
		Assert.Equal(-50, shooter.transform.position.z);
		Assert.Equal(health - shot.damage, Player.playerHealth);
		// The status portrait switches to the hit face.
		Assert.Equal("portrait_hit", GameObject.Find("Status Portrait").GetComponent<tk2dSprite>().spriteName);
	}

	[Fact]
	public void AShotPowerUpCarrierDropsAPowerUpWhereItDies()
	{
		// Slot 4 at level 1 gives the carrier a power-up to drop, and slot 8 at 3 sets the carrier
		// timer.
		Stage(1, 1, 3, d => { d.upgradeLevels[4] = 1; d.upgradeLevels[8] = 3; });
		EnemyPowerUp carrier = Await("enemy_powerUp", 10).GetComponent<EnemyPowerUp>();
		Vector3 at = Vector3.zero;
		Assert.True(Engine.RunUntil(() => { SteerTo(carrier.gameObject); at = carrier.transform.position; return carrier.isDead; }, 10));
		string drop = "floating_" + Level.GetComponent<PowerUpController>().gainedPowerUp + "_1(Clone)";
		// The drop may sit at the root or under an object named floating.
		GameObject floating = GameObject.Find(drop) ?? GameObject.Find("floating/" + drop);
		Assert.Equal(new Vector3(at.x, 120, at.z), floating.transform.position);
		Assert.IsType<EnemyPowerUp.Die>(carrier.CurrentState);

		// With no power-up bought yet, it drops nothing.
		Restart();
		Stage(1, 1, 3, d => d.upgradeLevels[8] = 3);
		carrier = Await("enemy_powerUp", 10).GetComponent<EnemyPowerUp>();
		Assert.True(Engine.RunUntil(() => { SteerTo(carrier.gameObject); return carrier.isDead; }, 10));
		Engine.Step();
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WalkersThatRunIntoEachOtherStepApartAlongTheField()
	{
		Stage(1, 1, 3);
		// Two walkers at the same x, 2 apart in z.
		Enemy ahead = Zombie(0, -78), behind = Zombie(0, -80);
		Engine.Run(0.2f);
		// After 0.2 s the two walkers are more than 10 apart.
		Assert.True(ahead.transform.position.z - behind.transform.position.z > 10);
	}

	[Fact]
	public void KillsPayTheirGoldTimesTheComboBandAndABreakKeepsTheBestCombo()
	{
		Stage(1, 1, 2);
		int kills = 0, best = 0, score = 0;
		Assert.True(Engine.RunUntil(() =>
		{
			// The player aims until six kills in a row, then stands until a zombie reaches it.
			if (best < 6) SteerTo(null);
			else Input.SetAcceleration(Vector3.zero);
			if (Score.killAmt == kills + 1)
			{
				// band is the last threshold the combo has reached; if the thresholds were 1, 3
				// and 5, a combo of 4 would fall in band 1.
				int band = Array.FindLastIndex(Score.killComboAmt, k => k <= Score.killAmt);
				// Each kill pays 10 times the band's multiplier, cut to an int.
				Assert.Equal(score + (int)(10 * Score.killComboMultiplier[band]), Score.playerScore);
				Assert.Equal((10 * Score.killComboMultiplier[band]).ToString(), GameObject.Find("floatingScore(Clone)").GetComponent<tk2dTextMesh>().text);
				// Bands above 0 also show a floatingMultiplier effect numbered by band.
				if (band > 0) Assert.NotNull(GameObject.Find("floatingMultiplier" + band + "(Clone)"));
				best = Math.Max(best, Score.killAmt);
			}
			// A break is the combo falling to 0 after some kills; the loop ends at the first break
			// after a combo of six.
			bool broken = Score.killAmt == 0 && kills > 0;
			kills = Score.killAmt;
			score = Score.playerScore;
			return broken && best >= 6;
		}, 50));
		// maxCombo keeps the best combo even after the break.
		Assert.Equal(best, Score.maxCombo);
		Engine.Step();
		Assert.Equal(Score.playerScore.ToString(), Shown(GameObject.Find("Currency")));
	}

	// The prefab an enemy on the field was copied from.
	Enemy Prefab(GameObject enemy)
	{
		// Strips "(Clone)" and looks first among the spawner's walkers, then at enemies/ plus the
		// name in Resources.
		string name = enemy.name.Replace("(Clone)", "");
		GameObject walker = spawner.walkers.FirstOrDefault(w => w.name == name);
		return (walker ?? (GameObject)Resources.Load("enemies/" + name)).GetComponent<Enemy>();
	}

	[Fact]
	public void EndlessWavesToughenTheZombiesAndTheRunEndsOnlyWhenThePlayerDies()
	{
		// An endless run with extra health, level 16, so it lasts long enough to reach wave 3.
		Stage(1, 3, 1, d => { d.isEndless = true; d.weapon = 0; d.upgradeLevels[0] = 16; });
		var seen = new HashSet<GameObject>();
		var waves = new List<int>();
		bool dead = false;
		float run = 0;
		Assert.True(Engine.RunUntil(() =>
		{
			if (Application.loadedLevelName == "RBRScore") return true;
			int wave = Level.GetComponent<LevelController>().wave;
			// A wave lasts 50 m: at 120 m the formula gives 3, so the level's wave must be 2 or 3.
			Assert.InRange((int)Player.runDistance / 50 + 1, wave, wave + 1);
			// What the timers send (not carriers, nor pop-up zombies coming up behind).
			foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy Object").Where(e => e.name != "enemy_powerUp(Clone)" && e.transform.position.z < 0).Where(seen.Add))
			{
				// Each wave past the first adds 10 health, so an enemy made in wave 3 has 20 more
				// than its prefab. An enemy may lag the current wave by one.
				float bonus = e.GetComponent<Enemy>().maxHealth - Prefab(e).maxHealth;
				Assert.Equal(0, bonus % 10);
				Assert.InRange(bonus / 10 + 1, wave - 1, wave);
				waves.Add((int)bonus / 10 + 1);
			}
			dead = Player.dead;
			run = Player.runDistance;
			return false;
		}, 250));
		// Past the 250 m that ends this stage out of endless.
		Assert.True(dead);
		// The run went past 250 m before the player died.
		Assert.True(run > 250);
		Assert.Contains(1, waves);
		Assert.Contains(3, waves);
		// Dying in endless leaves levelSurvive false.
		Assert.False(data.levelSurvive);
	}

	[Fact]
	public void TheDreamEndsInASwarmOfHarmlessToughZombies()
	{
		Stage(1, 1, 1);
		// The dream starts within 40 s of the stage's start.
		Assert.True(Engine.RunUntil(() => Player.isDream, 40));
		float dreamt = Time.time;
		var swarm = Watch(16, () => Application.loadedLevelName == "RBRScore").Where(e => e.time > dreamt).ToList();
		Assert.Equal("RBRScore", Application.loadedLevelName);
		// At least six enemies come in the first 3 s of the dream.
		Assert.True(swarm.Count(e => e.time < dreamt + 3) >= 6);
		Assert.All(swarm, e => Assert.Matches("^(walker[1-4]|enemy_21[12]|enemy_31[12])\\(Clone\\)$", e.name));
		// Each swarm enemy has 500 health, no power and speed 7.
		Assert.All(swarm, e => Assert.Equal((500f, 0f, 7f), (e.enemy.maxHealth, e.enemy.power, e.enemy.speed)));
		Assert.True(data.levelSurvive);
	}

	[Fact]
	public void TheBossComesInFiresItsMinigunEnragesAndItsDeathWinsTheStage()
	{
		Stage(3, 3, 5, d => d.weapon = 8);
		// The boss is tagged "Boss Object", not "Enemy Object", and is on the field within 1 s.
		EnemyBoss boss = Await("enemyBoss", 1, "Boss Object").GetComponent<EnemyBoss>();
		BossBADASSbase station = GameObject.Find("Boss Base").GetComponent<BossBADASSbase>();
		EnemyMinigun gun = boss.objGun.GetComponent<EnemyMinigun>();
		Assert.True(Engine.RunUntil(() => boss.CurrentState is EnemyBoss.Run, 5));
		Assert.True(gun.gunIsActive);
		Assert.True(Engine.RunUntil(() => GameObject.Find("minigunBullet(Clone)") != null, 1));
		Assert.True(Engine.RunUntil(() => { SteerTo(boss.gameObject); return boss.enraged; }, 30));
		Assert.True(boss.health <= boss.enrageHealth);
		// Once enraged, the minigun holds 10 rounds and reloads in 2 s.
		Assert.Equal((10, 2f), (gun.maxAmmo, gun.reloadTime));
		Assert.True(Engine.RunUntil(() => { SteerTo(boss.gameObject); return boss.health == 0; }, 30));
		Assert.IsType<PlayerController.Win>(Player.CurrentState);
		// The boss base moves to state 2 and starts going back down the field on the next step.
		Assert.Equal(2, station.baseState);
		float z = station.transform.position.z;
		Engine.Step();
		Assert.True(station.transform.position.z < z);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "RBRScore", 10));
		Assert.True(data.levelSurvive);
	}
}
