/*
 * On click, spawns explosion at x 0, y minus position, z position.
 */
using UnityEngine;

public class AtomicBomb : MonoBehaviour {
	public GameObject explosion;
	public float position;
	
	private void OnClick() {
	    Instantiate(explosion, new Vector3(0, -position, position), Quaternion.identity);
	}
}
