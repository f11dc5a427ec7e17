/*
 * Drives one chasing enemy through a small state machine. Start fixes its ranges, stop speed and
 * first state, and each physics step FixedUpdate passes it to TFSM, whose current state moves it
 * and returns the next state type, or null to stay. Enemies run up the field, close in on the
 * player, then shadow the player sideways, while triggers push them into attack, death or
 * distraction. Damage goes through UpdateHealth and slows through ApplySlow with a polling
 * coroutine. Deaths go through the Die state, which awards kills and currency before EnemyDead
 * spawns effects and destroys the object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The boss and interceptor components extend this class and inherit its movement, health and state
/// logic.
/// </summary>
public class Enemy : MonoBehaviour, ITFSMClient {
    private TFSMState currentState;
    private TFSMState previousState;

	public TFSMState CurrentState {
	    get { return this.currentState; }
	    set { this.currentState = value; }
	}

	public TFSMState PreviousState {
	    get { return this.previousState; }
	    set { this.previousState = value; }
	}

	[HideInInspector] public GameObject objPlayer;
	[HideInInspector] public GameObject levelController;
	[HideInInspector] public GameObject gameData;

	public GameObject floatingScore;
	public GameObject zombieSprite;
	public GameObject objDeath;
	public GameObject objCorpse;
	public GameObject objAttack;
	public GameObject objBloodSpatter;
	public GameObject objMeleeHit;
	
	public float speed; //how fast this enemy moves
	public float minSpeed; //minimum speed this guy can move at
	public float maxSpeed; //how fast this enemy CAN move at max
	public float slowMinSpeed;
	public float tempMinSpeed;
	public const float SPEED_MIN = -15.0f;
	public const float SPEED_MAX = 25.0f;
	public const float SPEED_SLOW_MIN = -15.0f;
	public bool speedIsChanged;
	public bool isZigZag; //determines if this guy zigzags or not
	public bool isDead;
	
	public float playerPosition;
	public float rangeFar;
	public float rangeMiddle;
	public float rangeClose;
	public float stopSpeed;
	public bool closeEnough;
	public float closeEnoughRange;
	public float translation;
	public float health;
	public float maxHealth;
	public float power;
	public int slowPower;
	public float deathTime;
	public int currency;
	public float spawnTime;
	public bool enraged;
	public bool distracted;
	public bool slowed;
	public float slowHit;
	public float slowDuration;
	public float slowedSpeed;
	public float slowResistance;
	public bool poisoned;
	public float poisonHit;
	public float poisonDuration;
	public float poisonDamage;
		
	/// <summary>
	/// Touching the player starts the attack at once. A melee hit kills outright, skipping health,
	/// after spawning the hit effect loaded in Start.
	/// </summary>
	protected virtual void OnTriggerEnter(Collider col) {
		if (col.gameObject.tag == "Player Object") {
			TFSM.Instance.SetState(this, typeof(AttackPlayer));
		}
		
		if (col.gameObject.tag == "Melee") {
			Instantiate(objMeleeHit, this.transform.position, this.transform.rotation);
			TFSM.Instance.SetState(this, typeof(Die));
		}
	}

	/// <summary>
	/// Runs before Start, which dereferences objPlayer, so the scene must already hold objects with
	/// these tags.
	/// </summary>
	public void Awake() {
		levelController = GameObject.FindGameObjectWithTag("Level Controller");
		objPlayer = GameObject.FindGameObjectWithTag("Player Object");
		gameData = GameObject.FindGameObjectWithTag("Game Data");
	}
	
	public virtual void Start() {
		// Replaces any Inspector value with the shared effect from Resources.
		objMeleeHit = (GameObject)Resources.Load("projectile/effectMeleeHit");
	
		playerPosition = objPlayer.transform.position.z;
		health = maxHealth;
		rangeFar = transform.position.z;
		distracted = false;
		stopSpeed = (objPlayer.GetComponent<PlayerController>().playerSpeed);
		// Distracted and StopMoving drift at three quarters of the player's speed, so a player
		// speed of 80 gives 60.
		stopSpeed *=.75f;
		closeEnoughRange = 0.0f;
		rangeFar = transform.position.z;
		// The ranges are fixed once from the player's z at spawn: with the player at 0, RunNormal
		// hands over when the enemy is between -40 and -10.
		rangeMiddle = (playerPosition - 40.0f);
		rangeClose = (playerPosition - 10.0f);
		deathTime = 0.1f;
		isDead = false;
		speedIsChanged = false;
		
		// Mirrors the sprite on x for about half the enemies.
		if (Random.value < 0.5f) {
			zombieSprite.transform.localScale = new Vector3(-zombieSprite.transform.localScale.x, zombieSprite.transform.localScale.y, zombieSprite.transform.localScale.z);
		}
		
		//STATE MACHINE
		TFSM.Instance.RegisterState<RunNormal>(typeof(Enemy));
		TFSM.Instance.RegisterState<RunNearPlayer>(typeof(Enemy));
		TFSM.Instance.RegisterState<RunSidePlayer>(typeof(Enemy));
		TFSM.Instance.RegisterState<AttackPlayer>(typeof(Enemy));
		TFSM.Instance.RegisterState<Die>(typeof(Enemy));
		TFSM.Instance.RegisterState<Distracted>(typeof(Enemy));
		
		TFSM.Instance.SetState(this, typeof(RunNormal));
	}

	public void FixedUpdate() {
		TFSM.Instance.Execute(this);
	}

	public virtual void CalcTranslation() {
		// Gives forward speed relative to the player: speed 5 with player speed 90 gives 100 + 15
		// - 90 = 25. A fast enough player makes it negative, and then MoveVertical moves the enemy
		// backwards.
		translation = 100 + (3.0f * speed) - objPlayer.GetComponent<PlayerController>().playerSpeed;
	}

	public virtual void ClampPosition() {
		// Keeps the enemy within x -40..40, y -120..120 and z -120..120.
		transform.position = new Vector3(Mathf.Clamp(transform.localPosition.x, -40, 40), 
			Mathf.Clamp(transform.localPosition.y, -120, 120), 
			Mathf.Clamp(transform.localPosition.z, -120, 120));	
	}	

	//--------------------------------------------------
	public virtual void OnBulletHit(float change) {
		// The change is added to health, so damage must arrive as a negative number.
		if (objBloodSpatter != null) {
			Instantiate(objBloodSpatter, this.transform.position, Quaternion.Euler(0, 0, 0));
		}
		UpdateHealth(change);
	}
	
	public virtual void UpdateHealth(float change) {
		health += change;
		// Health floors at 0, and isDead lets Die be entered only once. For example, health 10
		// with change -15 ends at 0 and switches state, and a later hit changes nothing more.
		if (health <= 0) {
			health = 0;
			if (!isDead) {
				isDead = true;
				TFSM.Instance.SetState(this, typeof(Die));
			}
		}
	}
	
	public virtual void KnockBack(float knock, float stagger) { //negative knock and stagger to go forward; positive to go back
		// A knock of 2 lifts the enemy 2 units and pushes it 2 back along z. The stagger lowers
		// translation until the next CalcTranslation.
		transform.position = new Vector3(transform.position.x, transform.position.y + knock, transform.position.z - knock);
		translation -= stagger;
		ClampTranslation();
	}
	
	protected void OnBuffSpeed() {
		minSpeed = slowMinSpeed;
	}
	
	protected void NormalizeMinSpeed() {
		minSpeed = tempMinSpeed;
	}

	public void ClampTranslation() {
	}

	protected virtual void StopMoving() {
		transform.Translate(new Vector3(0, Time.deltaTime * stopSpeed, -Time.deltaTime * stopSpeed));
	}
	
	public virtual void MoveVertical(float step) {
		if (!isZigZag) {
			// Forward in z and down in y by equal amounts, at step units per second.
			transform.Translate(new Vector3(0, -Time.deltaTime * step, Time.deltaTime * step));
		}
		else {
			// The sideways term is not scaled by deltaTime, so each step shifts up to one unit on
			// x, swinging with a period of about 3.14 seconds.
			transform.Translate(new Vector3(Mathf.Sin(Time.time * 2), - Time.deltaTime * step, Time.deltaTime * step));
		}
	}
	
	protected virtual void MoveLeft(float step) {
		transform.Translate(new Vector3(-Time.deltaTime * step * 0.5f, 0, 0));
	}
	
	protected virtual void MoveRight(float step) {
		transform.Translate(new Vector3(Time.deltaTime * step * 0.5f, 0, 0));
	}
	
	protected virtual void MoveToPlayer(float step) {
		if (transform.position.x < objPlayer.transform.position.x) {
			// Closes on the player's x by a fixed 0.5 per step while moving forward one and a half
			// times as fast as MoveVertical.
			transform.Translate(new Vector3(0.5f, -Time.deltaTime * step, Time.deltaTime * step * 1.5f));
		} else {
			transform.Translate(new Vector3(-0.5f,-Time.deltaTime * step, Time.deltaTime * step * 1.5f));
		}
	}
	
	protected virtual void JumpToPlayer() {
		if (transform.position.x < objPlayer.transform.position.x) {
			transform.Translate(new Vector3(1, 0, 0));
		} else {
			transform.Translate(new Vector3(-1, 0, 0));
		}
	}

	//collisions
	public virtual void OnTriggerStay(Collider col) {
		if (col.gameObject.tag == "Enemy Object") {
			EnemyCollision(col);
		}
		
		// Attack objects push the enemy aside only once their attacked flag is set.
		if (col.gameObject.tag == "Enemy Attack") {
			if (col.GetComponent<FieldEnemyAttacked>().attacked) {
				EnemyCollision(col);
			}
		}
		
		// Each step inside a distraction pulls the enemy toward it and sets the flag that the run
		// states turn into the Distracted state.
		if (col.gameObject.tag == "Distraction") {
			EnemyDistracted(col);
		}
	}

	protected virtual IEnumerator AttackThePlayer() {
		// The collider goes off first, so no trigger fires during the one-second wait.
		this.collider.enabled = false;
		yield return new WaitForSeconds(1);
		StartCoroutine(EnemyDead(deathTime));
	}
	
	public virtual void EnemyCollision(Collider col) {
		// Steps one unit along x and one along z away from the other collider.
		if (col.transform.position.x < this.transform.position.x) {
			transform.position = new Vector3(transform.position.x + 1, transform.position.y, transform.position.z);
		} else {
			transform.position = new Vector3(transform.position.x - 1, transform.position.y, transform.position.z);
		}
		
		if (col.transform.position.z < this.transform.position.z) {
			transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 1);
		} else {
			transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 1);
		}	
	}
	
	public virtual void EnemyDistracted(Collider col) {
		// Moves at up to 50 units per second without overshooting the distraction's position.
		transform.position = Vector3.MoveTowards(transform.position, col.transform.position,  Time.deltaTime * 50);
		distracted = true;
	}
	
	protected virtual void Enrage() {
		// The guard lets the bonus apply only once, however often Enrage is called.
		if (!enraged) {
			enraged = true;
			speed += 1;
			maxSpeed += 5;
			minSpeed += 5;
			power += 10;
		}
	}
	
	public virtual void ApplySlow(float slowAmt, float slowDur) {
		// A slow no stronger than slowResistance is ignored. A stronger one refreshes strength,
		// start time and duration, so a repeat hit extends the slow without starting a second
		// coroutine.
		if (slowAmt > slowResistance) {
			slowHit = Time.time;
			slowedSpeed = slowAmt;
			slowDuration = slowDur;
			
			if (!slowed) {
				slowed = true;
			    if (this != null) {	
				    StartCoroutine(SlowEffect());
				}
			}
		}
	}
	
	protected virtual void SlowedSpeed() {
		// Each point of slow takes 20 off translation, so slowedSpeed 0.5 lowers 25 to 15.
		translation -= 20.0f * slowedSpeed;
	}
	
	IEnumerator SlowEffect() {
		// Polls every 0.1 seconds, so a slow can outlast its duration by up to that much. When it
		// expires, translation is recomputed without the slow.
		while(slowed) {
			yield return new WaitForSeconds(.1f);
			if (Time.time > (slowHit + slowDuration)) {
				slowed = false;
				CalcTranslation();
			}
		}
	}
	
	public virtual IEnumerator EnemyDead(float after) {
		// The death effect appears at once and the corpse after the delay, just before
		// destruction. Start sets that delay to 0.1 seconds.
		if (objDeath != null) {
			Instantiate(objDeath, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation);
		}
		yield return new WaitForSeconds(after);
		if (objCorpse != null) {
			Instantiate(objCorpse, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation);
		}
		Destroy(gameObject);
	}
	
	public virtual void PerformAttack() {
		if (objAttack != null) {
			// The power is written to the objAttack object before cloning, so the spawned attack
			// carries this enemy's power, and then the enemy removes itself.
			objAttack.GetComponent<FieldEnemyAttacked>().attackPower = this.power;
			Instantiate(objAttack, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation);
			Destroy(gameObject);
		}
	}
	
	public virtual void ShowFloatingScore() {
		// Picks the combo tier whose band from killComboAmt[i] up to killComboAmt[i+1] holds
		// killAmt, so killComboAmt needs at least seven entries. With bands 0, 5, 10 and killAmt
		// 7, i is 1 and the text becomes currency times killComboMultiplier[1]. Above every band,
		// the text keeps its old value.
		for (int i = 0; i < 6; i++) {
			if (floatingScore != null
				&& levelController.GetComponent<ScoreCalculator>().killAmt >= levelController.GetComponent<ScoreCalculator>().killComboAmt[i] 
				&& levelController.GetComponent<ScoreCalculator>().killAmt < levelController.GetComponent<ScoreCalculator>().killComboAmt[i + 1]) {
				floatingScore.GetComponent<tk2dTextMesh>().text = 
					(this.currency * levelController.GetComponent<ScoreCalculator>().killComboMultiplier[i]).ToString();
			}
			
		}
		if (floatingScore != null) {
			// The score is spawned at height 120 and turned 90 degrees about x.
			Instantiate(floatingScore, new Vector3(transform.position.x, 120, transform.position.z), Quaternion.Euler(90, 0, 0));
		}
	}
	
	//STATE MACHINE STATES
	public class RunNormal : TFSMState {
		public override System.Type ExecuteStateLogic(ITFSMClient obj) {
	        Enemy e = (obj as Enemy);
			//run normal
			if (e.distracted) {
				return typeof(Distracted);
			}
			
			// This check uses local z, so an enemy that starts at or past rangeClose never leaves
			// this state this way.
			if (e.transform.localPosition.z >= e.rangeMiddle) { //if in range to start becoming aggressive
				if (e.transform.localPosition.z  < e.rangeClose) { //if close
					return typeof(RunNearPlayer); //run near player
				}
			}
			
			// Updated every step, though the ranges stay as set in Start.
			e.playerPosition = e.objPlayer.transform.position.z;
			// Translation is rebuilt every step and reduced by any slow before the move.
			e.CalcTranslation ();
			if (e.slowed) {
				e.SlowedSpeed();
			}
			e.ClampTranslation ();
			//clamp position on screen
			e.ClampPosition ();
			
			//actual zombie movement
			e.MoveVertical(e.translation);
			
			return null;
		}
	}

	public class RunNearPlayer : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj) {
	        Debug.Log("RUN NEAR PLAYER");
		}

		public override System.Type ExecuteStateLogic(ITFSMClient obj) {
	        Enemy e = (obj as Enemy);
			if (e.distracted) {
				return typeof(Distracted);
			}
			
			// Within 10 units of the player, and with player speed at most 100, the enemy snaps 10
			// units up and exactly 10 behind the player, then shadows it sideways.
			if (e.transform.position.z >= e.objPlayer.transform.position.z - 10 && e.objPlayer.GetComponent<PlayerController>().playerSpeed <= 100) {
				e.transform.position = new Vector3(e.transform.position.x, e.transform.position.y + 10, e.objPlayer.transform.position.z - 10);
				return typeof(RunSidePlayer);
			}
	        
	        e.CalcTranslation ();
			if (e.slowed) {
				e.SlowedSpeed();
			}
			e.ClampTranslation ();
			//clamp position on screen
			e.ClampPosition ();
			
	        //actual zombie movement
	    	e.MoveToPlayer(e.translation);
			return null;
		}
	}
	
	public class RunSidePlayer : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj) {
	        Debug.Log("RUN SIDE PLAYER");
		}

		public override System.Type ExecuteStateLogic(ITFSMClient obj) {
	        Enemy e = (obj as Enemy);
			if (e.distracted) {
				return typeof(Distracted);
			}
			// If the player speeds past 100, the enemy goes back to closing in.
			if (e.objPlayer.GetComponent<PlayerController>().playerSpeed > 100) {
				return typeof(RunNearPlayer);
			}
	        
	        e.CalcTranslation ();
			if (e.slowed) {
				e.SlowedSpeed();
			}
			e.ClampTranslation ();
			//clamp position on screen
			e.ClampPosition ();
			
	        //actual zombie movement
			if (e.objPlayer.transform.position.x < e.transform.position.x) {
				e.MoveLeft(e.translation);
			} else {
				e.MoveRight(e.translation);
			}
			return null;
		}
	}
	
	public class AttackPlayer : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj) {
	        Debug.Log("STATE ATTACK PLAYER");
	        
	        Enemy e = (obj as Enemy);
	        
			// Parks the enemy 5 units above and 5 behind the player and disables its collider so
			// it triggers nothing more. It then spawns the attack and broadcasts the combo break.
			e.transform.position = new Vector3(e.objPlayer.transform.position.x, 
				e.objPlayer.transform.position.y + 5, 
				e.objPlayer.transform.position.z - 5);
			e.collider.enabled = false;
			e.PerformAttack();
			Messenger.Broadcast("ComboBreak");
		}

		public override System.Type ExecuteStateLogic(ITFSMClient obj) {
			return null;
		}
	}

	public class Die : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj) {
	        Enemy e = (obj as Enemy);
			// The collider goes off first, so no further hit reaches this enemy while the death
			// coroutine runs.
			e.collider.enabled = false;
			Messenger.Broadcast("EnemyKilled");
			// Raises the combo count that ShowFloatingScore reads, and the overall total.
			e.levelController.GetComponent<ScoreCalculator>().killAmt++;
			e.levelController.GetComponent<ScoreCalculator>().totalKillAmt++;
			// Sends the reward and the x and z position to GainCurrency listeners.
			Messenger.Broadcast<int, float, float>("GainCurrency", e.currency, e.transform.position.x, e.transform.position.z);
			e.StartCoroutine(e.EnemyDead(e.deathTime));
		}

		public override System.Type ExecuteStateLogic(ITFSMClient obj) {
			return null;
		}
	}
	
	public class Distracted : TFSMState {
		public override System.Type ExecuteStateLogic(ITFSMClient obj) {
	        Debug.Log("DISTRACTED");
	        Enemy e = (obj as Enemy);
	        // Drifts up and back at stopSpeed, as StopMoving does. This state never calls
	        // ClampPosition, so z can pass -120.
	        e.transform.Translate(new Vector3(0, Time.deltaTime * e.stopSpeed, -Time.deltaTime * e.stopSpeed));
	        if (e.transform.position.z < -120) { //they went too far down
				// Leaving the bottom of the field counts as a kill, so Die awards the kill count
				// and currency.
				return typeof(Die);
			}
	        return null;
		}
	}
}
