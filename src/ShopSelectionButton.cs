/*
 * Drives one expandable row in the shop list. Clicking a row collapses every other row, toggles
 * its own expanded panel, scrolls the camera to keep it in view and refreshes its purchase
 * buttons. itemType picks weapon (0), multi-level upgrade (1) or single-level upgrade (2). itemNum
 * indexes the controller's level arrays as itemNum-1 for weapons and itemNum-5 for upgrades. Rows
 * coordinate through Messenger: "DeselectAllItems" carries the clicked row's number so that row is
 * spared, "UpdateItemInfo" makes every row redraw from the current levels, and buy requests leave
 * as "OpenConfirmation" or "OpenWarning".
 */
using UnityEngine;

public class ShopSelectionButton : MonoBehaviour 
{

	/// <summary>
	/// controller holds the ShopSelectionController with levels, unlock flags and name data; camera
	/// is the object moved by CheckCamera.
	/// </summary>
	public GameObject controller, camera;
	public GameObject expanded;
	public GameObject[] buttonsPurchase;
	public GameObject[] spritesFrame, spritesIcon, spritesPadlock, spritesShine;
	public GameObject spriteShopFrame, spriteShopShine;
	public GameObject[] currentLevelsIcon, currentLevelsLevel;
	public GameObject labelLevel, labelDesc;
	public GameObject[] labelNames;
	public int itemNum, itemType;
	/// <summary>
	/// header rows use taller colliders and different camera offsets than ordinary rows.
	/// </summary>
	public bool selected, header;
	public tk2dSpriteCollectionData spriteCollectionShopFrame;
	public tk2dSpriteCollectionData[] spriteCollectionsButton, spriteCollectionsIcon, spriteCollectionsLevel;

	void Awake () 
	{
		// Registered in Awake, so a broadcast sent from any other object's Start already reaches
		// this row.
		Messenger.AddListener("UpdateItemInfo", OnUpdateItemInfo);
		
		spriteCollectionShopFrame = spriteShopFrame.GetComponent<tk2dSprite>().collection;
	}

	void Start () 
	{
		Messenger.AddListener<int>("DeselectAllItems", OnDeselectAllItems);
		
		for (int i=0; i<buttonsPurchase.Length; i++)
		{
			buttonsPurchase[i].GetComponent<ButtonPurchase>().selection = gameObject;
		}
		
		DeselectItem();
	}

	void OnClick()
	{
		// Sends this row's own number, so every other row collapses while this one keeps its state
		// and can toggle below.
		Messenger.Broadcast("DeselectAllItems", itemNum);
		
		if (selected)
		{
			DeselectItem();
		}
		else
		{	
			SelectItem();	
		}
		
		// Sent after the toggle, so listeners receive the new state.
		Messenger.Broadcast("ToggleItem", itemNum, selected);
		
		if (selected)
		{
			CheckCamera();
		}
	
		CheckButtons();
	}
	
	/// <summary>
	/// Rows sharing the same itemNum would not collapse each other.
	/// </summary>
	void OnDeselectAllItems(int except)
	{
		if (except != itemNum)
		{
			DeselectItem();	
		}
	}

	void SelectItem()
	{
		selected = true;
		expanded.SetActiveRecursively(true);
		
		for(int i=0; i<spritesShine.Length; i++)
		{
			spritesShine[i].GetComponent<tk2dAnimatedSprite>().PlayFromFrame(1);	
		}
		
		if (header)
		{
			// The collider grows downward over the expanded panel while its top edge stays at 15.
			// A header row is 80 high centred at -25, spanning -65 to 15; an ordinary row is 60
			// high at -15, spanning -45 to 15.
			GetComponent<BoxCollider>().size = new Vector3(120,80,30);
			GetComponent<BoxCollider>().center = new Vector3(0,-25,0);
		}
		else
		{
			GetComponent<BoxCollider>().size = new Vector3(120,60,30);
			GetComponent<BoxCollider>().center = new Vector3(0,-15,0);
		}
	}
	
