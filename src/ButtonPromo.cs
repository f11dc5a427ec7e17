/*
 * Drives one promo tile in the shop, identified by promoNum, whose claimed flag is stored in
 * GameData.promoUsed. Start caches both sprite collections, draws the tile and listens for
 * CloseOffer. A click on tiles 0 to 2 broadcasts OpenOffer with the number and the flag; tile 3
 * never opens an offer. When an offer for this tile closes with used set to true, the flag is
 * written into GameData and the tile is redrawn.
 */
using UnityEngine;

public class ButtonPromo : MonoBehaviour
{
	public GameObject gameData;
	
	public GameObject promoIcon;
	public tk2dSpriteCollectionData iconSpriteCollection;
	
	public GameObject promoFrame;
	public tk2dSpriteCollectionData frameSpriteCollection;
	
	public GameObject promoShine;
	public GameObject promoLabel;
	
	public int promoNum;
	public bool promoUsed;
	
	void Awake ()
	{
		gameData = GameObject.FindGameObjectWithTag("Game Data");
	}
	
	void Start ()
	{
		iconSpriteCollection = promoIcon.GetComponent<tk2dSprite>().collection;
		frameSpriteCollection = promoFrame.GetComponent<tk2dSprite>().collection;
		
		RefreshButton();
		Messenger.AddListener<int,bool>("CloseOffer",OnCloseOffer);
	}
	
	void OnClick ()
	{
		if (promoNum != 3)
		{
			Messenger.Broadcast<int,bool>("OpenOffer",promoNum,promoUsed);
		}
	}
	
	void OnCloseOffer (int num, bool used)
	{
		// Every tile receives each CloseOffer, so the number check keeps another tile's result
		// from marking this one.
		if (used && num == promoNum)
		{
			gameData.GetComponent<GameData>().promoUsed[promoNum] = true;
			RefreshButton();
		}
	}
	
	void RefreshButton ()
	{
		// The flag is read again from GameData on every refresh, so the promoUsed value sent with
		// OpenOffer matches the stored one.
		promoUsed = gameData.GetComponent<GameData>().promoUsed[promoNum];
		
		if (promoUsed)
		{
			promoFrame.GetComponent<tk2dSprite>().spriteId = frameSpriteCollection.GetSpriteIdByName("shop_frame_small");
			promoShine.SetActiveRecursively(false);
			promoLabel.GetComponent<tk2dTextMesh>().text = "Thank you!";
			promoLabel.GetComponent<tk2dTextMesh>().Commit();
		}
		else
		{
			// Tile 3 shows as done once chapterCashGiven entries 0, 1 and 2 are all true, even
			// though its promoUsed flag stays false.
			if (promoNum == 3 && gameData.GetComponent<GameData>().chapterCashGiven[0] && gameData.GetComponent<GameData>().chapterCashGiven[1] && gameData.GetComponent<GameData>().chapterCashGiven[2])
			{
				promoFrame.GetComponent<tk2dSprite>().spriteId = frameSpriteCollection.GetSpriteIdByName("shop_frame_small");
				promoShine.SetActiveRecursively(false);
				promoLabel.GetComponent<tk2dTextMesh>().text = "Very nice!";
				promoLabel.GetComponent<tk2dTextMesh>().Commit();
			}
			else
			{
				// Unclaimed tiles get the gold frame, the shine and a label for their number; a
				// promoNum outside 0 to 3 keeps the previous label text.
				promoFrame.GetComponent<tk2dSprite>().spriteId = frameSpriteCollection.GetSpriteIdByName("shop_frame_small_gold");
				promoShine.SetActiveRecursively(true);
			
				switch(promoNum)
				{
					case 0:
						promoLabel.GetComponent<tk2dTextMesh>().text = "Free Diamonds\nfrom Facebook!";
					break;
					case 1:
						promoLabel.GetComponent<tk2dTextMesh>().text = "Free Diamonds\nfrom Twitter!";
					break;
					case 2:
						promoLabel.GetComponent<tk2dTextMesh>().text = "Free Diamonds\nfor rating us!";
					break;
					case 3:
						promoLabel.GetComponent<tk2dTextMesh>().text = "Free Diamonds\nfor getting stars!";
					break;
				}
				promoLabel.GetComponent<tk2dTextMesh>().Commit();
			}
		}
	}
}
