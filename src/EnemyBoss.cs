using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/*
	 * This script involving movement is similar to the
	 * common enemy scripts in several ways.
	 *
	 * Main differece is how the phases play out and
	 * some special features like the minigun etc.
	 *
	 * Intro follows the general movement towards player
	 * until the middle range is reached. There it sways
	 * around that range while firing the minigun.
	 *
	 * When reaching low enough health score, the boss
	 * gets enraged and the minigun gets more ammo and
	 * a faster reload.
*/
/// <summary>
/// Enemy boss.
/// </summary>
public class EnemyBoss : Enemy, ITFSMClient {

	#region Variable Declarations

	public GameObject objGun;
	public int enrageHealth;
	public tk2dSpriteCollectionData spriteCollection;

	#endregion

	#region State Machine

	TFSMState currentState;
	TFSMState previousState;

	#endregion

	#region State Definitions
	/*
	* The intro moves like the general
	* states from the ship enemies until
	* it reaches the middle range.
	*/
	public class Intro : TFSMState {
		public override System.Type ExecuteStateLogic(ITFSMClient obj){

			EnemyBoss enemy = (obj as EnemyBoss);

			enemy.MinigunAnimation();

			enemy.CalcTranslation();
			enemy.MoveVertical(enemy.translation);

			enemy.transform.position = new Vector3 (Mathf.Clamp
				(enemy.transform.localPosition.x, -50, 50),
				Mathf.Clamp(enemy.transform.localPosition.y, 50, 120),
				Mathf.Clamp(enemy.transform.localPosition.z, -120, -50)
			);

			if (enemy.transform.position.z >= enemy.rangeMiddle) {
				return typeof(Run);
			}
			return null;
		}
	}
	/*
	* Running phase, boss sways around
	* the middle range and fires the minigun.
	*/
	public class Run : TFSMState {
		public override void PrepareToExecute (ITFSMClient obj) {

			Messenger.Broadcast("FireMinigun");            
		}

		public override System.Type ExecuteStateLogic(ITFSMClient obj){

			EnemyBoss enemy = (obj as EnemyBoss);

			enemy.MinigunAnimation();

			enemy.transform
				.Translate (new Vector3 (
				Mathf.Cos(Time.time / 2) / 2, 
				0, 
				Mathf.Sin(Time.time * 2) / 4));

			enemy.transform.position = new Vector3 (Mathf.Clamp
				(enemy.transform.localPosition.x, -20, 20),
				-enemy.transform.position.z,
				Mathf.Clamp(enemy.transform.localPosition.z, 
				enemy.rangeMiddle - 5, enemy.rangeMiddle + 5));

			return null;
		}
	}
	/*
	* When health reaches zero, start
	* death sequence and update score.
	*/
	public class Die : TFSMState {
		public override void PrepareToExecute (ITFSMClient obj) {

			Enemy enemy = (obj as Enemy);

			Messenger.Broadcast("BossKilled");

			enemy.levelController.GetComponent<ScoreCalculator>().killAmt++;
			enemy.levelController.GetComponent<ScoreCalculator>().totalKillAmt++;
			Messenger.Broadcast<int, float, float>("GainCurrency", 
				enemy.currency, enemy.transform.position.x, enemy.transform.position.z);

			enemy.StartCoroutine(enemy.EnemyDead(enemy.deathTime));
		}

		public override System.Type ExecuteStateLogic(ITFSMClient obj){

			return null;
		}

		public override void ExecutionDone (ITFSMClient obj) {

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
		rangeMiddle = playerPosition - 140;
		rangeClose = playerPosition - 5;
		deathTime = 0.1f;
        
        objGun.GetComponent<EnemyMinigun>().root = gameObject;

		spriteCollection = zombieSprite.GetComponent<tk2dAnimatedSprite>().collection;

		// Setup the states
		TFSM.Instance.RegisterState<Intro>(typeof(EnemyBoss));
		TFSM.Instance.RegisterState<Run>(typeof(EnemyBoss));
		TFSM.Instance.RegisterState<Die>(typeof(EnemyBoss));

		// Initali set state
		TFSM.Instance.SetState(this, typeof(Intro));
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

	/*
	* When health is within range, boss
	* gets enraged and is more effective.
	*/
	public override void UpdateHealth (float change){
		health += change;

		if (health <= enrageHealth && enraged == false) {
			Debug.Log("ENRAGE");
			enraged = true;
			Messenger.Broadcast("BossEnrage");
		}

		if (health <= 0) {
			health = 0;
			TFSM.Instance.SetState(this, typeof(Die));
		}
	}

	private void MinigunAnimation () {

		if (zombieSprite.GetComponent<tk2dAnimatedSprite>().spriteId ==
			spriteCollection.GetSpriteIdByName("boss_1")) {
			objGun.transform.localPosition = new Vector3 (12, 10, 36);
		} 
		else if (zombieSprite.GetComponent<tk2dAnimatedSprite>().spriteId == 
			spriteCollection.GetSpriteIdByName("boss_2")) {
			objGun.transform.localPosition = new Vector3 (12, 10, 38);
		} 
		else if (zombieSprite.GetComponent<tk2dAnimatedSprite>().spriteId == 
			spriteCollection.GetSpriteIdByName("boss_3")) {
			objGun.transform.localPosition = new Vector3 (12, 10, 36);
		} 
		else if (zombieSprite.GetComponent<tk2dAnimatedSprite>().spriteId == 
			spriteCollection.GetSpriteIdByName("boss_4")) {
			objGun.transform.localPosition = new Vector3 (12, 10, 34);
		} 
		else if (zombieSprite.GetComponent<tk2dAnimatedSprite>().spriteId == 
			spriteCollection.GetSpriteIdByName("boss_5")) {
			objGun.transform.localPosition = new Vector3 (11, 10, 36);
		} 
		else if (zombieSprite.GetComponent<tk2dAnimatedSprite>().spriteId == 
			spriteCollection.GetSpriteIdByName("boss_6")) {
			objGun.transform.localPosition = new Vector3 (11, 10, 40);
		} 
		else if (zombieSprite.GetComponent<tk2dAnimatedSprite>().spriteId == 
			spriteCollection.GetSpriteIdByName("boss_7")) {
			objGun.transform.localPosition = new Vector3 (11, 10, 36);
		} 
		else if (zombieSprite.GetComponent<tk2dAnimatedSprite>().spriteId == 
			spriteCollection.GetSpriteIdByName("boss_8")) {
			objGun.transform.localPosition = new Vector3 (12, 10, 36);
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

	#region Death Sequence

	/*
	* When dead, tell gamestate. Then call
	* the basic death seq.
	*/
	public override IEnumerator EnemyDead(float after) {

		Messenger.Broadcast("BossDead");

		return base.EnemyDead(after);
	}

	#endregion
}
