/*
 * Click handler that broadcasts PromoClickNo, which closes the open promo offer without claiming
 * it.
 */
using UnityEngine;

public class ButtonPromoNo : MonoBehaviour
{
	void OnClick ()
	{
		Messenger.Broadcast("PromoClickNo");
	}
}