	void DeselectItem()
	{
		selected = false;
		expanded.SetActiveRecursively(false);
		
		if (header)
		{
			// Collapsed sizes keep the same top edge: header 50 high at -10 spans -35 to 15,
			// ordinary 30 high at 0 spans -15 to 15.
			GetComponent<BoxCollider>().size = new Vector3(120,50,30);
			GetComponent<BoxCollider>().center = new Vector3(0,-10,0);
		}
		else
		{
			GetComponent<BoxCollider>().size = new Vector3(120,30,30);
			GetComponent<BoxCollider>().center = new Vector3(0,0,0);
		}
	}
	
	/// <summary>
	/// Called with the level a purchase button stands for. The confirmation opens only when the
	/// owned level is below it; otherwise "OpenWarning" goes out with true. Example: with a weapon
	/// owned at level 2, level 3 opens the confirmation and level 2 the warning. Types 1 and 2 read
	/// the same upgradeLevels entry.
	/// </summary>
	public void OpenConfirmation(int level)
	{
		if (itemType == 0)
		{
			if (controller.GetComponent<ShopSelectionController>().weaponLevels[(itemNum-1)] < level)
			{
				Messenger.Broadcast("OpenConfirmation", itemNum, level, itemType); 
			}
			else
			{
				Messenger.Broadcast("OpenWarning", true, itemNum, level);
			}
		}
	
		else if (itemType == 1)
		{
			if (controller.GetComponent<ShopSelectionController>().upgradeLevels[(itemNum-5)] < level)
			{
				Messenger.Broadcast("OpenConfirmation", itemNum, level, itemType); 
			}
			else
			{
				Messenger.Broadcast("OpenWarning", true, itemNum, level);
			}
		}
		
		else if (itemType == 2)
		{
			if (controller.GetComponent<ShopSelectionController>().upgradeLevels[(itemNum-5)] < level)
			{
				Messenger.Broadcast("OpenConfirmation", itemNum, level, itemType); 
			}
			else
			{
				Messenger.Broadcast("OpenWarning", true, itemNum, level);
			}
		}
	}
	
	public void OpenWarning(int level)
	{
		Messenger.Broadcast("OpenWarning", false, itemNum, level);
	}
	
