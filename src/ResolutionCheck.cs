/*
 * In Awake, picks the 2x sprite platform for screens at least 1000 pixels tall and 1x otherwise.
 */
using UnityEngine;

public class ResolutionCheck : MonoBehaviour
{
	void Awake ()
	{
		if(Screen.height >= 1000){
		tk2dSystem.CurrentPlatform = "2x";
		}
		else{
		tk2dSystem.CurrentPlatform = "1x";
		}
		Debug.Log("Check Resolution: " + tk2dSystem.CurrentPlatform);
	}
}
