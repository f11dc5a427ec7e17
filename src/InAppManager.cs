/*
 * Buys the premium shop's diamond packs through the store's billing service. A paid purchase sends
 * "BuyDiamond" with the pack's number and "ShowInAppNotification" true; any other answer sends
 * "ShowInAppNotification" false, so the shop's waiting notice always closes.
 */
using UnityEngine;

public class InAppManager : SingletonMonoBehaviour<InAppManager> {
	
	private int pendingTransaction;
	
	void OnEnable() {
		BillingAndroidManager.purchaseSucceededEvent += OnPurchaseSucceeded;
		BillingAndroidManager.purchaseFailedEvent += OnPurchaseFailed;
	}
	
	void OnDisable() {
		BillingAndroidManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
		BillingAndroidManager.purchaseFailedEvent -= OnPurchaseFailed;
	}
	
	public void TryPurchaseExtras(int transactionNum) {
		pendingTransaction = transactionNum;
		BillingAndroid.purchaseProduct("diamonds_" + transactionNum);
	}
	
	void OnPurchaseSucceeded(string productId) {
		Messenger.Broadcast<int>("BuyDiamond", pendingTransaction);
		Messenger.Broadcast<bool>("ShowInAppNotification", true);
	}
	
	void OnPurchaseFailed(string error) {
		Messenger.Broadcast<bool>("ShowInAppNotification", false);
	}
}