	/// <summary>
	/// Redraws the purchase buttons only while the row is expanded; a collapsed row is left as it
	/// is.
	/// </summary>
	void CheckButtons()
	{
		if(itemType == 0)
		{
			if (selected)
			{
				// Each pass first clears shine and scale animation, then sets icon
				// "weapon<itemNum>_<i+1>", so button i stands for level i+1.
				spriteCollectionsButton = new tk2dSpriteCollectionData[4];
				for (int i=0; i<4; i++)
				{
					spritesShine[i].SetActiveRecursively(false);
					buttonsPurchase[i].GetComponent<AnimateScale>().isAnimating = false;
					spriteCollectionsButton[i] = spritesIcon[i].GetComponent<tk2dSprite>().collection;
					spritesIcon[i].GetComponent<tk2dSprite>().spriteId = spriteCollectionsButton[i].GetSpriteIdByName("weapon" + itemNum + "_" + (i+1));
					
					// Unlock flags are read at row itemNum-1 for weapons and upgrades alike,
					// column i+1. With the flag set, a padlock goes when the owned level is at
					// least i, or on the last button; without it, padlocks go only at full level
					// 4. This method only ever hides padlocks.
					if (controller.GetComponent<ShopSelectionController>().itemLevelUnlocked[itemNum-1,i+1] == true)
					{
						if (controller.GetComponent<ShopSelectionController>().weaponLevels[(itemNum-1)] >= i)
						{
							spritesPadlock[i].SetActiveRecursively(false);
						}
						else if (i == 3)
						{
							spritesPadlock[i].SetActiveRecursively(false);
						}
					}
					else if (controller.GetComponent<ShopSelectionController>().weaponLevels[(itemNum-1)] == 4)
					{
						spritesPadlock[i].SetActiveRecursively(false);
					}
					
					// Example: owned level 1 with all flags set. Button 0 is owned and plain,
					// button 1 shines and pulses, button 2 shines only if its padlock was already
					// gone, and button 3 shines without pulsing.
					if (controller.GetComponent<ShopSelectionController>().weaponLevels[(itemNum-1)] <= i)
					{
						if (!spritesPadlock[i].active)
						{
							spritesShine[i].SetActiveRecursively(true);
							if (i != 3)
							{
								buttonsPurchase[i].GetComponent<AnimateScale>().isAnimating = true;
							}
						}
					}
				}
			}
		}
		
		else if (itemType == 1)
		{
			if (selected)
			{
				spriteCollectionsButton = new tk2dSpriteCollectionData[3];
				for (int i=0; i<3; i++)
				{
					spritesShine[i].SetActiveRecursively(false);
					buttonsPurchase[i].GetComponent<AnimateScale>().isAnimating = false;
					spriteCollectionsButton[i] = spritesIcon[i].GetComponent<tk2dSprite>().collection;
					spritesIcon[i].GetComponent<tk2dSprite>().spriteId = spriteCollectionsButton[i].GetSpriteIdByName("upgrade" + (itemNum-4) + "_" + (i+1));
					
					if (controller.GetComponent<ShopSelectionController>().itemLevelUnlocked[itemNum-1,i+1] == true)
					{
						if (controller.GetComponent<ShopSelectionController>().upgradeLevels[(itemNum-5)] >= i)
						{
							spritesPadlock[i].SetActiveRecursively(false);
						}
						else if (i == 2)
						{
							spritesPadlock[i].SetActiveRecursively(false);
						}
					}
					else if (controller.GetComponent<ShopSelectionController>().upgradeLevels[(itemNum-5)] == 3)
					{
						spritesPadlock[i].SetActiveRecursively(false);
					}
					
					if (controller.GetComponent<ShopSelectionController>().upgradeLevels[(itemNum-5)] <= i)
					{
						if (!spritesPadlock[i].active)
						{
							spritesShine[i].SetActiveRecursively(true);
							if (i != 2)
							{
								buttonsPurchase[i].GetComponent<AnimateScale>().isAnimating = true;
							}
						}
					}
				}
			}
		}
		
		else if (itemType == 2)
		{
			if (selected)
			{
				spritesShine[0].SetActiveRecursively(false);
				buttonsPurchase[0].GetComponent<AnimateScale>().isAnimating = false;
				spriteCollectionsButton = new tk2dSpriteCollectionData[1];
				spriteCollectionsButton[0] = spritesIcon[0].GetComponent<tk2dSprite>().collection;
				spritesIcon[0].GetComponent<tk2dSprite>().spriteId = spriteCollectionsButton[0].GetSpriteIdByName("upgrade" + (itemNum-4) + "_1");
				// A single-level upgrade never shows a padlock, so the check below always passes
				// and the shine appears while upgradeLevels is below 1.
				spritesPadlock[0].SetActiveRecursively(false);
							
				if (controller.GetComponent<ShopSelectionController>().upgradeLevels[(itemNum-5)] < 1)
				{
					if (!spritesPadlock[0].active)
					{
						spritesShine[0].SetActiveRecursively(true);
					}
				}
			}	
		}
	}
	
