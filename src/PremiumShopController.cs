/*
 * Runs the premium shop screen around the shared GameData object found by tag. Start registers
 * listeners, fills the price and diamond tables, and links each premiumSelection entry back to
 * itself. It then refreshes the coin and diamond labels and broadcasts CloseDebt and
 * UpdatePremiumInfo so the entries draw. BuyDiamond and ConvertDiamond change cash, gold and debt
 * in GameData and then save. The notification and waiting overlays follow the in-app messages.
 */
using UnityEngine;

public class PremiumShopController : MonoBehaviour 
{
	public GameObject gameData;
	public GameObject[] premiumSelections;
	public GameObject yourCoinsLabel;
	public GameObject yourDiamondsLabel;
	public GameObject confirmationWindow;
	public int totalItem = 0;
	public float[] premiumPrice;
	public int[] premiumDiamondsValue;
	public GameObject notification;
	public GameObject notificationText;
	public GameObject waitingForTransaction;
	
	void Awake ()
	{
		gameData = GameObject.FindGameObjectWithTag("Game Data");
	}
	
	void Start ()
	{
		Messenger.AddListener<int>("OpenConfirmation",OnOpenConfirmation);
		Messenger.AddListener("CloseConfirmation",OnCloseConfirmation);
		Messenger.AddListener<int>("BuyDiamond",OnBuyDiamond);
		Messenger.AddListener("ConvertDiamond",OnConvertDiamond);
		Messenger.AddListener<bool>("ShowInAppNotification",OnShowInAppNotification);
		Messenger.AddListener("HideInAppNotification",OnHideInAppNotification);
		Messenger.AddListener("ShowWaitingForTransaction",OnShowWaitingForTransaction);
		
		InitiatePremium();
		
		// Each direct child counts as one item, so the child count must match the number of
		// objects named premiumSelection1, premiumSelection2 and so on.
		foreach (Transform child in transform)
		{
			totalItem ++;
		}
		
		notification.SetActiveRecursively(false);
		waitingForTransaction.SetActiveRecursively(false);
		
		premiumSelections = new GameObject[totalItem];
		for (int i = 0; i < totalItem; i++)
		{
			// Names are 1-based: index 0 links premiumSelection1.
			premiumSelections[i] = GameObject.Find("premiumSelection"+(i+1));
			premiumSelections[i].GetComponent<PremiumSelectionButton>().controller = gameObject;
		}
		
		UpdateYouHave();
		
		// These broadcasts come after every entry's controller field is set, because the entries
		// read names and prices through it.
		Messenger.Broadcast("CloseDebt");
		Messenger.Broadcast("UpdatePremiumInfo");
	}
	
	void InitiatePremium ()
	{
		// Index i holds item i+1. Items 1 to 3 cost 0.99, 1.99 and 3.99 and give 10, 25 and 60
		// diamonds. Item 4 has no price; its 5000 is the gold received for each diamond converted.
		premiumPrice = new float[4];
		premiumPrice[0] = 0.99f;
		premiumPrice[1] = 1.99f;
		premiumPrice[2] = 3.99f;
		premiumPrice[3] = 0f;
		
		premiumDiamondsValue = new int[4];
		premiumDiamondsValue[0] = 10;
		premiumDiamondsValue[1] = 25;
		premiumDiamondsValue[2] = 60;
		premiumDiamondsValue[3] = 5000;
	}
	
	void UpdateYouHave ()
	{
		yourCoinsLabel.GetComponent<tk2dTextMesh>().text = gameData.GetComponent<GameData>().gold.ToString();
		yourCoinsLabel.GetComponent<tk2dTextMesh>().Commit();
		yourDiamondsLabel.GetComponent<tk2dTextMesh>().text = gameData.GetComponent<GameData>().cash.ToString();
		yourDiamondsLabel.GetComponent<tk2dTextMesh>().Commit();
		
		// Each label refresh also saves the inventory, so every buy or conversion is stored
		// through this call.
		gameData.GetComponent<GameData>().SaveInventory();
	}
	
	void OnOpenConfirmation (int num)
	{
		
	}
	
	void OnCloseConfirmation ()
	{
		
	}
	
	void OnBuyDiamond (int transNum)
	{
		Debug.Log (transNum);
		// transNum is 1-based: buying item 2 adds 1.99 to debt and 25 to cash, then shows the new
		// debt total.
		gameData.GetComponent<GameData>().debt += premiumPrice[transNum-1];
		gameData.GetComponent<GameData>().cash += premiumDiamondsValue[transNum-1];
		UpdateYouHave();
		
		Messenger.Broadcast<float>("OpenDebt",gameData.GetComponent<GameData>().debt);
		Messenger.Broadcast<int>("AnalyticsInAppPurchase",transNum);
	}
	
	void OnConvertDiamond ()
	{
		// One diamond becomes 5000 gold, and analytics reports this as item 4.
		gameData.GetComponent<GameData>().cash--;
		gameData.GetComponent<GameData>().gold += premiumDiamondsValue[3];
		UpdateYouHave();
		
		Messenger.Broadcast<int>("AnalyticsInAppPurchase",4);
	}
	
	void OnShowInAppNotification (bool success)
	{
		Debug.Log("Showing In App Notification");
		notification.SetActiveRecursively(true);
		// The result popup takes the place of the waiting overlay opened by
		// ShowWaitingForTransaction.
		waitingForTransaction.SetActiveRecursively(false);
		
		if (success == true)
		{
			notificationText.GetComponent<tk2dTextMesh>().text = "Transaction\nSuccessful!";
		}
		else
		{
			notificationText.GetComponent<tk2dTextMesh>().text = "Transaction\nFailed!\n\nPlease Try Again";
		}
		
		notificationText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnHideInAppNotification ()
	{
		notification.SetActiveRecursively(false);
	}
	
	void OnShowWaitingForTransaction ()
	{
		waitingForTransaction.SetActiveRecursively(true);
	}
}
