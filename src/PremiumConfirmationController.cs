/*
 * Premium confirmation window. Start registers its listeners and then hides the window.
 * OpenConfirmation shows it with an item's icon, description and the player's diamond count, and
 * stores the item number for the Yes button to read. CloseConfirmation hides it again.
 */
using UnityEngine;

public class PremiumConfirmationController : MonoBehaviour 
{
	public GameObject root;
	public GameObject spriteIcon;
	public tk2dSpriteCollectionData spriteCollection;
	public GameObject premiumDescText;
	public GameObject yourDiamonds;
	public GameObject buttonYes;
	public int transactionNum;
	
	void Start ()
	{
		Messenger.AddListener<int>("OpenConfirmation",OnOpenConfirmation);
		Messenger.AddListener("CloseConfirmation",OnCloseConfirmation);
		
		spriteCollection = spriteIcon.GetComponent<tk2dSprite>().collection;
		
		gameObject.SetActiveRecursively(false);
	}
	
	void OnOpenConfirmation(int num)
	{
		gameObject.SetActiveRecursively(true);
		transactionNum = num;
		
		// num is 1-based: item 2 uses sprite icon_premium_2 and description entry 1.
		spriteIcon.GetComponent<tk2dSprite>().spriteId = spriteCollection.GetSpriteIdByName("icon_premium_"+num);
		premiumDescText.GetComponent<tk2dTextMesh>().text = root.GetComponent<PremiumShopController>().gameData.GetComponent<NameData>().premiumDesc[num - 1];
		premiumDescText.GetComponent<tk2dTextMesh>().Commit();
		
		// Items 4 and above spend a diamond, so Yes is hidden when cash is below 1. For lower
		// items this check is skipped.
		if (num >= 4)
		{
			if(root.GetComponent<PremiumShopController>().gameData.GetComponent<GameData>().cash < 1)
			{
				buttonYes.SetActiveRecursively(false);
			}
			else
			{
				buttonYes.SetActiveRecursively(true);
			}
		}
		
		yourDiamonds.GetComponent<tk2dTextMesh>().text = root.GetComponent<PremiumShopController>().gameData.GetComponent<GameData>().cash.ToString();
		yourDiamonds.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnCloseConfirmation()
	{
		gameObject.SetActiveRecursively(false);
	}
}
