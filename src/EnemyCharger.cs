using UnityEngine;
/*
	 * This script involving movement is similar to the
	 * zombie script in several ways.
	 *
	 * Main differece is that only one state works as the
	 * zombie normal state. Instead the charger has a
	 * different behavior when close to the player.
	 *
	 * Damage is done when colliding with the player.
*/
/// <summary>
/// Enemy charger.
/// </summary>
public class EnemyCharger : Enemy, ITFSMClient {

	#region Variable Declarations

	public tk2dSprite spriteEnemy;
	public GameObject spriteExclamation;
	public bool exclamation = false;
	public int chargeTime = 90;
	public int chargeCounter = 0;

	#endregion

	#region State Machine

	TFSMState currentState;
	TFSMState previousState;

	#endregion

	#region State Definitions
	/*
	* Normal running state.
	* Similar to the zombies, but
	* lacks the close range state.
	* Close range now handled by the
	* following states. When close
	* to player, can start the blink
	* sequence.
	*/
	public class RunNormal : TFSMState {
		public override void PrepareToExecute (ITFSMClient obj) {

		}

		public override System.Type ExecuteStateLogic(ITFSMClient obj){

			EnemyCharger enemy = (obj as EnemyCharger);

			enemy.playerPosition = enemy.objPlayer.transform.position.z;

			if (enemy.transform.localPosition.z >= enemy.rangeMiddle) {
				return typeof(Blinking);
			}

			enemy.CalcTranslation();

			if (enemy.slowed) {
				enemy.SlowedSpeed();
			}

			enemy.ClampTranslation();
			enemy.ClampPosition();
			enemy.MoveVertical(enemy.translation);

			return null;
		}

		public override void ExecutionDone (ITFSMClient obj) {

		}
	}
	/*
	* When close to the player, show
	* an exclamation and load up for
	* a violent charge.
	*/
	public class Blinking : TFSMState {
		public override void PrepareToExecute (ITFSMClient obj) {

			EnemyCharger enemy = (obj as EnemyCharger);

			if (!enemy.exclamation) {
				Instantiate(enemy.spriteExclamation, 
					new Vector3(enemy.transform.position.x, 
						enemy.transform.position.y, enemy.transform.position.z), Quaternion.Euler(0, 0, 0));
			
				enemy.exclamation = true;
			}
		}

		public override System.Type ExecuteStateLogic(ITFSMClient obj){

			EnemyCharger enemy = (obj as EnemyCharger);

			enemy.playerPosition = enemy.objPlayer.transform.position.z;

			if (enemy.chargeCounter >= enemy.chargeTime) {
				return typeof(Charge);
			}
			else {
				enemy.chargeCounter++;
			}
			
			return null;
		}

		public override void ExecutionDone (ITFSMClient obj) {


		}
	}
	/*
	* Similar charge sequence to the speeder,
	* instead takes the enemy off screen before
	* destroying the charger.
	*/
	public class Charge : TFSMState {
		public override System.Type ExecuteStateLogic(ITFSMClient obj){

			EnemyCharger enemy = (obj as EnemyCharger);

			enemy.ClampPosition();
			enemy.MoveVertical(500);

			if (enemy.transform.localPosition.z > 120) {
				Destroy(enemy.gameObject);
			}

			return null;
		}
	}
	/*
	* When health reaches zero, start
	* death sequence and update score.
	*/
	public class Die : TFSMState {
		public override void PrepareToExecute (ITFSMClient obj) {

			EnemyCharger enemy = (obj as EnemyCharger);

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
		rangeMiddle = playerPosition - 100;
		rangeClose = playerPosition - 5;
		deathTime = 0.1f;

		// Setup the states
		TFSM.Instance.RegisterState<RunNormal>(typeof(EnemyCharger));
		TFSM.Instance.RegisterState<Blinking>(typeof(EnemyCharger));
		TFSM.Instance.RegisterState<Charge>(typeof(EnemyCharger));
		TFSM.Instance.RegisterState<Die>(typeof(EnemyCharger));

		// Initali set state
		TFSM.Instance.SetState(this, typeof(RunNormal));
	}

	protected override void OnTriggerEnter (Collider col) {

		if (col.gameObject.tag == "Player Object") {
			Messenger.Broadcast("ComboBreak");
			col.GetComponent<PlayerController>().UpdateHealth (-power);
		}			
	}

	public override void OnTriggerStay (Collider col) {

		if (col.gameObject.tag == "Enemy Object") {
		}

		if (col.gameObject.tag == "Distraction") {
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
