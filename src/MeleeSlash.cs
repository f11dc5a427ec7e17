/*
 * Short-lived slash effect: plays its sound if one is named, destroys itself after duration
 * seconds, and each physics step follows the player's x while keeping its own y and z.
 */
using UnityEngine;

public class MeleeSlash : MonoBehaviour {
    public GameObject objPlayer;
    public float duration;
    public string soundEffect;
    
    void Awake () {
        objPlayer = GameObject.FindGameObjectWithTag("Player Object");
    }
    
    void Start () {
        if (soundEffect != string.Empty) {
            AudioController.Play(soundEffect);
        }
        Destroy(gameObject, duration);
    }
    
    void FixedUpdate () {
        transform.position = new Vector3(objPlayer.transform.position.x, transform.position.y, transform.position.z);
    }
}
