/*
 * Drives the player object through a state machine run by TFSM: an intro run-in, normal steering,
 * then win or death, with a brief attacked state. Awake finds shared scene objects by tag, and
 * Start reads progress and upgrades from GameData, subscribes to Messenger events and enters
 * Intro. Update calls TFSM once per frame. Health, speed changes and slow motion are handled by
 * event handlers and coroutines, which share flags with the states. The UpdateDistance coroutine,
 * started when Intro finishes, advances the run distance and forces the Win or Die state.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour, ITFSMClient {

	#region OBJ REFERENCES
	[HideInInspector]
	public GameObject gameData;
	[HideInInspector]
	public GameObject levelController;

	[HideInInspector]
	public GameObject theCamera;
	[HideInInspector]
	public GameObject uiRoot;

	#endregion
	#region PLAYER VARIABLES
	public bool scoreScreenShown;

	public int chapter;
	public int level;
	public int stage;
	public bool isEndless;
	public int wave;
	public bool isDream;

	[HideInInspector]
	public int playerHealthLevel;
	/// <summary>
	/// Capped at playerMaxHealth and floored at 0 by UpdateHealth.
	/// </summary>
	public float playerHealth;
	public float playerMaxHealth;
	public float healthLevelMultiplier;

	/// <summary>
	/// Horizontal step applied per frame through Translate, with no deltaTime scaling. Intro reuses
	/// whatever value this holds.
	/// </summary>
	public float translation;
	public float runDistance;
	[HideInInspector]
	public bool startingLevel;
	[HideInInspector]
	public bool completingLevel;
	/// <summary>
	/// Taken from LevelController when Intro starts. A value of 0 disables distance-based
	/// completion in UpdateDistance.
	/// </summary>
	public float completionDist;
	public float playerPosition;

	public float minEnvSpeed;
	public float defaultSpeed;
	public float strafeSpeed;

	public float playerSpeed;
	public bool speedIsChanged;
	public float speedChangeValue;
	/// <summary>
	/// Absolute Time.time deadline of the latest speed change. RestoreSpeed compares against it so
	/// that only the newest change restores the speed.
	/// </summary>
	public float speedChangeTime;

	public bool isSlowMotion;
	public float slowMotionDuration;

	public bool isHit;
	public bool dead;
	public bool uninterruptible;
	public bool allowMovement;
	public bool buffInvincible;
	#endregion

	#region FINITE STATE MACHINE
	#region FSM
	private TFSMState currentState;
	public TFSMState CurrentState
	{
		get { return currentState; }
		set { currentState = value; }
	}
	
	private TFSMState previousState;
	public TFSMState PreviousState
	{
		get { return previousState; }
		set { previousState = value; }
	}
	#endregion

	#region INTRO
	/// <summary>
	/// Walks the player in from off-screen. While Intro is active, isAttacked and speed events are
	/// ignored.
	/// </summary>
	public class Intro : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj){
			PlayerController lObj = (obj as PlayerController);
			lObj.uninterruptible = true;
			lObj.transform.Translate(lObj.translation,0f,0f);
			lObj.runDistance = 0;
			// The column is (level - 1) * 5 + stage. For example, level 2 and stage 3 read column
			// 8 of the chapter's row.
			lObj.completionDist = lObj.levelController.GetComponent<LevelController>().completionDistance[lObj.chapter, (lObj.level-1) * 5 + lObj.stage];
			AudioController.Play("Sound_Effect_Run_Dirt");
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			PlayerController lObj = (obj as PlayerController);

			// Moves down and forward by 2 each frame until local z reaches playerPosition. It then
			// snaps y to -playerPosition and z to playerPosition, and hands over to Normal.
			lObj.transform.Translate(lObj.translation,-2f,2f);
			if (lObj.transform.localPosition.z >= lObj.playerPosition) {
				lObj.transform.localPosition = new Vector3(lObj.transform.position.x, -lObj.playerPosition, lObj.playerPosition);
				return typeof(PlayerController.Normal);
			} else {
				return null;
			}
		}
		
		/// <summary>
		/// UpdateDistance starts only here, so run distance does not grow during the intro. The
		/// broadcasts then start firing, spawning and the level.
		/// </summary>
		public override void ExecutionDone(ITFSMClient obj){
			PlayerController lObj = (obj as PlayerController);
			lObj.StartCoroutine(lObj.UpdateDistance());
			AudioController.Stop("Sound_Effect_Run_Dirt");
			
			Messenger.Broadcast("PlayerStartFire");
			Messenger.Broadcast("StartEnemySpawner");
			Messenger.Broadcast("StartObstacleSpawner");
			Messenger.Broadcast("StartLevel");
		}
	}
	#endregion
	#region NORMAL
	/// <summary>
	/// Entering this state always sets allowMovement back to true. This also happens when returning
	/// from Attacked.
	/// </summary>
	public class Normal : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj){
			PlayerController lObj = (obj as PlayerController);
			lObj.uninterruptible = false;
			lObj.allowMovement = true;
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			
			PlayerController lObj = (obj as PlayerController);
			// A time scale of 0 or a movement lock freezes steering, clamping, the camera and the
			// death check.
			if (Time.timeScale != 0 && lObj.allowMovement) {
				if(lObj.gameData.GetComponent<GameData>().controlType == 0){
					if(Application.isEditor){
						lObj.translation = Input.GetAxis("Horizontal")*lObj.strafeSpeed;
						lObj.transform.Translate(new Vector3(lObj.translation, 0f, 0f));
					} else {
						lObj.translation = -Input.acceleration.y * lObj.strafeSpeed * lObj.gameData.GetComponent<GameData>().sensitivity;
						lObj.transform.Translate(new Vector3(lObj.translation, 0f, 0f));
					}
				} else if(lObj.gameData.GetComponent<GameData>().controlType == 1) { //Screen touch control
					if(Input.GetButton("Fire1")){
						if(lObj.gameData.GetComponent<GameData>().cameraType == 0){ //Side scroller
							if(lObj.theCamera.camera.ScreenToWorldPoint(Input.mousePosition).x < lObj.transform.position.x){
								lObj.translation = -lObj.strafeSpeed;
							} else {
								lObj.translation = lObj.strafeSpeed;
							}
						} else if(lObj.gameData.GetComponent<GameData>().cameraType == 1) { //Static camera
							if(lObj.theCamera.camera.ScreenToWorldPoint(Input.mousePosition).x < lObj.transform.position.x){
								lObj.translation = -lObj.strafeSpeed;
							} else {
								lObj.translation = lObj.strafeSpeed;
							}
						}
						lObj.transform.Translate(new Vector3(lObj.translation, 0f, 0f));
					}
				} else if(lObj.gameData.GetComponent<GameData>().controlType == 2){
					if(Application.isEditor){
						lObj.translation = Input.GetAxis("Horizontal")*lObj.strafeSpeed;
						lObj.transform.Translate(new Vector3(lObj.translation, 0f, 0f));
					} else {
						lObj.translation = -Input.acceleration.y * lObj.strafeSpeed * lObj.gameData.GetComponent<GameData>().sensitivity;
						lObj.transform.Translate(new Vector3(lObj.translation, 0f, 0f));
					}
				}
				#region Camera and clamping
				// The position is rebuilt each frame: x is clamped to [-50, 50], y is pinned to
				// -playerPosition and z is clamped to [-120, 120].
				lObj.transform.position = new Vector3( Mathf.Clamp(lObj.transform.localPosition.x,-50,50), -lObj.playerPosition, Mathf.Clamp(lObj.transform.localPosition.z,-120,120));
				// Camera type 0 holds the camera fixed at (0, 300, 0). Type 1 follows the player's
				// x, clamped to [-30, 30], at height 300.
				if(lObj.gameData.GetComponent<GameData>().cameraType == 0) { //Side scroller
					lObj.theCamera.transform.position = new Vector3(0, 300, 0);
				} else if(lObj.gameData.GetComponent<GameData>().cameraType == 1) { //Static camera
					lObj.theCamera.transform.position = lObj.transform.position;
					lObj.theCamera.transform.position = new Vector3(Mathf.Clamp(lObj.theCamera.transform.localPosition.x,-30,30), 300, 0);
				}
				#endregion
				if(lObj.dead){
					return typeof(PlayerController.Die);
				} else {
					return null;
				}
			} else {
				return null;
			}
		}
		
		/// <summary>
		/// Clearing the movement lock here means no input moves the player while another state is
		/// active.
		/// </summary>
		public override void ExecutionDone(ITFSMClient obj){
			PlayerController lObj = (obj as PlayerController);
			lObj.allowMovement = false;
		}
	}
	#endregion
	#region WIN
	/// <summary>
	/// Stops firing and runs the player forward and off the top until local z passes 120. From then
	/// on it marks the level as survived and broadcasts CountScore on every execution.
	/// </summary>
	public class Win : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj){
			
			PlayerController lObj = (obj as PlayerController);
			lObj.uninterruptible = true;
			lObj.GetComponent<PlayerFire>().fireActive = false;
			AudioController.Play("Sound_Effect_Run_Dirt");
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			PlayerController lObj = (obj as PlayerController);

			lObj.transform.Translate(0f,-1f,1f);
			if (lObj.transform.localPosition.z > 120) {
				lObj.gameData.GetComponent<GameData>().levelSurvive = true;
				Messenger.Broadcast ("CountScore");
				return null;
			} else {
				return null;
			}
		}
		
		public override void ExecutionDone(ITFSMClient obj){
			
		}
	}
	#endregion
	#region DIE
	/// <summary>
	/// Broadcasts CountScore on every execution. A death inside the dream counts as surviving the
	/// level.
	/// </summary>
	public class Die : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj){
			PlayerController lObj = (obj as PlayerController);
			lObj.uninterruptible = true;
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			PlayerController lObj = (obj as PlayerController);
			
			if (lObj.isDream) {
				lObj.gameData.GetComponent<GameData>().levelSurvive = true;
			} else {
				lObj.gameData.GetComponent<GameData>().levelSurvive = false;
			}
			Messenger.Broadcast ("CountScore");
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj){
			
		}
	}
	#endregion
	#region ATTACKED
	/// <summary>
	/// Logs the hit once and returns to Normal on the next execution. Because of this, Normal's
	/// exit and entry steps both run after a hit.
	/// </summary>
	public class Attacked : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj){
			Debug.Log("Player Attacked");
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			return typeof(PlayerController.Normal);
		}
		
		public override void ExecutionDone(ITFSMClient obj){
			
		}
	}
	#endregion
	#endregion

	/// <summary>
	/// Scene lookups happen in Awake so that Start here, and PlayerAnimation's Start, can read
	/// gameData.
	/// </summary>
	void Awake () {
		gameData = GameObject.FindGameObjectWithTag("Game Data");
		levelController = GameObject.FindGameObjectWithTag("Level Controller");
		theCamera = GameObject.FindGameObjectWithTag("MainCamera");
		uiRoot = GameObject.FindGameObjectWithTag("UI Root");
	}

	void Start () {
		chapter = gameData.GetComponent<GameData>().chapter;
		level = gameData.GetComponent<GameData>().level;
		stage = gameData.GetComponent<GameData>().stage;

		Messenger.AddListener<float, float>("ChangePlayerSpeed", OnChangePlayerSpeed);
		Messenger.AddListener("SlowMotion", OnSlowMotion);
		Messenger.AddListener("BossKilled", OnBossKilled);
		Messenger.AddListener<bool>("SwitchAllowMovement", OnSwitchAllowMovement);

		// Max health is 40 plus 20 per health upgrade level. For example, upgradeLevels[0] = 2
		// gives 80. Strafe speed equals upgradeLevels[1].
		healthLevelMultiplier = 20;
		playerMaxHealth = 40 + healthLevelMultiplier * gameData.GetComponent<GameData>().upgradeLevels[0];
		playerHealth = playerMaxHealth;
		Messenger.Broadcast("PlayerGainHealth");
		strafeSpeed = 1*gameData.GetComponent<GameData>().upgradeLevels[1];
		defaultSpeed = 100f;
		playerSpeed = defaultSpeed;
		minEnvSpeed = 5;
		speedIsChanged = false;
		dead = false;
		allowMovement = false;
		
		#region FSM
		#region DEFINE AND INITIIZE
		// All five state types are registered before Intro is set as the starting state.
		TFSM.Instance.RegisterState<PlayerController.Intro>(typeof(PlayerController));
		TFSM.Instance.RegisterState<PlayerController.Normal>(typeof(PlayerController));
		TFSM.Instance.RegisterState<PlayerController.Win>(typeof(PlayerController));
		TFSM.Instance.RegisterState<PlayerController.Die>(typeof(PlayerController));
		TFSM.Instance.RegisterState<PlayerController.Attacked>(typeof(PlayerController));
		TFSM.Instance.SetState(this, typeof(PlayerController.Intro));
		#endregion
		#endregion
	}

	void Update () {
		#region FSM
		TFSM.Instance.Execute(this);
		#endregion
	}

	/// <summary>
	/// Intro stops the run sound when it ends, but Win never does, so it is also stopped here.
	/// </summary>
	void OnDisable () {
		AudioController.Stop("Sound_Effect_Run_Dirt");
	}

	/// <summary>
	/// Healing past the maximum is capped. A change of 0 broadcasts PlayerGainHealth. Reaching 0 or
	/// below sets dead, and Normal or UpdateDistance acts on that flag.
	/// </summary>
	public void UpdateHealth (float change) {
		playerHealth += change;
		if (playerHealth >= playerMaxHealth) {
			playerHealth = playerMaxHealth;
		}
		if (change < 0){
			Messenger.Broadcast("PlayerLoseHealth");
		} else {
			Messenger.Broadcast("PlayerGainHealth");
		}
		if (playerHealth <= 0){
			playerHealth = 0;
			dead = true;
		}
	}

	/// <summary>
	/// Hits are ignored in the Intro, Win and Die states, because all three set uninterruptible.
	/// </summary>
	public void isAttacked (float enemyPower) {
		if (!uninterruptible) {
			Debug.Log("IS ATTACKED");
			Messenger.Broadcast("ChangeStatusPortrait", 2, 0.5f);
			UpdateHealth(-enemyPower);
			TFSM.Instance.SetState(this, typeof(PlayerController.Attacked));
		}
	}

	void OnChangePlayerSpeed (float penalty, float duration) {
		if (!uninterruptible) {
			ChangeSpeed(penalty, duration);
		}
	}

	void ChangeSpeed (float penalty, float duration) {
		speedIsChanged = true;
		if (penalty > 0){
			isHit = true;
		}
		// Each penalty point takes off 10% of the default speed. For example, penalty 3 gives 100
		// × 0.7 = 70. A negative penalty speeds the player up, and only a positive one marks
		// isHit.
		playerSpeed = defaultSpeed * (1-0.1f*penalty);
		speedChangeTime = Time.time + duration;
		StartCoroutine(RestoreSpeed(duration));
	}

	/// <summary>
	/// If ChangeSpeed was called again during the wait, speedChangeTime lies in the future. In that
	/// case this coroutine exits and leaves the restore to the later call.
	/// </summary>
	IEnumerator RestoreSpeed(float duration) {
		if (speedIsChanged) {
			yield return new WaitForSeconds(duration);
			if (Time.time < speedChangeTime) yield break;
			speedIsChanged = false;
			if (isHit) {
				isHit = false;
			}
			playerSpeed = defaultSpeed;
			gameObject.SendMessage("CheckPlayerSpriteSpeed");
		}
	}

	void OnSlowMotion () {
		slowMotionDuration = 10;
		StartCoroutine(ActivateSlowMotion(slowMotionDuration));
	}

	/// <summary>
	/// Every 0.1 s of game time, adds playerSpeed / 250. At the default speed of 100 that is 0.4
	/// per tick, or 4 per second, so a completion distance of 200 takes 50 seconds.
	/// </summary>
	IEnumerator UpdateDistance () {
		while (true) {
			yield return new WaitForSeconds(0.1f);
			runDistance += (playerSpeed/250);
			if (completionDist != 0) {
				if (runDistance >= completionDist){
					runDistance = completionDist;
					// On chapter 1, level 1, stage 1 outside the dream, reaching the distance ends
					// the dream instead of winning. The loop still breaks, so distance stops
					// counting afterwards.
					if (levelController.GetComponent<LevelController>().chapter == 1 && levelController.GetComponent<LevelController>().level == 1 && levelController.GetComponent<LevelController>().stage == 1 && !isDream) {
						Messenger.Broadcast("EndDream");
						isDream = true;
					} else {
						TFSM.Instance.SetState(this, typeof(PlayerController.Win));
					}
					break;
				} else if(dead){
					TFSM.Instance.SetState(this, typeof(PlayerController.Die));
				}
			}
		}
	}

	IEnumerator ActivateSlowMotion(float dur) {
		// Doubles the strafe step while game time runs at half speed, and halves it again when
		// slow motion ends.
		Time.timeScale = 0.5f;
		strafeSpeed *= 2;
		isSlowMotion = true;
		// With dur 10 this waits 5 game seconds, which at a time scale of 0.5 is 10 real seconds.
		yield return new WaitForSeconds(dur * 0.5f); // have to counter the slowmotion!
		Time.timeScale = 1f;
		strafeSpeed *= 0.5f;
		isSlowMotion = false;
	}

	/// <summary>
	/// Enters Win directly, whatever the run distance is.
	/// </summary>
	void OnBossKilled() {
		Debug.Log("complete");
		TFSM.Instance.SetState(this, typeof(PlayerController.Win));
	}

	void OnSwitchAllowMovement(bool n){
		Debug.Log("Movement is allowed? "+n);
		allowMovement = n;
	}
}