	/// <summary>
	/// Every row handles each "UpdateItemInfo" message. Weapons and upgrades are told apart here by
	/// itemNum below 5 rather than by itemType, and both name labels, level frames and icons take
	/// the owned level.
	/// </summary>
	void OnUpdateItemInfo()
	{
		spriteCollectionsLevel = new tk2dSpriteCollectionData[2];
		spriteCollectionsIcon = new tk2dSpriteCollectionData[2];
		if (itemNum < 5)
		{
			for (int i=0; i<2; i++)
			{
				labelNames[i].GetComponent<tk2dTextMesh>().text = controller.GetComponent<ShopSelectionController>().gameData.GetComponent<NameData>().weaponName[itemNum-1,controller.GetComponent<ShopSelectionController>().weaponLevels[(itemNum-1)]];
				labelNames[i].GetComponent<tk2dTextMesh>().Commit();
				
				spriteCollectionsLevel[i] = currentLevelsLevel[i].GetComponent<tk2dSprite>().collection;
				currentLevelsLevel[i].GetComponent<tk2dSprite>().spriteId = spriteCollectionsLevel[i].GetSpriteIdByName("frame_upgrade_" + controller.GetComponent<ShopSelectionController>().weaponLevels[(itemNum-1)]);
				
				spriteCollectionsIcon[i] = currentLevelsIcon[i].GetComponent<tk2dSprite>().collection;
				currentLevelsIcon[i].GetComponent<tk2dSprite>().spriteId = spriteCollectionsIcon[i].GetSpriteIdByName("weapon" + itemNum + "_" + controller.GetComponent<ShopSelectionController>().weaponLevels[(itemNum-1)]);
			}
			
			labelDesc.GetComponent<tk2dTextMesh>().text = controller.GetComponent<ShopSelectionController>().gameData.GetComponent<NameData>().weaponDesc[itemNum-1,controller.GetComponent<ShopSelectionController>().weaponLevels[(itemNum-1)]];
			labelDesc.GetComponent<tk2dTextMesh>().Commit();
		}
		else 
		{
			for (int i=0; i<2; i++)
			{
				// Example: itemNum 6 with upgradeLevels[1] at 2 shows upgradeName[1,2], frame
				// "frame_upgrade_2" and icon "upgrade2_2".
				labelNames[i].GetComponent<tk2dTextMesh>().text = controller.GetComponent<ShopSelectionController>().gameData.GetComponent<NameData>().upgradeName[itemNum-5,controller.GetComponent<ShopSelectionController>().upgradeLevels[(itemNum-5)]];
				labelNames[i].GetComponent<tk2dTextMesh>().Commit();
				
				spriteCollectionsLevel[i] = currentLevelsLevel[i].GetComponent<tk2dSprite>().collection;
				currentLevelsLevel[i].GetComponent<tk2dSprite>().spriteId = spriteCollectionsLevel[i].GetSpriteIdByName("frame_upgrade_" + controller.GetComponent<ShopSelectionController>().upgradeLevels[(itemNum-5)]);
				
				spriteCollectionsIcon[i] = currentLevelsIcon[i].GetComponent<tk2dSprite>().collection;
				currentLevelsIcon[i].GetComponent<tk2dSprite>().spriteId = spriteCollectionsIcon[i].GetSpriteIdByName("upgrade" + (itemNum-4) + "_" + controller.GetComponent<ShopSelectionController>().upgradeLevels[(itemNum-5)]);
			}
			
			labelDesc.GetComponent<tk2dTextMesh>().text = controller.GetComponent<ShopSelectionController>().gameData.GetComponent<NameData>().upgradeDesc[itemNum-5,controller.GetComponent<ShopSelectionController>().upgradeLevels[(itemNum-5)]];
			labelDesc.GetComponent<tk2dTextMesh>().Commit();
		}
		
		for(int i=0; i<spritesShine.Length; i++)
		{
			spritesShine[i].GetComponent<tk2dAnimatedSprite>().PlayFromFrame(1);	
		}
		
		CheckButtons();
	}
	
	/// <summary>
	/// Compares world heights: the camera moves when it sits more than 0.64 below the row, or more
	/// than 0.13 (header) or 0.33 above it. Example: a row at 2.0 and a camera at 1.2 differ by
	/// 0.8, so ShiftCameraDown runs.
	/// </summary>
	void CheckCamera()
	{
		if (header)
		{
			if (camera.transform.position.y < transform.position.y - 0.64f)
			{
				ShiftCameraDown();
			}
			else if (camera.transform.position.y > transform.position.y + 0.13f)	
			{
				ShiftCameraUp();
			}
		}
		else
		{
			if (camera.transform.position.y < transform.position.y - 0.64f)
			{
				ShiftCameraDown();
			}
			else if (camera.transform.position.y > transform.position.y + 0.33f)
			{
				ShiftCameraUp();
			}
		}
	}
	
	void ShiftCameraUp()
	{
		if (header)
		{
			// Places the camera 0.4 (header) or 0.6 above the row's local y, keeping its x and z.
			camera.transform.position = new Vector3(camera.transform.position.x, transform.localPosition.y+0.4f, camera.transform.position.z);
		}
		else
		{
			camera.transform.position = new Vector3(camera.transform.position.x, transform.localPosition.y+0.6f, camera.transform.position.z);
		}
	}
	
	void ShiftCameraDown()
	{
		// Sets the camera's y to the row's local y, keeping x and z.
		camera.transform.position = new Vector3(camera.transform.position.x, transform.localPosition.y, camera.transform.position.z);
	}
}
