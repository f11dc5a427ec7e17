/*
 * Confirms the item that the premium confirmation window shows, reading its transactionNum when
 * clicked.
 */
using UnityEngine;

public class ButtonPremiumConfirmationYes : MonoBehaviour
{
	public GameObject confirmationRoot;
	public int transactionNum;
	
	void OnClick ()
	{			
		transactionNum = confirmationRoot.GetComponent<PremiumConfirmationController>().transactionNum;
		
		// Items 1 to 3 start a store purchase behind a waiting overlay; 4 and above convert a
		// diamond. The window closes in both cases.
		if (transactionNum < 4)
		{
			Messenger.Broadcast("ShowWaitingForTransaction");
			SingletonMonoBehaviour<InAppManager>.Instance.TryPurchaseExtras(transactionNum);
		}
		else
		{
			Messenger.Broadcast("ConvertDiamond");
		}
		
		Messenger.Broadcast("CloseConfirmation");
	}
}
