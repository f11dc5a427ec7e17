/*
 * Base behaviour for everything that scrolls past the player. It finds the player, rolls a
 * sideways drift, moves each physics step at three quarters of the player's speed and removes
 * itself once far behind. Subclasses override FixedUpdate and OnTriggerEnter and call DestroyThis
 * to end an item with effects. Start and FixedUpdate rely on objPlayer and horSpeed having been
 * set in Awake.
 */
using UnityEngine;

public class FieldItemController : MonoBehaviour {
	
	// -- Game Object Variables
    [HideInInspector]
	public GameObject objPlayer;	// The player object colliding with this object's collider

	public GameObject objHit;		// Fancier Effects for item hit (contact = false)
	public GameObject objContact;	// Fancier effects for item contact (contact = true)
	
	public GameObject objDeath;		//특수효과 - 폭발

	public GameObject objCorpse;

	public string soundEffect;

	// -- Speed Variables
	public float speed;			
	public float minSpeed;		// Minimum speed
	public float maxSpeed;		// Maximum speed
	// -- Interaction Variables
	public bool destroyOnContact;	// Will this object be destroyed upon contact with Main Hero?
	public float deathTime;		
	public float itemDuration;
    public float baseHorSpeed;
	public float horSpeed;
	public bool twoWays;
	public bool forceDestroy;

    protected virtual void Awake()
    {
        objPlayer = GameObject.FindGameObjectWithTag("Player Object");
        // Drift is randomised within half the base either way; baseHorSpeed 10 gives a value from
        // 5 up to 15, and twoWays then flips its sign half the time.
        horSpeed = baseHorSpeed + Random.Range(-baseHorSpeed * 0.5f, baseHorSpeed * 0.5f);
		if(twoWays && Random.value < 0.5f) {
			horSpeed = -horSpeed;
		}
    }
	
	protected virtual void Start()
	{
		// A positive itemDuration schedules removal after that many seconds; forceDestroy makes
		// DestroyThis remove the item even when destroyOnContact is off.
		if(itemDuration > 0) {
			forceDestroy = true;
			Destroy(this.gameObject, itemDuration);
		}
		// Overwrites any value set in the inspector.
		maxSpeed = 20f;
		
		if(soundEffect != string.Empty) {
			AudioController.Play(soundEffect);
		}
	}
	
	protected virtual void FixedUpdate () {
		// If the player is missing, the previous speed is kept.
		if(objPlayer != null) {
			speed = objPlayer.GetComponent<PlayerController>().playerSpeed * 0.75f;
		}

		// Sideways drift applies only inside x -45 to 45. The upward and backward parts are equal:
		// with speed 15 and a 0.02 step, each is 0.3 units per step.
		if(transform.position.x > -45f && transform.position.x < 45)
		{
			transform.Translate(new Vector3(horSpeed / 100f, Time.deltaTime*speed, -Time.deltaTime*speed));
		} else {
			transform.Translate(new Vector3( 0f, Time.deltaTime*speed, -Time.deltaTime*speed));	
		}
		
		if(transform.position.z < -140) {
			Destroy(this.gameObject);	
		}
		
	}

	protected virtual void OnTriggerEnter(Collider col) {

	}
	
	public virtual void DestroyThis(float after) {

        // The death effect is spawned ten units above the item regardless of the flags.
        if (objDeath != null)
        {
            Instantiate(objDeath, new Vector3(transform.position.x, transform.position.y + 10, transform.position.z), transform.rotation);
        }

		// If neither flag is set, only the death effect appears and the object stays.
		if(destroyOnContact)
        {
			// Disabling the collider stops further trigger calls during the delay before
			// destruction.
			collider.enabled = false;
			if(objCorpse != null) {
				Instantiate(objCorpse, transform.position, transform.rotation); 							
			}
			Destroy(this.gameObject, after);
		}
		
		if(forceDestroy) {
			Destroy(this.gameObject, after);
		}
	}
}
