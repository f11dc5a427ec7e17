/*
 * On click, broadcasts CloseLoadoutWarning so the warning panel hides itself.
 */
using UnityEngine;
 
public class ButtonCloseLoadoutWarning : MonoBehaviour {
	
	void OnClick ()
	{
		Messenger.Broadcast ( "CloseLoadoutWarning" );
	}
}
