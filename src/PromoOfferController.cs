/*
 * Popup for the social promo offers 0 to 2. Start fills the reward and link tables, registers
 * listeners and hides the popup. OpenOffer shows it, hides the scroll view camera, and sets the
 * text and icon for the chosen offer. The Yes and No buttons close it through CloseOffer, which
 * also restores the scroll view and tells the matching ButtonPromo whether the offer was used.
 */
using UnityEngine;

public class PromoOfferController : MonoBehaviour 
{
	public GameObject gameData;
	
	public GameObject scrollViewCamera;
	
	public GameObject promoIcon;
	public tk2dSpriteCollectionData spriteCollection;
	
	public GameObject promoLabel;
	
	public int promoNum;
	public bool promoUsed;
	
	public int[] cashAmt;
	public string[] linkUrl;
	
	void Awake ()
	{
		gameData = GameObject.FindGameObjectWithTag("Game Data");
	}
	
	void Start ()
	{
		spriteCollection = promoIcon.GetComponent<tk2dSprite>().collection;
		
		Messenger.AddListener<int,bool>("OpenOffer",OnOpenOffer);
		Messenger.AddListener<int,bool>("CloseOffer",OnCloseOffer);
		
		Messenger.AddListener("PromoClickYes",OnPromoClickYes);
		Messenger.AddListener("PromoClickNo",OnPromoClickNo);
		
		// Index i is offer i, so these arrays and linkUrl cover only offers 0, 1 and 2.
		cashAmt = new int[3];
		cashAmt[0] = 3;
		cashAmt[1] = 3;
		cashAmt[2] = 3;
		
		linkUrl = new string[3];
		linkUrl[0] = "https://www.facebook.com/Fentazagames";
		linkUrl[1] = "https://twitter.com/fentazagames";
		// In the editor, the third link is replaced by the first link in place of the store rating
		// page.
		if (Application.isEditor)
		{
			linkUrl[2] = "https://www.facebook.com/Fentazagames";
		}
		else
		{
            linkUrl[2] = "market://details?id=com.fentaza.cutekill";
        }
		
		gameObject.SetActiveRecursively(false);
	}
	
	void OnOpenOffer (int num, bool used)
	{
		gameObject.SetActiveRecursively(true);
		
		scrollViewCamera.SetActiveRecursively(false);
	
		promoNum = num;
		promoUsed = used;
		
		// Only 0, 1 and 2 have text; any other number leaves the previous label and icon in place.
		switch (num)
		{
			case 0 : 
				// An offer that is already used keeps its call to action but drops the diamond
				// reward line.
				if (used)
				{
					promoLabel.GetComponent<tk2dTextMesh>().text = "Like us on\nFacebook!";
				}
				else
				{
					promoLabel.GetComponent<tk2dTextMesh>().text = "Like us on\nFacebook\nand receive\n3 Diamonds!";
				}
				promoLabel.GetComponent<tk2dTextMesh>().Commit();
				promoIcon.GetComponent<tk2dSprite>().spriteId = spriteCollection.GetSpriteIdByName("icon_like");
			break;
			case 1 :
				if (used)
				{
					promoLabel.GetComponent<tk2dTextMesh>().text = "Follow us on\nTwitter!";
				}
				else
				{
					promoLabel.GetComponent<tk2dTextMesh>().text = "Follow us on\nTwitter\nand receive\n3 Diamonds!";
				}
				promoLabel.GetComponent<tk2dTextMesh>().Commit();
				promoIcon.GetComponent<tk2dSprite>().spriteId = spriteCollection.GetSpriteIdByName("icon_follow");
			break;
			case 2 :
				if (used)
				{
					promoLabel.GetComponent<tk2dTextMesh>().text = "Rate us 5\nstars!";
				}
				else
				{
					promoLabel.GetComponent<tk2dTextMesh>().text = "Rate us 5\nstars\nand receive\n3 Diamonds!";
				}
				promoLabel.GetComponent<tk2dTextMesh>().Commit();
				promoIcon.GetComponent<tk2dSprite>().spriteId = spriteCollection.GetSpriteIdByName("icon_review");
			break;
		}
	}
	
	void OnCloseOffer (int num, bool used)
	{
		gameObject.SetActiveRecursively(false);
		scrollViewCamera.SetActiveRecursively(true);
	}
	
	void OnPromoClickYes ()
	{
		// promoNum indexes linkUrl and cashAmt, which hold three entries each, so only offers 0 to
		// 2 can reach this point.
		Application.OpenURL(linkUrl[promoNum]);
		
		// CloseOffer carries used set to true even on a repeat visit. Diamonds are added only when
		// the offer was not yet used, for example 3 for offer 1.
		Messenger.Broadcast<int,bool>("CloseOffer",promoNum,true);
		
		if (!promoUsed)
		{
			gameData.GetComponent<GameData>().cash += cashAmt[promoNum];
		}
	}
	
	void OnPromoClickNo ()
	{
		Messenger.Broadcast<int,bool>("CloseOffer",promoNum,false);
	}
}
