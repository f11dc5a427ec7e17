/*
 * FieldRunTest starts a stage through Scenes.StartStage and writes control type, weapon, endless
 * mode and upgrade levels into the returned GameData. It then steps until the Player exists with
 * movement allowed, and keeps that player and the Level Controller's PowerUpController. Its
 * helpers steer by setting the accelerometer toward a target x, and the RunUntil wrappers re-steer
 * inside the loop so the input is fresh every step. PowerUpTests gets pick-ups from shot-down
 * carriers or the Gain Power-up debug button and waits for each pick-up object to be destroyed. It
 * then reads slots, score, health, multipliers and enemy state.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// A stage in the gameplay scene as the start builds it, stepped past the intro run; the player steers by tilting.
public abstract class FieldRunTest : HostTest
{
	protected PlayerController player;
	protected PowerUpController powerUps;
	/// <summary>
	/// Defaults read by Play. A derived test can change them before calling it.
	/// </summary>
	protected int weapon = 1;
	protected bool endless;
	/// <summary>
	/// Last x of a lane warning. It is kept between frames so steering goes on after the warning
	/// object is gone.
	/// </summary>
	protected float gap;

	// controlType 2 fires only on the Fire button, so nothing is shot unless a test wants it.
	protected void Play(int chapter, int level, int stage, int controlType, params int[] upgradeLevels)
	{
		GameData data = Scenes.StartStage(chapter, level, stage);
		data.controlType = controlType;
		data.weapon = weapon;
		data.isEndless = endless;
		// upgradeLevels is stored as passed. The tests pass nine values, in the order of the
		// GameData array.
		data.upgradeLevels = upgradeLevels;
		// The player is assigned only once the Player object exists. Up to 30 s may pass before
		// movement is allowed.
		Assert.True(Engine.RunUntil(() => (player = Find<PlayerController>("Player")) != null && player.allowMovement, 30));
		powerUps = Find<PowerUpController>("Level Controller");
	}

	protected static T Find<T>(string name) where T : Component
	{
		GameObject go = GameObject.Find(name);
		// Returns null rather than throwing when no object has the name, so it can be polled
		// inside RunUntil.
		return go == null ? null : go.GetComponent<T>();
	}

	protected static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

	protected static Enemy[] Walkers(Func<Enemy, bool> where)
	{
		// The exact type check keeps only plain Enemy components and leaves out any subclass of
		// Enemy.
		return Tagged("Enemy Object").Select(e => e.GetComponent<Enemy>()).Where(e => e.GetType() == typeof(Enemy) && where(e)).ToArray();
	}

	// For one frame, tilts the phone toward x as a player steering there does.
	protected void SteerTo(float x)
	{
		// The tilt is the x offset divided by 4, clamped to ±1, and positive when the target lies
		// to the left. A player at 10 steering to 8 tilts 0.5; steering to 2 it tilts 2, clamped
		// to 1.
		Input.SetAcceleration(new Vector3(0, Mathf.Clamp((player.transform.position.x - x) / 4, -1, 1), 0));
	}

	// Steps, steering into the first obstacle on the field, until the condition holds.
	protected bool RunIntoObstacles(Func<bool> until, float seconds)
	{
		// The first obstacle in the tag search's result is re-read each step, so the target
		// changes once that obstacle leaves the field.
		return Engine.RunUntil(() => { GameObject o = Tagged("Obstacle").FirstOrDefault(); if (o != null) SteerTo(o.transform.position.x); return until(); }, seconds);
	}

	// Steps, keeping to the lane the last warning leaves open, until the condition holds.
	protected bool KeepToTheWarnedLane(Func<bool> until, float seconds)
	{
		// While the warning clone exists its x is copied into gap. After it disappears the player
		// keeps steering to the last copied value.
		return Engine.RunUntil(() => { GameObject w = GameObject.Find("obstWarning(Clone)"); if (w != null) gap = w.transform.position.x; SteerTo(gap); return until(); }, seconds);
	}

	// Steps until the object is gone; what was measured just before.
	protected static float Until(GameObject go, Func<float> measure, float seconds = 5)
	{
		// The measure is retaken each step while the object lives, so the value returned comes
		// from the last step before its destruction. Unity's == on a destroyed object reports
		// null, which ends the loop. If the object outlives the timeout, the assertion fails.
		float before = measure();
		Assert.True(Engine.RunUntil(() => { if (go == null) return true; before = measure(); return false; }, seconds));
		return before;
	}
}

// Power-ups: pick-ups from carriers and the debug button, slots, healing, double damage, speed, distraction, bomb, debug blasts.
public class PowerUpTests : FieldRunTest
{
	static GameObject PickUp()
	{
		// Names run floating_<t>_<l>(Clone) for t from 1 to 5 and l from 1 to 3. The first one
		// found is returned, or null if none is found.
		for (int t = 1; t <= 5; t++)
			for (int l = 1; l <= 3; l++)
			{
				GameObject go = GameObject.Find("floating_" + t + "_" + l + "(Clone)");
				if (go != null) return go;
			}
		return null;
	}

	// Clicks the debug button until a pick-up of that type drops (the others reach the player first).
	static GameObject Drop(int type)
	{
		// Up to 40 clicks. A pick-up of another type is waited out until it is destroyed, so only
		// one pick-up is on the field at a time.
		for (int i = 0; i < 40; i++)
		{
			Click(GameObject.Find("Gain Power-up"));
			Engine.Step();
			GameObject pickUp = PickUp();
			if (pickUp.GetComponent<FloatingPowerUp>().type == type) return pickUp;
			Until(pickUp, () => 0);
		}
		Assert.Fail("no pick-up of type " + type);
		return null;
	}

	/// <summary>
	/// The last object in the tag search's result is taken as the newest shot.
	/// </summary>
	static Bullet NewestBullet() { return Tagged("Player Bullet").Last().GetComponent<Bullet>(); }

	[Fact]
	public void ACarrierShotDownDropsAPickUpOfAnAllowedTypeThatFliesToThePlayer()
	{
		// Control type 0 shoots without the Fire button, which is needed to bring the carrier
		// down. The three names accepted below are the pick-up types this upgrade list should
		// allow.
		Play(1, 1, 3, 0, 1, 1, 0, 0, 1, 0, 0, 0, 3);
		GameObject pickUp = null;
		Assert.True(Engine.RunUntil(() =>
		{
			GameObject carrier = GameObject.Find("enemy_powerUp(Clone)");
			// Steering under the carrier each step lines the player's shots up with it.
			if (carrier != null) SteerTo(carrier.transform.position.x);
			return (pickUp = PickUp()) != null;
		}, 60));
		Assert.Contains(pickUp.name, new[] { "floating_1_1(Clone)", "floating_4_1(Clone)", "floating_5_1(Clone)" });
		EnemyPowerUp carrier = Tagged("Enemy Object").Select(e => e.GetComponent<EnemyPowerUp>()).Single(e => e != null && e.isDead);
		// The pick-up appears at the dead carrier's x and z.
		Assert.Equal(carrier.transform.position.x, pickUp.transform.position.x, 3);
		Assert.Equal(carrier.transform.position.z, pickUp.transform.position.z, 3);
		Until(pickUp, () => 0);
		// Once the pick-up is destroyed, exactly one power-up counts as gained.
		Assert.Equal(1, powerUps.gainedPowerUpAmt);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PickUpsFillTheFreeSlotsThenTurnIntoGold()
	{
		// These upgrades give one power-up slot: Slot 1 exists, Slot 2 does not, and no button
		// exists until a pick-up is stored.
		Play(1, 1, 3, 2, 1, 1, 1, 0, 0, 0, 2, 0, 0);
		ScoreCalculator score = Find<ScoreCalculator>("Level Controller");
		Assert.NotNull(GameObject.Find("Power-up Slot 1"));
		Assert.Null(GameObject.Find("Power-up Slot 2"));
		Assert.Null(GameObject.Find("Power-up Button 1"));
		GameObject pickUp = Drop(3);
		Assert.Equal("floating_3_2(Clone)", pickUp.name);
		Until(pickUp, () => 0);
		// The first bomb fills the empty slot and sets its icon, without scoring.
		Assert.Equal("button_bomb", Find<tk2dSprite>("Power-up Icon 1").spriteName);
		Assert.Equal(0, score.playerScore);
		Until(Drop(3), () => 0);
		// The second bomb finds no free slot and turns into 200 on the score, so the slots stay
		// [3].
		Assert.Equal(200, score.playerScore);
		Assert.Equal(new[] { 3 }, powerUps.slots);
	}

	[Fact]
	public void HealingGivesGoldAtFullHealthAndHealsTwentyBelowIt()
	{
		Play(2, 1, 1, 2, 3, 1, 0, 0, 1, 0, 0, 0, 0);
		ScoreCalculator score = Find<ScoreCalculator>("Level Controller");
		// Until returns the score from the step just before collection. At full health the gain is
		// exactly 200, health stays 100, and a healing effect is spawned.
		float gold = Until(Drop(4), () => score.playerScore);
		Assert.Equal(gold + 200, score.playerScore);
		Assert.Equal(100, player.playerHealth);
		Assert.NotNull(GameObject.Find("healing(Clone)"));
		// Health must drop to 80 or less first, so that health + 20 still fits within the full
		// 100.
		Assert.True(RunIntoObstacles(() => player.playerHealth <= 80, 60));
		float health = Until(Drop(4), () => player.playerHealth);
		Assert.Equal(health + 20, player.playerHealth);
	}

	[Fact]
	public void DoubleDamageDoublesTheShotsForTenSeconds()
	{
		Play(1, 1, 3, 0, 1, 1, 0, 0, 1, 0, 0, 0, 0);
		Assert.True(Engine.RunUntil(() => Tagged("Player Bullet").Length > 0, 2));
		// Damage of a normal shot, read before any boost, as the base for comparison.
		float damage = NewestBullet().damage;
		Assert.False(powerUps.textDoubleDamage.active);
		Until(Drop(5), () => 0);
		// Time of collection. The boost must still read 2 at 9.8 s and be back to 1, with its text
		// hidden, by 10.2 s.
		float start = Time.time;
		Assert.True(powerUps.textDoubleDamage.active);
		// Waits up to 3 s for a shot that carries the doubled damage.
		Assert.True(Engine.RunUntil(() => NewestBullet().damage == 2 * damage, 3));
		Engine.Run(start + 9.8f - Time.time);
		Assert.Equal(2, powerUps.damageMultiplier);
		Engine.Run(0.4f);
		Assert.Equal(1, powerUps.damageMultiplier);
		Assert.False(powerUps.textDoubleDamage.active);
		Assert.True(Engine.RunUntil(() => NewestBullet().damage == damage, 3));
	}

	// The spawner's foods, each let onto the field where it spawns them (its own held back): one of each kind run into,
	// and one passing beside the player.
	[Fact]
	public void AFoodRunIntoGivesItsBoostAndGoesOnePassingBesideChangesNothing()
	{
		Play(1, 1, 3, 0, 3, 1, 0, 0, 0, 0, 0, 0, 0);
		FieldItemSpawner spawner = Find<FieldItemSpawner>("Field Item Spawner");
		// Stops the spawner from adding food of its own, so only the clones made below are on the
		// field.
		spawner.spawnFood = false;
		MultiplierNotice notice = GameObject.Find("HUD").transform.Cast<Transform>().Select(t => t.GetComponent<MultiplierNotice>()).Single(m => m != null);
		// Clones the spawner's food prefab n at x, at y -99 and z 100, ahead of the player.
		Func<int, float, GameObject> food = (n, x) => (GameObject)UnityEngine.Object.Instantiate(spawner.powerUpFood[n], new Vector3(x, -99, 100), Quaternion.identity);
		// Steers under the food every step and returns its z from just before it is consumed.
		Func<GameObject, float> runInto = go => Until(go, () => { SteerTo(go.transform.position.x); return go.transform.position.z; });
		Assert.True(Engine.RunUntil(() => Tagged("Player Bullet").Length > 0, 2));
		float damage = NewestBullet().damage;

		// Food 1 must be consumed between z 30 and 50. It doubles damage for 10 to 10.2 s and
		// leaves the notice animation at 0.
		Assert.InRange(runInto(food(1, player.transform.position.x)), 30, 50);
		float taken = Time.time;
		Assert.True(powerUps.textDoubleDamage.active);
		Assert.True(Engine.RunUntil(() => NewestBullet().damage == 2 * damage, 3));
		Assert.True(Engine.RunUntil(() => powerUps.damageMultiplier == 1, 11));
		Assert.InRange(Time.time - taken, 10, 10.2f);
		Assert.Equal(0, notice.animationState);

		Input.SetAcceleration(Vector3.zero);
		float x = player.transform.position.x;
		// Placed 40 to the side toward the centre, with tilt zeroed so the player does not drift
		// into it.
		GameObject beside = food(1, x > 0 ? x - 40 : x + 40);
		// It passes the player, is removed near z -139, and changes neither multiplier nor the
		// notice.
		Assert.InRange(Until(beside, () => beside.transform.position.z, 5), -140, -138.5f);
		Assert.Equal((1f, 1f, 0), (powerUps.damageMultiplier, powerUps.scoreMultiplier, notice.animationState));
		Assert.False(powerUps.textDoubleDamage.active);

		// Food 4 doubles the score multiplier instead, leaves damage at 1, and sets the notice
		// animation to state 1.
		Assert.InRange(runInto(food(4, player.transform.position.x)), 30, 50);
		Assert.Equal((2f, 1f), (powerUps.scoreMultiplier, powerUps.damageMultiplier));
		Assert.Equal(1, notice.animationState);
	}

	[Fact]
	public void SpeedBoostRunsFasterForAWhileWithItsEffectOnThePlayer()
	{
		Play(1, 1, 3, 2, 1, 1, 1, 0, 1, 0, 0, 0, 0);
		Until(Drop(1), () => 0);
		// Using the stored boost empties its slot to 0, removes its button, and raises speed from
		// 100 to 150.
		Click(GameObject.Find("Power-up Button 1"));
		Engine.Step();
		Assert.Null(GameObject.Find("Power-up Button 1"));
		Assert.Equal(new[] { 0 }, powerUps.slots);
		Assert.Equal(150, player.playerSpeed, 3);
		GameObject effect = GameObject.Find("speed_1(Clone)");
		// Steering toward x 30 for a second checks that the effect follows the player's x while
		// speed stays 150.
		Engine.RunUntil(() => { SteerTo(30); return false; }, 1);
		Assert.Equal(player.transform.position.x, effect.transform.position.x, 0);
		Assert.Equal(150, player.playerSpeed, 3);
		// About 1.6 s after use the speed is back to 100, the effect object is gone, and the
		// Messenger table holds no StopEffect entry.
		Engine.Run(0.6f);
		Assert.Equal(100, player.playerSpeed);
		Assert.True(effect == null);
		Assert.False(Messenger.eventTable.ContainsKey("StopEffect"));
	}

	[Fact]
	public void DistractionPullsTheEnemiesNearThePlayerAwayWithIt()
	{
		Play(1, 1, 3, 2, 1, 1, 1, 0, 0, 1, 0, 0, 0);
		Until(Drop(2), () => 0);
		Enemy near = null;
		// Waits for a plain walker about 40 ahead (z within 15 of 40) and near the centre (|x| <
		// 15).
		Assert.True(Engine.RunUntil(() => (near = Walkers(e => Math.Abs(e.transform.position.z - 40) < 15 && Math.Abs(e.transform.position.x) < 15).FirstOrDefault()) != null, 30));
		Click(GameObject.Find("Power-up Button 1"));
		Engine.Step();
		GameObject lure = GameObject.Find("distraction_1(Clone)");
		Assert.Equal("Distraction", lure.tag);
		// Within a second that enemy must be in the Distracted state. Over the next 0.5 s its z
		// must fall by more than 10, and the lure must be destroyed within 3.5 s.
		Assert.True(Engine.RunUntil(() => near.CurrentState is Enemy.Distracted, 1));
		float z = near.transform.position.z;
		Engine.Run(0.5f);
		Assert.True(near.transform.position.z < z - 10);
		Assert.True(Engine.RunUntil(() => lure == null, 3.5f));
	}

	[Fact]
	public void BombBlastsTheEnemiesAroundThePlayersLaneAhead()
	{
		Play(1, 1, 3, 2, 1, 1, 1, 0, 0, 0, 1, 0, 0);
		Until(Drop(3), () => 0);
		// The expected blast: within 25 of the player's x and beyond z 5. Enemies below z -10 are
		// kept as a control group that must stay at full health.
		Func<Enemy, bool> inBlast = e => Math.Abs(e.transform.position.x - player.transform.position.x) < 25 && e.transform.position.z > 5;
		Assert.True(Engine.RunUntil(() => Walkers(inBlast).Length > 0 && Walkers(e => e.transform.position.z < -10).Length > 0, 30));
		Enemy[] hit = Walkers(inBlast), spared = Walkers(e => e.transform.position.z < -10);
		Click(GameObject.Find("Power-up Button 1"));
		Engine.Step();
		GameObject bomb = GameObject.Find("bomb_1(Clone)");
		// The bomb spawns at the player's x, on y 0, 50 ahead.
		Assert.Equal(new Vector3(player.transform.position.x, 0, 50), bomb.transform.position);
		Engine.Run(0.1f);
		Assert.All(hit, e => Assert.True(e.isDead));
		Assert.All(spared, e => Assert.Equal(e.maxHealth, e.health));
		Assert.True(Engine.RunUntil(() => bomb == null, 0.5f));
	}

	[Fact]
	public void AtomicBombBlastsEveryEnemyOnTheField()
	{
		// No pick-up is needed: the Atomic Bomb and Freeze Wave debug buttons act directly.
		Play(1, 1, 3, 2, 1, 1, 0, 0, 0, 0, 0, 0, 0);
		Assert.True(Engine.RunUntil(() => Walkers(e => true).Length >= 4, 30));
		Enemy[] enemies = Walkers(e => true);
		Click(GameObject.Find("Atomic Bomb"));
		Engine.Run(0.1f);
		Assert.All(enemies, e => Assert.True(e.isDead));
	}

	[Fact]
	public void FreezeWaveSlowsTheEnemiesBehindThePlayer()
	{
		Play(1, 1, 3, 2, 1, 1, 0, 0, 0, 0, 0, 0, 0);
		Assert.True(Engine.RunUntil(() => Walkers(e => e.transform.position.z > -90).Length >= 3, 30));
		Enemy[] enemies = Walkers(e => e.transform.position.z > -90);
		Assert.All(enemies, e => Assert.False(e.slowed));
		Click(GameObject.Find("Freeze Wave"));
		Engine.Step();
		GameObject wave = GameObject.Find("freezeWave(Clone)");
		Assert.True(Engine.RunUntil(() => wave == null, 3));
		// Once the wave clone is gone, within 3 s, each enemy past z -90 must be slowed and still
		// at full health, so the wave deals no damage.
		Assert.All(enemies, e => Assert.True(e.slowed && e.health == e.maxHealth));
	}
}
