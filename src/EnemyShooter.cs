/*
 * Drives an enemy that advances toward the player inside a fixed box while firing spread shots on
 * a randomized timer. Entering RunWhileShooting starts the ShotWeapon coroutine, which keeps
 * firing only while that state is current, so the state machine also switches the gun. A
 * distraction trigger sets distracted, which moves the enemy into Distracted on the next tick;
 * bullets lower health toward Die, which counts the kill, pays currency and starts the death
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/*
	 * Shooters are rather complex due to the
	 * intricacies of different kinds of guns.
	 *
	 * Method for running two different states
	 * with both movement handled in CalcTranslation
	 * seem to be too slow-running due to constant
	 * recalculations. Solution was to run the
	 * shooting setup inside the PrepareToExecute,
	 * calling the shoot function inside that.
*/
/// <summary>
/// Enemy shooter.
/// </summary>
public class EnemyShooter : Enemy, ITFSMClient {

	#region Variable Declarations

	public GameObject objBullet;
	public string bulletSound;

	[HideInInspector] 
	public float lastShot;

	public float shotCooldown;
	public float accuracy;
	public float shotAngle = 0f;

	#endregion

	#region State Machine

	TFSMState currentState;
	TFSMState previousState;

	#endregion

	#region State Definitions

	public class Die : TFSMState {
		public override void PrepareToExecute (ITFSMClient obj) {

			Enemy enemy = (obj as Enemy);

			Messenger.Broadcast("EnemyKilled");

			enemy.levelController.GetComponent<ScoreCalculator>().killAmt++;
			enemy.levelController.GetComponent<ScoreCalculator>().totalKillAmt++;
			Messenger.Broadcast<int, float, float>("GainCurrency", 
				enemy.currency, enemy.transform.position.x, enemy.transform.position.z);

			enemy.StartCoroutine(enemy.EnemyDead(enemy.deathTime));
		}

		public override System.Type ExecuteStateLogic(ITFSMClient obj){

			return null;
		}
	}

	public class RunWhileShooting : TFSMState {
		public override void PrepareToExecute (ITFSMClient obj) {

			EnemyShooter enemy = (obj as EnemyShooter);

			enemy.StartCoroutine (enemy.ShotWeapon());
		}

		public override System.Type ExecuteStateLogic(ITFSMClient obj){
           
			EnemyShooter enemy = (obj as EnemyShooter);

			// Checking distracted before moving means a distracted enemy skips this tick's step;
			// leaving this state also ends the ShotWeapon loop.
			if (enemy.distracted) {
				return typeof(Distracted);
			}
            else {
                enemy.CalcTranslation();
            }

			if (enemy.slowed) {
				enemy.SlowedSpeed();
			}

			enemy.MoveVertical(enemy.translation);

			// Keeps the enemy within x -50..50, y 50..120 and z -120..-50, the same box
			// ClampPosition uses.
			enemy.transform.position = new Vector3 (Mathf.Clamp
				(enemy.transform.localPosition.x, -50, 50),
				Mathf.Clamp(enemy.transform.localPosition.y, 50, 120),
				Mathf.Clamp(enemy.transform.localPosition.z, -120, -50)
			);

			return null;
		}
	}

	public class Distracted : TFSMState {

		public override System.Type ExecuteStateLogic(ITFSMClient obj){

			Debug.Log("DISTRACTED");

			Enemy enemy = (obj as Enemy);

			// Moves +y and -z in its own space at stopSpeed, three quarters of the player's speed,
			// with no clamp, so z can pass -120.
			enemy.transform.Translate(new Vector3(0, Time.deltaTime * enemy.stopSpeed, -Time.deltaTime * enemy.stopSpeed));

			// Passing z -120 enters Die, so a distracted shooter that drifts out still counts as a
			// kill and pays currency.
			if (enemy.transform.position.z < -120) {
				return typeof(Die);
			}

			return null;
		}
	}

	#endregion

	#region Built-in Methods

	public override void Start () {

        playerPosition = objPlayer.transform.position.z;
		health = maxHealth;
		rangeFar = transform.position.z;

		distracted = false;
		stopSpeed = objPlayer.GetComponent<PlayerController> ().playerSpeed * 0.75f;

		closeEnoughRange = 0;
		rangeFar = transform.position.z;
		rangeMiddle = playerPosition - 50;
		rangeClose = playerPosition - 5;
		deathTime = 0.1f;

		// Spread widens as accuracy drops: accuracy 80 gives (100 - 80) * 1.5 = 30 degrees, and
		// accuracy 100 gives 0, a straight shot.
		shotAngle = (100 - accuracy) * 1.5f;

		// Setup the states
		TFSM.Instance.RegisterState<RunWhileShooting>(typeof(EnemyShooter));
		TFSM.Instance.RegisterState<Die>(typeof(EnemyShooter));
		TFSM.Instance.RegisterState<Distracted>(typeof(EnemyShooter));

		// Initali set state
		TFSM.Instance.SetState(this, typeof(RunWhileShooting));
	}

	IEnumerator ShotWeapon () {

		lastShot = Time.time;

		while (CurrentState is RunWhileShooting) {

			yield return new WaitForSeconds(0.1f);

			// Each shot waits the cooldown plus a random extra of up to half of it, checked on 0.1
			// s polls; with shotCooldown 2 the gap falls between 2 and 3 s, rounded up to the next
			// poll.
			if (Time.time - (shotCooldown + Random.value * shotCooldown * 0.5f) > lastShot) {
				lastShot = Time.time;
				// The angle is uniform around zero: with shotAngle 30, Random.value 0.25 gives 7.5
				// - 15 = -7.5 degrees of yaw.
				Shoot (Random.value * shotAngle - shotAngle / 2);
				ShootSound ();
			}
		}
	}

	void Shoot (float angle) {
		// The rotation is absolute, so the spread centers on world yaw 0 rather than on the
		// shooter's facing.
		Instantiate (objBullet, transform.position, Quaternion.Euler (0, angle, 0));
	}

	void ShootSound() {
		AudioController.Play ("Sound_Weapon_2_shot2");
	}

	public override void ClampPosition () {
		transform.position = new Vector3 (Mathf.Clamp
			(transform.localPosition.x, -50, 50),
			Mathf.Clamp(transform.localPosition.y, 50, 120),
			Mathf.Clamp(transform.localPosition.z, -120, -50));
	}

	public override void OnTriggerStay (Collider col) {

		if (col.gameObject.tag == "Enemy Object") {
			this.EnemyCollision(col);
		}

		if (col.gameObject.tag == "Distraction") {
			this.EnemyDistracted(col);
		}
	}
	/// <summary>
	/// Update the enemy health 
	/// in responce to bullet hit.
	/// <summary>
	public override void OnBulletHit (float change) {
		UpdateHealth (change);
	}

	public override void UpdateHealth (float change){
		health += change;
		if (health <= 0) {
			health = 0;
			TFSM.Instance.SetState(this, typeof(Die));
		}
	}

	#endregion

	#region Enemy Avoidance

	public override void EnemyCollision (Collider col) {
		if (col.transform.position.x < transform.position.x) {
			transform.position = new Vector3 (transform.position.x + 1, transform.position.y, transform.position.z);
		} else {
			transform.position = new Vector3 (transform.position.x - 1, transform.position.y, transform.position.z);
		}
	}

	public override void EnemyDistracted (Collider col) {
		transform.position = Vector3.MoveTowards (transform.position, col.transform.position, Time.deltaTime * 50);
		distracted = true;
	}

	#endregion
}
