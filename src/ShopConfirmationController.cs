/*
 * Shows a purchase confirmation panel for one shop item and level, and decides whether the player
 * can afford it. The "OpenConfirmation" message fills in the item sprite, level frame, currency
 * icons, price and the player's balance, then shows either the Yes button or a premium prompt.
 * "CloseConfirmation" hides the panel again. Prices and balances come from the
 * ShopSelectionController on root, with weapon rows indexed by num-1 and upgrade rows by num-5.
 * Start must run once while the panel is active, because it registers the listeners and caches the
 * sprite collections before hiding the panel.
 */
using UnityEngine;

public class ShopConfirmationController : MonoBehaviour 
{
	
	/// <summary>
	/// Object carrying the ShopSelectionController whose price tables and player balances are read
	/// each time the panel opens.
	/// </summary>
	public GameObject root;
	public GameObject spriteWeapon, spriteUpgrade, spriteLevel;
	public GameObject labelPrice, labelYour;
	public GameObject currency1, currency2, buttonYes, buttonPrem, labelPremium;
	/// <summary>
	/// Overwritten in Start from the sprites' own collections, so any value assigned in the
	/// inspector is replaced.
	/// </summary>
	public tk2dSpriteCollectionData spriteCollectionWeapon, spriteCollectionUpgrade, spriteCollectionLevel, spriteCollectionCurrency1, spriteCollectionCurrency2;
	
	/// <summary>
	/// Stored on every open and public, so other components can read which item is pending; nothing
	/// in this file reads them back.
	/// </summary>
	[HideInInspector]
	public int itemNum, itemLevel, itemType;
	
