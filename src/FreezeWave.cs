/*
 * On click, spawns the freezeWave prefab at the player's position, found by tag in Awake.
 */
using UnityEngine;

public class FreezeWave : MonoBehaviour {
    public GameObject freezeWave;
    public GameObject objPlayer;
    
    void Awake () {
        objPlayer = GameObject.FindGameObjectWithTag("Player Object");
    }
    
    void OnClick() {
        Instantiate(freezeWave, objPlayer.transform.position, Quaternion.Euler(0,0,0));
    }
}
