/*
 * Stores the item number, level and type from the latest OpenConfirmation broadcast. When clicked,
 * it broadcasts PurchaseItem with those values and then closes the window.
 */
using UnityEngine;

public class ButtonShopConfirmationYes : MonoBehaviour
{
	public int itemNum;
	public int itemLevel;
	public int itemType;
	
	void Start ()
	{
		Messenger.AddListener<int,int,int>("OpenConfirmation",OnOpenConfirmation);
	}
	
	void OnOpenConfirmation (int num, int lvl, int type)
	{
		itemNum = num;
		itemLevel = lvl;
		itemType = type;
	}
	
	void OnClick ()
	{
		// PurchaseItem goes out before CloseConfirmation, so listeners handle the purchase while
		// the window is still open.
		Messenger.Broadcast("PurchaseItem",itemNum,itemLevel,itemType);
		Messenger.Broadcast("CloseConfirmation");
	}
}