	void Start () 
	{
		// Listeners are registered before the panel deactivates itself below. Start runs only on
		// an active object, so the panel has to begin active in the scene for these to be set up
		// at all.
		Messenger.AddListener<int,int,int>("OpenConfirmation", OnOpenConfirmation);
		Messenger.AddListener("CloseConfirmation", OnCloseConfirmation);
		
		// Looks up each sprite's collection once, so later name lookups go straight to the cached
		// collection.
		spriteCollectionWeapon = spriteWeapon.GetComponent<tk2dSprite>().collection;
		spriteCollectionUpgrade = spriteUpgrade.GetComponent<tk2dSprite>().collection;
		spriteCollectionLevel = spriteLevel.GetComponent<tk2dSprite>().collection;
		spriteCollectionCurrency1 = currency1.GetComponent<tk2dSprite>().collection;
		spriteCollectionCurrency2 = currency2.GetComponent<tk2dSprite>().collection;
		
		// Hides the panel and all its children until the first "OpenConfirmation" message.
		gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Handles "OpenConfirmation": num is the item number, lvl the level being bought, and type
	/// selects weapon (0), coin-or-diamond upgrade (1) or diamond-only upgrade (2). Any other type
	/// shows the panel without refreshing its contents.
	/// </summary>
	void OnOpenConfirmation(int num, int lvl, int type)
	{
		// Activates the whole panel recursively first, then hides the unused weapon or upgrade
		// sprite. Doing it the other way round would let this call show both sprites again.
		gameObject.SetActiveRecursively(true);
		itemNum = num;
		itemLevel = lvl;
		itemType = type;
		
		if (type == 0)
		{
			spriteWeapon.SetActiveRecursively(true);
			spriteUpgrade.SetActiveRecursively(false);
			
			// Example: num 2 and lvl 3 request sprite "weapon2_3" and frame "frame_upgrade_3", and
			// the price below is weaponPrice[1,3].
			spriteWeapon.GetComponent<tk2dSprite>().spriteId = spriteCollectionWeapon.GetSpriteIdByName("weapon" + num + "_" + lvl);
			spriteLevel.GetComponent<tk2dSprite>().spriteId = spriteCollectionLevel.GetSpriteIdByName("frame_upgrade_" + lvl);

			// Weapon levels below 4 cost coins from weaponPrice, checked against playerGold. Level
			// 4 and above cost diamonds from weaponPremPrice, checked against playerCash.
			if (lvl < 4)
			{
				currency1.GetComponent<tk2dSprite>().spriteId = spriteCollectionCurrency1.GetSpriteIdByName("icon_coin");
				currency2.GetComponent<tk2dSprite>().spriteId = spriteCollectionCurrency2.GetSpriteIdByName("icon_coin");
				labelPrice.GetComponent<tk2dTextMesh>().text = root.GetComponent<ShopSelectionController>().weaponPrice[num-1,lvl].ToString();
				// Commit rebuilds the tk2d text mesh, so it is needed after each text or colour
				// change for the new value to show.
				labelPrice.GetComponent<tk2dTextMesh>().Commit();
				labelYour.GetComponent<tk2dTextMesh>().text = root.GetComponent<ShopSelectionController>().playerGold.ToString();
				labelYour.GetComponent<tk2dTextMesh>().Commit();
				// The test is strictly less than, so a balance equal to the price counts as
				// affordable. Example: 300 gold against a price of 300 shows the green balance and
				// the Yes button.
				if (root.GetComponent<ShopSelectionController>().playerGold < root.GetComponent<ShopSelectionController>().weaponPrice[num-1,lvl])
				{
					// Not enough funds: the balance turns red, Yes is hidden, and the premium
					// button with a "need more coins" prompt takes its place.
					labelYour.GetComponent<tk2dTextMesh>().color = new Color(1,0,0,1);
					labelYour.GetComponent<tk2dTextMesh>().Commit();
					buttonYes.SetActiveRecursively(false);
					buttonPrem.SetActiveRecursively(true);
					labelPremium.SetActiveRecursively(true);
					labelPremium.GetComponent<tk2dTextMesh>().text = "Need more\ncoins?";
					labelPremium.GetComponent<tk2dTextMesh>().Commit();
				}
				else
				{
					// Enough funds: the balance turns green and only Yes is shown, with the
					// premium prompt hidden.
					labelYour.GetComponent<tk2dTextMesh>().color = new Color(0,1,0,1);
					labelYour.GetComponent<tk2dTextMesh>().Commit();
					buttonYes.SetActiveRecursively(true);
					buttonPrem.SetActiveRecursively(false);
					labelPremium.SetActiveRecursively(false);
				}
			}
			else
			{
				// Same affordability check as the coin branch, but using diamond prices and
				// playerCash.
				currency1.GetComponent<tk2dSprite>().spriteId = spriteCollectionCurrency1.GetSpriteIdByName("icon_diamond");
				currency2.GetComponent<tk2dSprite>().spriteId = spriteCollectionCurrency2.GetSpriteIdByName("icon_diamond");
				labelPrice.GetComponent<tk2dTextMesh>().text = root.GetComponent<ShopSelectionController>().weaponPremPrice[num-1,lvl].ToString();
				labelPrice.GetComponent<tk2dTextMesh>().Commit();
				labelYour.GetComponent<tk2dTextMesh>().text = root.GetComponent<ShopSelectionController>().playerCash.ToString();
				labelYour.GetComponent<tk2dTextMesh>().Commit();
				if (root.GetComponent<ShopSelectionController>().playerCash < root.GetComponent<ShopSelectionController>().weaponPremPrice[num-1,lvl])
				{
					labelYour.GetComponent<tk2dTextMesh>().color = new Color(1,0,0,1);
					labelYour.GetComponent<tk2dTextMesh>().Commit();
					buttonYes.SetActiveRecursively(false);
					buttonPrem.SetActiveRecursively(true);
					labelPremium.SetActiveRecursively(true);
					labelPremium.GetComponent<tk2dTextMesh>().text = "Need more\ndiamonds?";
				labelPremium.GetComponent<tk2dTextMesh>().Commit();
				}
				else
				{
					labelYour.GetComponent<tk2dTextMesh>().color = new Color(0,1,0,1);
					labelYour.GetComponent<tk2dTextMesh>().Commit();
					buttonYes.SetActiveRecursively(true);
					buttonPrem.SetActiveRecursively(false);
					labelPremium.SetActiveRecursively(false);
				}
			}
		}
		
		else if (type == 1)
		{
			spriteWeapon.SetActiveRecursively(false);
			spriteUpgrade.SetActiveRecursively(true);
			
			// Upgrade sprites are numbered from 1 at item 5: num 5 gives "upgrade1_<lvl>" and
			// price row num-5 = 0.
			spriteUpgrade.GetComponent<tk2dSprite>().spriteId = spriteCollectionUpgrade.GetSpriteIdByName("upgrade" + (num-4) + "_" + lvl);
			
			// Upgrade levels below 3 are paid in coins and show their own level frame. Level 3 and
			// above use diamonds and always show the "frame_upgrade_4" frame.
			if (lvl < 3)
			{
				spriteLevel.GetComponent<tk2dSprite>().spriteId = spriteCollectionLevel.GetSpriteIdByName("frame_upgrade_" + lvl);	
				currency1.GetComponent<tk2dSprite>().spriteId = spriteCollectionCurrency1.GetSpriteIdByName("icon_coin");
				currency2.GetComponent<tk2dSprite>().spriteId = spriteCollectionCurrency2.GetSpriteIdByName("icon_coin");
				labelPrice.GetComponent<tk2dTextMesh>().text = root.GetComponent<ShopSelectionController>().upgradePrice[num-5,lvl].ToString();
				labelPrice.GetComponent<tk2dTextMesh>().Commit();
				labelYour.GetComponent<tk2dTextMesh>().text = root.GetComponent<ShopSelectionController>().playerGold.ToString();
				labelYour.GetComponent<tk2dTextMesh>().Commit();
				if (root.GetComponent<ShopSelectionController>().playerGold < root.GetComponent<ShopSelectionController>().upgradePrice[num-5,lvl])
				{
					labelYour.GetComponent<tk2dTextMesh>().color = new Color(1,0,0,1);
					labelYour.GetComponent<tk2dTextMesh>().Commit();
					buttonYes.SetActiveRecursively(false);
					buttonPrem.SetActiveRecursively(true);
					labelPremium.SetActiveRecursively(true);
					labelPremium.GetComponent<tk2dTextMesh>().text = "Need more\ncoins?";
					labelPremium.GetComponent<tk2dTextMesh>().Commit();
				}
				else
				{
					labelYour.GetComponent<tk2dTextMesh>().color = new Color(0,1,0,1);
					labelYour.GetComponent<tk2dTextMesh>().Commit();
					buttonYes.SetActiveRecursively(true);
					buttonPrem.SetActiveRecursively(false);
					labelPremium.SetActiveRecursively(false);
				}
			}
			else
			{
				spriteLevel.GetComponent<tk2dSprite>().spriteId = spriteCollectionLevel.GetSpriteIdByName("frame_upgrade_4");
				currency1.GetComponent<tk2dSprite>().spriteId = spriteCollectionCurrency1.GetSpriteIdByName("icon_diamond");
				currency2.GetComponent<tk2dSprite>().spriteId = spriteCollectionCurrency2.GetSpriteIdByName("icon_diamond");
				labelPrice.GetComponent<tk2dTextMesh>().text = root.GetComponent<ShopSelectionController>().upgradePremPrice[num-5,lvl].ToString();
				labelPrice.GetComponent<tk2dTextMesh>().Commit();
				labelYour.GetComponent<tk2dTextMesh>().text = root.GetComponent<ShopSelectionController>().playerCash.ToString();
				labelYour.GetComponent<tk2dTextMesh>().Commit();
				if (root.GetComponent<ShopSelectionController>().playerCash < root.GetComponent<ShopSelectionController>().upgradePremPrice[num-5,lvl])
				{
					labelYour.GetComponent<tk2dTextMesh>().color = new Color(1,0,0,1);
					labelYour.GetComponent<tk2dTextMesh>().Commit();
					buttonYes.SetActiveRecursively(false);
					buttonPrem.SetActiveRecursively(true);
					labelPremium.SetActiveRecursively(true);
					labelPremium.GetComponent<tk2dTextMesh>().text = "Need more\ndiamonds?";
					labelPremium.GetComponent<tk2dTextMesh>().Commit();
				}
				else
				{
					labelYour.GetComponent<tk2dTextMesh>().color = new Color(0,1,0,1);
					labelYour.GetComponent<tk2dTextMesh>().Commit();
					buttonYes.SetActiveRecursively(true);
					buttonPrem.SetActiveRecursively(false);
					labelPremium.SetActiveRecursively(false);
				}
			}
		}
		
		else if (type == 2)
		{
			// Diamond-only upgrades skip the level test: they always show "frame_upgrade_4" and
			// diamond icons, and compare upgradePremPrice against playerCash.
			spriteWeapon.SetActiveRecursively(false);
			spriteUpgrade.SetActiveRecursively(true);
			spriteUpgrade.GetComponent<tk2dSprite>().spriteId = spriteCollectionUpgrade.GetSpriteIdByName("upgrade" + (num-4) + "_" + lvl);
			spriteLevel.GetComponent<tk2dSprite>().spriteId = spriteCollectionLevel.GetSpriteIdByName("frame_upgrade_4");
			currency1.GetComponent<tk2dSprite>().spriteId = spriteCollectionCurrency1.GetSpriteIdByName("icon_diamond");
			currency2.GetComponent<tk2dSprite>().spriteId = spriteCollectionCurrency2.GetSpriteIdByName("icon_diamond");
			labelPrice.GetComponent<tk2dTextMesh>().text = root.GetComponent<ShopSelectionController>().upgradePremPrice[num-5,lvl].ToString();
			labelPrice.GetComponent<tk2dTextMesh>().Commit();
			labelYour.GetComponent<tk2dTextMesh>().text = root.GetComponent<ShopSelectionController>().playerCash.ToString();
			labelYour.GetComponent<tk2dTextMesh>().Commit();
			if (root.GetComponent<ShopSelectionController>().playerCash < root.GetComponent<ShopSelectionController>().upgradePremPrice[num-5,lvl])
			{
				labelYour.GetComponent<tk2dTextMesh>().color = new Color(1,0,0,1);
				labelYour.GetComponent<tk2dTextMesh>().Commit();
				buttonYes.SetActiveRecursively(false);
				buttonPrem.SetActiveRecursively(true);
				labelPremium.SetActiveRecursively(true);
				labelPremium.GetComponent<tk2dTextMesh>().text = "Need more\ndiamonds?";
				labelPremium.GetComponent<tk2dTextMesh>().Commit();
			}
			else
			{
				labelYour.GetComponent<tk2dTextMesh>().color = new Color(0,1,0,1);
				labelYour.GetComponent<tk2dTextMesh>().Commit();
				buttonYes.SetActiveRecursively(true);
				buttonPrem.SetActiveRecursively(false);
				labelPremium.SetActiveRecursively(false);
			}
		}
		
	}
	
	/// <summary>
	/// Handles "CloseConfirmation". The listeners stay registered, so the next "OpenConfirmation"
	/// can reopen the panel.
	/// </summary>
	void OnCloseConfirmation()
	{
		gameObject.SetActiveRecursively(false);
	}

}
