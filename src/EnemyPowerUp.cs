/*
 * Drives a weak enemy that advances toward the player and drops a power-up when killed. The state
 * machine runs RunNormal each tick until a bullet empties its health or a melee contact sends it
 * straight to Die. Die counts the kill, pays currency at the enemy's position and starts the
 * EnemyDead coroutine, whose override broadcasts "GeneratePowerUp" before the death effect, corpse
 * and Destroy. Trigger contact with the player or other enemies nudges it sideways, and
 * distractions pull it in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/*
	 * States and general logic similar to
	 * the common ship enemies, they do not
	 * require much complexity to act their
	 * role.
	 *
	 * Dies on single hit from melee.
*/
/// <summary>
/// Enemy power up.
/// </summary>
public class EnemyPowerUp : Enemy, ITFSMClient {

	#region State Machine

	TFSMState currentState;
	TFSMState previousState;

	#endregion

	#region State Definitions

	public class RunNormal : TFSMState {

		/// <summary>
		/// Refreshes the player's z each tick, then builds the step with the base helpers, applying
		/// slowing before ClampTranslation runs; nothing here returns a new state, so only Die, set
		/// from outside, ends it.
		/// </summary>
		public override System.Type ExecuteStateLogic(ITFSMClient obj){

			EnemyPowerUp enemy = (obj as EnemyPowerUp);

			enemy.playerPosition = enemy.objPlayer.transform.position.z;
			enemy.CalcTranslation();

			if (enemy.slowed) {
				enemy.SlowedSpeed();
			}

			enemy.ClampTranslation();
			enemy.MoveVertical(enemy.translation);

			return null;
		}
	}

	public class Die : TFSMState {
		public override void PrepareToExecute (ITFSMClient obj) {

			EnemyPowerUp enemy = (obj as EnemyPowerUp);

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

	#endregion

	#region Built-in Methods

	public override void Start () {

        playerPosition = objPlayer.transform.position.z;
		health = maxHealth;
		rangeFar = transform.position.z;

		distracted = false;
		stopSpeed = 1f;

		closeEnoughRange = 0;
		rangeFar = transform.position.z;
		rangeMiddle = playerPosition - 50;
		rangeClose = playerPosition - 5;
		deathTime = 0.1f;

		// Setup the states
		TFSM.Instance.RegisterState<RunNormal>(typeof(EnemyPowerUp));
		TFSM.Instance.RegisterState<Die>(typeof(EnemyPowerUp));

		// Initali set state
		TFSM.Instance.SetState(this, typeof(RunNormal));
	}

	protected override void OnTriggerEnter (Collider col) {

		// A melee hit kills outright, whatever health remains.
		if (col.gameObject.tag == "Melee") {
			TFSM.Instance.SetState(this, typeof(Die));
		}
	}

	public override void OnTriggerStay (Collider col) {

		if (col.gameObject.tag == "Player Object") {
			PlayerCollision(col);
		}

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

	public override void UpdateHealth (float change) {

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
		} 
		else {
			transform.position = new Vector3 (transform.position.x - 1, transform.position.y, transform.position.z);
		}
	}

	/// <summary>
	/// Moves one unit along x per call, away from the player's side; at equal x it moves toward -x.
	/// OnTriggerStay calls it on each physics step of contact, so the push builds up until the
	/// colliders separate.
	/// </summary>
	public void PlayerCollision (Collider col) {
		if (col.transform.position.x < transform.position.x) {
			transform.position = new Vector3 (transform.position.x + 1, transform.position.y, transform.position.z);
		} 
		else {
			transform.position = new Vector3 (transform.position.x - 1, transform.position.y, transform.position.z);
		}
	}

	public override void EnemyDistracted (Collider col) {
		// Pulls toward the distraction at up to 50 units per second of frame time.
		transform.position = Vector3.MoveTowards (transform.position, col.transform.position, Time.deltaTime * 50);
		distracted = true;
	}

	#endregion

	#region Death Sequence

	/*
	* Overwrites basic death seq. to 
	* generate a powerup. Hides behind
	* a boolean, can't generate MULTIPLE.
	*/
	public override IEnumerator EnemyDead (float after) {

		// Only the power-up broadcast sits behind isDead, so a second call makes no extra
		// power-up, while the death effect, corpse and Destroy still run on each call.
		if (!isDead) {
			isDead = true;

			Messenger.Broadcast<float, float>("GeneratePowerUp", transform.position.x, transform.position.z); 
		}

		if (objDeath != null) {
			Instantiate (objDeath, new Vector3 (transform.position.x, transform.position.y, transform.position.z), transform.rotation);
		}
		yield return new WaitForSeconds (after);
		if (objCorpse != null) {
			Instantiate (objCorpse, new Vector3 (transform.position.x, transform.position.y, transform.position.z), transform.rotation);
		}
		Destroy (gameObject); 
	}

	#endregion
}
