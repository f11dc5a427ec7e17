/*
 * Click handler that broadcasts CloseDebt so the debt popup hides.
 */
using UnityEngine;

public class ButtonDebtYes : MonoBehaviour 
{
	void OnClick ()
	{
		Messenger.Broadcast("CloseDebt");
	}
}
