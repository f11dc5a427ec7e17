using UnityEngine;
/*
	 * Acts like a basic object and has
	 * no main capabilities except for
	 * creating an enemy when destroyed.
*/
/// <summary>
/// Enemy pop up.
/// </summary>
public class EnemyPopUp : MonoBehaviour {

	#region Variable Declarations

	public GameObject objEnemy;
	public float deathTime;

	#endregion

	#region Built-in Methods

	void Start () {

		AudioController.Play("Sound_Zombie_1");

		Destroy (gameObject, deathTime);
	}

	void OnDestroy () {

		Instantiate (objEnemy, new Vector3 (Random.Range (-2, 3) * 25, -100, 100), Quaternion.identity);
	}

	#endregion
}
