/*
 * Spins a child model in step with its root item's drift, and only while the item is inside the
 * same x band where drift applies.
 */
using UnityEngine;

public class FieldItemRotator : MonoBehaviour {
	
	public GameObject root;
	public float rotateSpeed;
	
	void Start () {
		// Relies on the root's Awake having set horSpeed; horSpeed 10 gives -0.4 degrees per step.
		rotateSpeed = -root.GetComponent<FieldItemController>().horSpeed / 25f;
		transform.localRotation = Quaternion.Euler(90,Random.Range(0f,360f),0);
	}
	
	void FixedUpdate () {
		if(transform.position.x > -45f && transform.position.x < 45)
		{
			transform.Rotate(0, 0, rotateSpeed);
		}
	}
	
}
