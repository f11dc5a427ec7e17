/*
 * Loads the RBRGameplay scene additively in the background at high priority. Once loading
 * finishes, it destroys the listed screen objects and this loading object.
 */
using UnityEngine;
using System.Collections;

public class LoadingController : MonoBehaviour {
	
	public GameObject[] objectsInScreen;
	
	private AsyncOperation loadingProcess;
	
	// Use this for initialization
	IEnumerator Start () {
		Application.backgroundLoadingPriority = ThreadPriority.High;
		loadingProcess = Application.LoadLevelAdditiveAsync ( "RBRGameplay" );
		yield return loadingProcess;
		
		//delete
		foreach ( GameObject garbage in objectsInScreen )
		{
			Destroy ( garbage );
		}
		
		//delete loading screen
		Destroy ( this.gameObject );
	}
	
}
