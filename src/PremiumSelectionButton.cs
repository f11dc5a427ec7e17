/*
 * One premium shop entry. On UpdatePremiumInfo it fills its name from NameData.premiumName and its
 * price from the controller's premiumPrice. A click broadcasts OpenConfirmation with its itemNum.
 */
using UnityEngine;

public class PremiumSelectionButton : MonoBehaviour 
{
	public GameObject controller;
	public GameObject iconSprite;
	public tk2dSpriteCollectionData spriteCollection;
	public GameObject nameLabel;
	public GameObject priceLabel;
	public int itemNum;
	
	void Awake ()
	{
		// The listener is added in Awake, so it is in place before the shop controller's Start
		// broadcasts UpdatePremiumInfo.
		Messenger.AddListener("UpdatePremiumInfo",OnUpdatePremiumInfo);
	}
	
	void Start ()
	{
		spriteCollection = iconSprite.GetComponent<tk2dSprite>().collection;
	}
	
	void OnUpdatePremiumInfo ()
	{
		nameLabel.GetComponent<tk2dTextMesh>().text = controller.GetComponent<PremiumShopController>().gameData.GetComponent<NameData>().premiumName[itemNum - 1];
		nameLabel.GetComponent<tk2dTextMesh>().Commit();
		
		// itemNum is 1-based. Entries 4 and above have no money price, so their price label is
		// hidden instead.
		if (itemNum < 4)
		{
			priceLabel.GetComponent<tk2dTextMesh>().text = "$"+controller.GetComponent<PremiumShopController>().premiumPrice[itemNum-1];
			priceLabel.GetComponent<tk2dTextMesh>().Commit();
		}
		else
		{
			priceLabel.SetActiveRecursively(false);
		}
	}
	
	void OnClick ()
	{
		Messenger.Broadcast("OpenConfirmation",itemNum);
	}
}
