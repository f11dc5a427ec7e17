/*
 * Moves the base forward 0.3 per physics step until z reaches -50, then pins it at (0, 120, -50)
 * until the BossDead message sets it backing away for good.
 */
using UnityEngine;

public class BossBADASSbase : MonoBehaviour {
	public int baseState;
	
	void Start() {
		Messenger.AddListener("BossDead", new Callback(OnBossDead));
	}
	
	void FixedUpdate () {
		if (baseState == 0) {
			transform.Translate(new Vector3(0, 0, 0.3f));
			if (transform.position.z >= -50) {
				baseState = 1;
			}
		}
		
		if (baseState == 1) {
			transform.position = new Vector3(0, 120, -50);
		}
		
		if (baseState == 2) {
			transform.Translate(new Vector3(0, 0, -0.3f));
		}
	}
	
	void OnBossDead() {
		baseState = 2;
	}
}
