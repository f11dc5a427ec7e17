/*
 * Tests the gameplay field through FieldRunTest. Each test starts a run with Play's thirteen
 * values, runs until the object of interest appears, and checks where it spawns, how it moves and
 * what it does to the player. Named, Width and NextWarning are the shared lookups. SteerTo and
 * KeepToTheWarnedLane steer the player, and Until follows an object until it is removed, returning
 * its last value.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Obstacles, traps, enemy attacks and field items in the gameplay scene as the start builds it.
public class FieldTests : FieldRunTest
{
	/// <summary>
	/// Matches untagged objects by exact name, so clone names must include the "(Clone)" suffix.
	/// </summary>
	static GameObject[] Named(string name) { return Tagged("Untagged").Where(g => g.name == name).ToArray(); }
	/// <summary>
	/// The collider's width in the world: a collider 20 wide under a lossy x scale of 1.5 gives 30.
	/// Half of it is used as a lane's half-width.
	/// </summary>
	static float Width(GameObject go) { return go.GetComponent<BoxCollider>().size.x * go.transform.lossyScale.x; }

	// Steps until the next warning shows; the lane it keeps open.
	static float NextWarning()
	{
		GameObject warning = null;
		// Waits up to 30 seconds. The assignment inside the predicate keeps the object that ended
		// the wait.
		Assert.True(Engine.RunUntil(() => (warning = GameObject.Find("obstWarning(Clone)")) != null, 30));
		return warning.transform.position.x;
	}

	[Fact]
	public void WarningsAndMarksComeFirstThenObstaclesOnTheMarksLeavingTheWarnedLaneOpen()
	{
		Play(2, 1, 1, 2, 3, 1, 0, 0, 0, 0, 0, 0, 0);
		float gap = NextWarning();
		// The first warning comes at a run distance near 30 and the next near 60, so warnings are
		// 30 apart.
		Assert.InRange(player.runDistance, 30, 30.5f);
		GameObject[] marks = Named("obstExclamation(Clone)");
		// Four marks stand at z 80 before any obstacle exists, and obstacles arrive within 1.1
		// seconds, once the warning is gone.
		Assert.Equal(4, marks.Length);
		Assert.All(marks, m => Assert.Equal(80, m.transform.position.z, 3));
		Assert.Empty(Tagged("Obstacle"));
		Assert.True(Engine.RunUntil(() => GameObject.Find("obstWarning(Clone)") == null, 1.1f));
		GameObject[] obstacles = Tagged("Obstacle");
		Assert.NotEmpty(obstacles);
		Assert.All(obstacles, o => Assert.Matches(@"^obst_[1-3]_[1-9]\(Clone\)$", o.name));
		// No obstacle may reach into the warned lane, which means its x must be at least half its
		// width from gap. Every mark must also lie inside some obstacle's width.
		Assert.All(obstacles, o => Assert.True(Math.Abs(o.transform.position.x - gap) >= Width(o) / 2));
		Assert.All(marks, m => Assert.Contains(obstacles, o => Math.Abs(o.transform.position.x - m.transform.position.x) < Width(o) / 2));
		NextWarning();
		Assert.InRange(player.runDistance, 60, 60.5f);
	}

	[Fact]
	public void RunningIntoAnObstacleHurtsAndSlowsThePlayerForASecond()
	{
		Play(2, 1, 1, 2, 3, 1, 0, 0, 0, 0, 0, 0, 0);
		GameObject obstacle = null;
		Assert.True(Engine.RunUntil(() => (obstacle = Tagged("Obstacle").FirstOrDefault()) != null, 30));
		float health = 0;
		// Health is saved on every frame before the hit, so it holds the value from just before
		// the collision. The player steers onto the obstacle's x each frame.
		Assert.True(Engine.RunUntil(() => { SteerTo(obstacle.transform.position.x); if (player.isHit) return true; health = player.playerHealth; return false; }, 5));
		Assert.Equal(health - 10, player.playerHealth);
		// A hit costs 10 health and drops speed from 100 to 70.
		Assert.Equal(70, player.playerSpeed, 3);
		Assert.True(Engine.RunUntil(() => obstacle == null, 0.2f));
		Engine.Run(0.4f);
		// A second one, that would last five seconds, run into: the same slow, for a second from then.
		obstacle = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("obstacles/obst_2_1"), player.transform.position, Quaternion.identity);
		obstacle.GetComponent<FieldObstacle>().itemDuration = 5;
		Engine.Run(0.2f);
		Assert.Equal(health - 20, player.playerHealth);
		Assert.Equal(70, player.playerSpeed, 3);
		// At 0.7 seconds after the second hit the player is still slowed, and at 1.2 seconds speed
		// is back to 100. The itemDuration of 5 does not stretch the slow.
		Engine.Run(0.5f);
		Assert.Equal(70, player.playerSpeed, 3);
		Engine.Run(0.5f);
		Assert.Equal(100, player.playerSpeed);
		Assert.False(player.isHit);
	}

	// The player waits in the warned lane, then steps behind an obstacle that has passed and fires at it (a fast gun).
	[Theory]
	[InlineData(0, false)]
	[InlineData(1, true)]
	public void BulletsStopOnObstaclesUnlessTheyPierce(int piercing, bool pass)
	{
		weapon = 7;
		Play(2, 1, 1, 0, 3, 1, 0, 0, 0, 0, 0, piercing, 0);
		float gap = NextWarning();
		GameObject obstacle = null;
		// Holds the warned lane until the first obstacle is below z 15, with the player at z 40 in
		// front of it.
		Assert.True(Engine.RunUntil(() => { SteerTo(gap); obstacle = Tagged("Obstacle").FirstOrDefault(); return obstacle != null && obstacle.transform.position.z < 15; }, 10));
		int fired = 0, passed = 0;
		Engine.RunUntil(() =>
		{
			if (obstacle == null) return true;
			// Player bullets fly toward lower z. Bullets in the obstacle's lane more than 8 above
			// it have been fired at it, and those more than 8 below it have got through. The sums
			// count frames, so only whether they exceed zero matters. The wait stops early once
			// the obstacle is destroyed.
			float x = obstacle.transform.position.x, z = obstacle.transform.position.z, w = Width(obstacle) / 2;
			SteerTo(x);
			GameObject[] inLane = Tagged("Player Bullet").Where(b => Math.Abs(b.transform.position.x - x) < w).ToArray();
			fired += inLane.Count(b => b.transform.position.z > z + 8);
			passed += inLane.Count(b => b.transform.position.z < z - 8);
			return false;
		}, 5);
		Assert.True(fired > 0);
		Assert.Equal(pass, passed > 0);
	}

	[Fact]
	public void TrapsFollowSomeWarningsInTheWarnedLaneAndDropARockThatBreaksOnThePlayer()
	{
		endless = true;
		Play(2, 3, 1, 2, 3, 1, 0, 0, 0, 0, 0, 0, 0);
		GameObject trap = null, rock = null;
		Assert.True(KeepToTheWarnedLane(() => (trap = GameObject.Find("trap_1(Clone)")) != null, 200));
		// The trap spawns at the warned lane's x, 150 below and 150 ahead.
		Assert.Equal(new Vector3(gap, -150, 150), trap.transform.position);
		bool stunned = false;
		// Registered before the rock appears, so the stun it causes is not missed.
		Messenger.AddListener("DebuffStun", () => stunned = true);
		Assert.True(KeepToTheWarnedLane(() => (rock = GameObject.Find("rock(Clone)")) != null, 3));
		Assert.True(trap.transform.position.z <= 20);
		// The rock drops once the trap is within z 20, at an offset of (0, -30, 30) from it. It
		// breaks on the player within a second, and the trap is gone 0.1 seconds later.
		Assert.Equal(trap.transform.position + new Vector3(0, -30, 30), rock.transform.position);
		Assert.True(Engine.RunUntil(() => rock == null, 1));
		Assert.True(stunned);
		Assert.True(Engine.RunUntil(() => trap == null, 0.1f));
	}

	[Fact]
	public void TheLogTrapSweepsAcrossItsRowKillingTheEnemiesThereUntilItSmashes()
	{
		endless = true;
		Play(3, 3, 1, 2, 3, 1, 0, 0, 0, 0, 0, 0, 0);
		GameObject log = null;
		float way = 0;
		// Finds walkers within 10 of the log's z that lie on the side the log moves toward. It
		// reads log and way when called, so it is called only after both are set.
		Func<Enemy[]> ahead = () => Walkers(e => Math.Abs(e.transform.position.z - log.transform.position.z) < 10 && (e.transform.position.x - log.transform.position.x) * way > 0);
		Assert.True(KeepToTheWarnedLane(() => (log = GameObject.Find("log(Clone)")) != null, 200));
		// A log that starts left of 0 sweeps toward positive x, so way is 1; otherwise way is -1.
		way = log.transform.position.x < 0 ? 1 : -1;
		Zombie(log.transform.position.x + way * 15, log.transform.position.z);
		Engine.Step();
		// The list is taken once, here, so the later check covers the same enemies even after the
		// log has moved.
		Enemy[] hit = ahead();
		Assert.NotEmpty(hit);
		Assert.True(Engine.RunUntil(() => log == null, 1));
		Assert.All(hit, e => Assert.True(e.isDead));
		// The smash happens beyond x 55 on the far side of the row.
		Assert.True(GameObject.Find("logSmash(Clone)").transform.position.x * way > 55);
		Assert.True(Engine.RunUntil(() => GameObject.Find("trap_2(Clone)") == null, 0.1f));
	}

	[Fact]
	public void AnEnemyAttackHangsAtThePlayerStrikesOnceThenScrollsAway()
	{
		Play(2, 1, 1, 2, 3, 1, 0, 0, 0, 0, 0, 0, 0);
		GameObject attack = null;
		Assert.True(Engine.RunUntil(() => (attack = Tagged("Enemy Attack").FirstOrDefault()) != null, 60));
		FieldEnemyAttacked hit = attack.GetComponent<FieldEnemyAttacked>();
		Engine.Step();
		// One Step after spawning, the attack sits at the player plus (0, 5, -5).
		Assert.Equal(player.transform.position + new Vector3(0, 5, -5), attack.transform.position);
		float health = 0;
		Assert.True(Engine.RunUntil(() => { if (hit.attacked) return true; health = player.playerHealth; return false; }, 0.6f));
		// Health falls by attackPower exactly once.
		Assert.Equal(health - hit.attackPower, player.playerHealth);
		Engine.Run(0.6f);
		float z = attack.transform.position.z;
		Engine.Step();
		// Once released, the attack drops by 0.75 of the player's speed on each fixed step. At
		// speed 100 and a step of 0.02 that is 1.5 per step.
		Assert.Equal(z - 0.75f * player.playerSpeed * Engine.FixedStep, attack.transform.position.z, 3);
		z = Until(attack, () => attack.transform.position.z);
		// Removal happens near z -140. The window is 1.5 wide to allow for one step of movement.
		Assert.InRange(z, -140, -138.5f);
	}

	[Fact]
	public void FieldItemsSpawnAheadAndScrollPastWithTheirDriftAndSpin()
	{
		Play(1, 1, 3, 2, 1, 1, 0, 0, 0, 0, 0, 0, 0);
		GameObject food = null;
		Assert.True(Engine.RunUntil(() => (food = GameObject.Find("food1(Clone)") ?? GameObject.Find("food2(Clone)")) != null, 120));
		Assert.Equal(100, food.transform.position.z);
		// Items spawn at z 100 on a column grid where x + 50 is a multiple of 10, that is -50, -40
		// and so on up to 50.
		Assert.Equal(0, (food.transform.position.x + 50) % 10);
		FieldItemController item = food.GetComponent<FieldItemController>();
		Transform model = food.transform.Cast<Transform>().Single();
		Vector3 at = food.transform.position;
		Quaternion turn = model.localRotation;
		Engine.Step();
		// Only items inside |x| < 45, which leaves out the two outer columns, drift by horSpeed /
		// 100 on each step. Every item rises 1.5 and moves 1.5 toward the player.
		float drift = Math.Abs(at.x) < 45 ? item.horSpeed / 100 : 0;
		Assert.Equal(at + new Vector3(drift, 1.5f, -1.5f), food.transform.position);
		// The model spins exactly when the item drifts.
		Assert.Equal(drift != 0, !turn.Equals(model.localRotation));
		float z = Until(food, () => food.transform.position.z, 10);
		Assert.InRange(z, -140, -138.5f);
	}

	[Fact]
	public void CloudsSpawnEveryCooldownOfDistanceAndDriftPastUntilFarBehind()
	{
		Play(1, 1, 3, 2, 1, 1, 0, 0, 0, 0, 0, 0, 0);
		CloudSpawner spawner = Find<CloudSpawner>("Cloud Spawner");
		float[] spawnedAt = new float[2];
		GameObject cloud = null;
		for (int i = 0; i < 2; i++)
		{
			// A fresh cloud sits at y 50 and z 200. The Step after each match moves that cloud off
			// z 200, so the second pass cannot find the same cloud again.
			Assert.True(Engine.RunUntil(() => (cloud = Named("cloud(Clone)").FirstOrDefault(c => c.transform.position.Equals(new Vector3(c.transform.position.x, 50, 200)))) != null, 20));
			spawnedAt[i] = player.runDistance;
			Engine.Step();
		}
		// Spawns are cloudCooldown of run distance apart, with up to 2.01 extra for the frames
		// between checks.
		Assert.InRange(spawnedAt[1] - spawnedAt[0], spawner.cloudCooldown, spawner.cloudCooldown + 2.01f);
		CloudController drift = cloud.GetComponent<CloudController>();
		Vector3 at = cloud.transform.position;
		Engine.Step();
		// Per step, a cloud moves horSpeed / 10 in x and 1.5 toward the player. It is removed near
		// z -500.
		Assert.Equal(at + new Vector3(drift.horSpeed / 10, 0, -1.5f), cloud.transform.position);
		float z = Until(cloud, () => cloud.transform.position.z, 15);
		Assert.InRange(z, -500, -498.5f);
	}
}
