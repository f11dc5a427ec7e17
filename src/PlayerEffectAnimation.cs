/*
 * Keeps a spawned effect on the player's position each tick and plays its optional sound. It
 * removes itself after duration seconds or when StopEffect carries its effectNum.
 */
using UnityEngine;

public class PlayerEffectAnimation : MonoBehaviour {

	public GameObject objPlayer;
	public int effectNum;
	public string sound;

	public float spawnTime;
	public float duration;

	void Awake () {
		objPlayer = GameObject.FindGameObjectWithTag("Player Object");
	}

	void Start () {
		spawnTime = Time.time;
		Destroy(gameObject, duration);
		Messenger.AddListener<int>("StopEffect", OnStopEffect);
		
		if(sound != string.Empty){
			AudioController.Play(sound);
		}
	}

	void FixedUpdate(){
		transform.position = new Vector3(objPlayer.transform.position.x, objPlayer.transform.position.y, objPlayer.transform.position.z);
	}

	/// <summary>
	/// Effects with a different number ignore the event. Unsubscribing before Destroy keeps later
	/// broadcasts from reaching this handler.
	/// </summary>
	void OnStopEffect (int num) {
		if (num == effectNum){
			if (Messenger.eventTable.ContainsKey("StopEffect")){
				Messenger.RemoveListener<int>("StopEffect", OnStopEffect);
			}
			Destroy(gameObject);
		}
	}

	void OnDestroy () {
		if (Messenger.eventTable.ContainsKey("StopEffect")){
			Messenger.RemoveListener<int>("StopEffect", OnStopEffect);
		}
	}
}
