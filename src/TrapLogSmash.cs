/*
 * Log trap that moves along its local x at 200 units per second away from the side it spawned on:
 * right when x is negative, otherwise left. Each enemy it touches loses 500 health, and touching a
 * Log Smash object destroys it.
 */
using UnityEngine;
using System.Collections;

public class TrapLogSmash : MonoBehaviour {
    public float direction;
    public GameObject objDeath;
    
    void Start () {
        if (transform.position.x < 0) {
            direction = 1f;
        }
        else {
            direction = -1f;
        }
    }
    
    void FixedUpdate () {
        transform.Translate(new Vector3(direction * Time.deltaTime * 200f, 0, 0));
    }
    
    void OnTriggerEnter (Collider col) {
        if (col.gameObject.tag == "Enemy Object") {
            col.GetComponent<Enemy>().UpdateHealth(-500);
        }
        if (col.gameObject.tag == "Log Smash") {
            StartCoroutine(DestroyObject(0));
        }
    }
    
    /// <summary>
    /// Spawns objDeath at the log's position and rotation before removing it; OnTriggerEnter passes
    /// zero delay.
    /// </summary>
    IEnumerator DestroyObject (float after) {
        yield return new WaitForSeconds(after);
        
        Instantiate(objDeath, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
