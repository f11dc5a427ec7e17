/*
 * Runs the shop list screen. At Start it reads progression, gold, cash and item levels from the
 * object tagged "Game Data", builds the price tables and links each numbered list button back to
 * this controller. After that it works only through Messenger events. Selecting a row slides the
 * rows beneath it down. Opening a confirmation or warning window turns off the scroll view camera
 * until the matching close event. A purchase takes gold or cash from GameData, raises the item's
 * level, refreshes the currency labels, saves the inventory and broadcasts UpdateItemInfo so the
 * item views redraw.
 */
using UnityEngine;


public class ShopSelectionController : MonoBehaviour
{
	public GameObject gameData;

	public GameObject scrollViewCamera;
	
	public GameObject[] shopSelections;
	
	public GameObject yourGold;
	public GameObject yourCash;
	public GameObject confirmationWindow;
	
	/// <summary>
	/// Copied from GameData once at Start and compared against each item level's unlock threshold.
	/// </summary>
	public int progression;
	
	/// <summary>
	/// Vertical distance, in world units, that the rows below an opened row are moved.
	/// </summary>
	public float shiftAmt = 0.3f;
	public bool[] itemUnlocked;
	
	/// <summary>
	/// Number of the open row, counted from 1, or 0 when no row is open. Because shopSelections is
	/// 0-based, this is also the index of the first row below the open one.
	/// </summary>
	public int selectedItem;
	public int totalItem;
	public int weaponAmt = 4;
	public int[] weaponLevels;
	public int[] upgradeLevels;
	/// <summary>
	/// Indexed [item row, level]; an entry is true once progression has reached that level's
	/// threshold in UnlockData.
	/// </summary>
	public bool[,] itemLevelUnlocked;
	
	public int playerGold;
	public int playerCash;
	/// <summary>
	/// Price tables are indexed [item row, level being bought]. Cells that are never assigned stay
	/// 0.
	/// </summary>
	public int[,] weaponPrice;
	public int[,] weaponPremPrice;	
	public int[,] upgradePrice;
	public int[,] upgradePremPrice;
	
	void Awake() {
		// Looked up in Awake so the reference already exists when Start runs on this and the other
		// shop components.
		gameData = GameObject.FindGameObjectWithTag("Game Data");
	}
	
	void Start() {
		// These event names must match the strings used by the broadcasters; the handlers run only
		// after Start has registered them.
		Messenger.AddListener<int, bool>("ToggleItem", OnToggleItem);
		Messenger.AddListener("CloseConfirmation", OnCloseConfirmation);
		Messenger.AddListener<int, int, int>("OpenConfirmation", OnOpenConfirmation);
		Messenger.AddListener<bool, int, int>("OpenWarning", OnOpenWarning);	
		Messenger.AddListener("CloseWarning", OnCloseWarning);						
		Messenger.AddListener<int, int, int>("PurchaseItem", OnPurchaseItem);
		
		progression = gameData.GetComponent<GameData>().progression;
		
		UpdatePlayerGold();
		
		scrollViewCamera.active = true;
		
		// Counts the child transforms and drops one, so 10 children give 9 selections.
		totalItem = 0;
		foreach (Transform child in transform) {
			totalItem += 1;
		}
		totalItem -= 1;
		
		shopSelections = new GameObject[totalItem];
		
		InitializeWeaponPrices();
		InitializeUpgradePrices();
		
		for (int i = 0; i < totalItem; i++) {
			// Rows are found by global object name (listSelection1, listSelection2, ...), not
			// taken from the children. Every such name must exist, or GetComponent is called on
			// null.
			shopSelections[i] = GameObject.Find("listSelection" + (i + 1));
			shopSelections[i].GetComponent<ShopSelectionButton>().controller = this.gameObject;
			shopSelections[i].GetComponent<ShopSelectionButton>().camera = scrollViewCamera;
		}
		
		// Local copies of the saved level arrays; OnPurchaseItem re-copies each entry it changes
		// so the two stay equal.
		weaponLevels = new int[gameData.GetComponent<GameData>().weaponLevels.Length];
		for (int i = 0; i < gameData.GetComponent<GameData>().weaponLevels.Length; i++) { weaponLevels[i] = gameData.GetComponent<GameData>().weaponLevels[i]; }
		upgradeLevels = new int[gameData.GetComponent<GameData>().upgradeLevels.Length];
		for (int i = 0; i < gameData.GetComponent<GameData>().upgradeLevels.Length; i++) { upgradeLevels[i] = gameData.GetComponent<GameData>().upgradeLevels[i]; }
		
		CheckItemLevelUnlocked();
		CheckNewItems();
		
		Messenger.Broadcast("UpdateItemInfo");
		
		AudioController.Play("Sound_UI_Buy");
	}
	
	// Shifts all items below selected down
	private void ShiftDown(int selectedNum) {
		// For example, with row 3 open (selectedItem 3) the loop moves shopSelections[3] onward,
		// that is listSelection4 and below, down by shiftAmt.
		for (int i = selectedNum; i < totalItem; i++) {
			shopSelections[i].transform.Translate(new Vector3(0, -shiftAmt, 0));
		}
	}
	
	// Shifts all items below selected up
	private void ShiftUp(int selectedNum) {
		for (int i = selectedNum; i < totalItem; i++) {
			shopSelections[i].transform.Translate(new Vector3(0, shiftAmt, 0));	
		}
	}
	
	// Checks which item levels are unlocked
	private void CheckItemLevelUnlocked() {
		// Five levels per item; UnlockData.progressionUnlocks must have at least totalItem rows
		// and 5 columns.
		itemLevelUnlocked = new bool[totalItem, 5];
		for (int i = 0; i < totalItem; i++) {
			for (int j = 0; j < 5; j++) {
				if (progression >= gameData.GetComponent<UnlockData>().progressionUnlocks[i, j]) {
					itemLevelUnlocked[i, j] = true;
				}
			}
		}
	}
	
	// Checks new items and gives appropriate sprites
	private void CheckNewItems() {
		for (int i = 0; i < totalItem; i++) {
			// newItems is 0-based and aligned with shopSelections. Flagged rows get the gold frame
			// and the shine sprite, and all other rows get the plain frame.
			if (gameData.GetComponent<GameData>().newItems[i] == true) {
				shopSelections[i].GetComponent<ShopSelectionButton>().spriteShopFrame.GetComponent<tk2dSprite>().spriteId = shopSelections[i].GetComponent<ShopSelectionButton>().spriteCollectionShopFrame.GetSpriteIdByName("shop_frame_small_gold");
				shopSelections[i].GetComponent<ShopSelectionButton>().spriteShopShine.SetActiveRecursively(true);
			}
			else {
				shopSelections[i].GetComponent<ShopSelectionButton>().spriteShopFrame.GetComponent<tk2dSprite>().spriteId = shopSelections[i].GetComponent<ShopSelectionButton>().spriteCollectionShopFrame.GetSpriteIdByName("shop_frame_small");
				shopSelections[i].GetComponent<ShopSelectionButton>().spriteShopShine.SetActiveRecursively(false);
			}
		}
	}
	
	
	private void OnToggleItem(int itemNum, bool selected) {
		// The previous shift is undone first, so opening a new row never stacks two offsets.
		if (selectedItem > 0) {
			ShiftUp(selectedItem);
		}
		
		if (selected == true) {
			selectedItem = itemNum;
			ShiftDown(selectedItem);
		}
		else {
			selectedItem = 0;
		}
		
		// Opening or closing a row marks it as seen. The CheckNewItems call below then gives it
		// the plain frame.
		if (gameData.GetComponent<GameData>().newItems[itemNum-1] == true) {
			gameData.GetComponent<GameData>().newItems[itemNum-1] = false;
		}
		
		CheckNewItems();
	}
	
	private void OnOpenConfirmation(int num, int lvl, int type) {
		scrollViewCamera.active = false;
	}
	
	private void OnCloseConfirmation() {
		scrollViewCamera.active = true;
	}
	
	private void OnOpenWarning(bool owned, int num, int lvl) {
		scrollViewCamera.active = false;
	}
	
	private void OnCloseWarning() {
		scrollViewCamera.active = true;
	}
	
	/// <summary>
	/// num counts items from 1. Weapons use row num-1, and upgrades and potions use row
	/// num-(weaponAmt+1), so with weaponAmt 4, item 5 maps to upgrade row 0.
	/// </summary>
	private void OnPurchaseItem(int num, int lvl, int type) {
		if (type == 0) { // Weapon
			// For example, buying weapon level 2 costs weaponPrice[num-1, 2] in gold and raises
			// the saved level by one. A lvl of 4 or more is paid in cash and sets the level to 4.
			if (lvl < 4) { // Not max level, purchase using gold
				gameData.GetComponent<GameData>().gold -= weaponPrice[num-1, lvl];
				UpdatePlayerGold();
				gameData.GetComponent<GameData>().weaponLevels[num-1]++;
				weaponLevels[num-1] = gameData.GetComponent<GameData>().weaponLevels[num-1];
			}
			else {
				gameData.GetComponent<GameData>().cash -= weaponPremPrice[num-1, lvl]; // Max level, purchase using cash
				UpdatePlayerGold();
				gameData.GetComponent<GameData>().weaponLevels[num-1] = 4;
				weaponLevels[num-1] = gameData.GetComponent<GameData>().weaponLevels[num-1];
			}
		}
		
		else if (type == 1) { // Upgrades
			// Upgrades below level 3 cost gold and raise the level by one; otherwise cash is taken
			// and the level is set to 3.
			if (lvl < 3) {
				gameData.GetComponent<GameData>().gold -= upgradePrice[num-(weaponAmt + 1), lvl]; //If not max level, purchase using gold
				UpdatePlayerGold();
				gameData.GetComponent<GameData>().upgradeLevels[num-(weaponAmt + 1)]++;
				upgradeLevels[num-(weaponAmt + 1)] = gameData.GetComponent<GameData>().upgradeLevels[num-(weaponAmt + 1)];
			}
			else {
				gameData.GetComponent<GameData>().cash -= upgradePremPrice[num-(weaponAmt + 1), lvl]; // Max level, purchase using cash
				UpdatePlayerGold();
				gameData.GetComponent<GameData>().upgradeLevels[num-(weaponAmt + 1)] = 3;
				upgradeLevels[num-(weaponAmt + 1)] = gameData.GetComponent<GameData>().upgradeLevels[num-(weaponAmt + 1)];
			}
		}
		
		else { // Potions
			// Any type other than 0 or 1 charges cash from upgradePremPrice and sets that row's
			// level to 1.
			gameData.GetComponent<GameData>().cash -= upgradePremPrice[num-(weaponAmt + 1), lvl]; // Purchase using cash
			UpdatePlayerGold();
			gameData.GetComponent<GameData>().upgradeLevels[num-(weaponAmt + 1)] = 1; // Entirely cash-based purchase; no scaling or max level.
			upgradeLevels[num-(weaponAmt + 1)] = gameData.GetComponent<GameData>().upgradeLevels[num-(weaponAmt + 1)];
		}
		
		Messenger.Broadcast("UpdateItemInfo");
		
		// The currency change has already been saved by UpdatePlayerGold; this saves it again
		// after the level change.
		gameData.GetComponent<GameData>().SaveInventory();
		
		// Reports the item number and the level it was bought at to the analytics listener.
		Messenger.Broadcast<int,int>("AnalyticsCheckItemPurchaseProgression", num, lvl);
	}
	
	// Updates the displayed gold and cash from the game data
	private void UpdatePlayerGold() {
		playerGold = gameData.GetComponent<GameData>().gold;
		playerCash = gameData.GetComponent<GameData>().cash;
		
		yourGold.GetComponent<tk2dTextMesh>().text = playerGold.ToString();
		yourGold.GetComponent<tk2dTextMesh>().Commit();
		
		yourCash.GetComponent<tk2dTextMesh>().text = playerCash.ToString();
		yourCash.GetComponent<tk2dTextMesh>().Commit();
		
		// Every currency refresh also writes the inventory to storage.
		gameData.GetComponent<GameData>().SaveInventory();
	}
	
	// Sets up the prices for weapons
	private void InitializeWeaponPrices() {
		// Weapon row w at level l reads WeaponData.stats[4*w + l]; for example, row 1 at level 3
		// reads stats[7]. Levels 1 to 3 use the gold price and level 4 uses the premium price, and
		// column 0 stays 0.
		weaponPrice = new int[4, 5];
		weaponPremPrice = new int[4, 5];
		
		weaponPrice[0, 1] = gameData.GetComponent<WeaponData>().stats[1].weaponPrice;
		weaponPrice[0, 2] = gameData.GetComponent<WeaponData>().stats[2].weaponPrice;
		weaponPrice[0, 3] = gameData.GetComponent<WeaponData>().stats[3].weaponPrice;
		weaponPremPrice[0, 4] = gameData.GetComponent<WeaponData>().stats[4].weaponPremPrice;
		
		weaponPrice[1, 1] = gameData.GetComponent<WeaponData>().stats[5].weaponPrice;
		weaponPrice[1, 2] = gameData.GetComponent<WeaponData>().stats[6].weaponPrice;
		weaponPrice[1, 3] = gameData.GetComponent<WeaponData>().stats[7].weaponPrice;
		weaponPremPrice[1, 4] = gameData.GetComponent<WeaponData>().stats[8].weaponPremPrice;
		
		weaponPrice[2, 1] = gameData.GetComponent<WeaponData>().stats[9].weaponPrice;
		weaponPrice[2, 2] = gameData.GetComponent<WeaponData>().stats[10].weaponPrice;
		weaponPrice[2, 3] = gameData.GetComponent<WeaponData>().stats[11].weaponPrice;
		weaponPremPrice[2, 4] = gameData.GetComponent<WeaponData>().stats[12].weaponPremPrice;
		
		weaponPrice[3, 1] = gameData.GetComponent<WeaponData>().stats[13].weaponPrice;
		weaponPrice[3, 2] = gameData.GetComponent<WeaponData>().stats[14].weaponPrice;
		weaponPrice[3, 3] = gameData.GetComponent<WeaponData>().stats[15].weaponPrice;
		weaponPremPrice[3, 4] = gameData.GetComponent<WeaponData>().stats[16].weaponPremPrice;
	}
	
	// Sets up the prices for upgrades
	private void InitializeUpgradePrices()
	{
		// Nine upgrade rows with four level columns each. Column 0 is never set, and rows 7 and 8
		// only have a cash price at column 1.
		upgradePrice = new int[9, 4];
		upgradePremPrice = new int[9, 4];
		
		// Armor
		upgradePrice[0, 1] = 0;
		upgradePrice[0, 2] = 20000;
		upgradePremPrice[0, 3] = 15;
		
		// Resist
		upgradePrice[1, 1] = 0;
		upgradePrice[1, 2] = 20000;
		upgradePremPrice[1, 3] = 10;
		
		// Immunity
		upgradePrice[2, 1] = 0;
		upgradePrice[2, 2] = 10000;
		upgradePremPrice[2, 3] = 5;
		
		// Life
		upgradePrice[3, 1] = 0;
		upgradePrice[3, 2] = 50000;
		upgradePremPrice[3, 3] = 15;
		
		// Mana
		upgradePrice[4, 1] = 0;
		upgradePrice[4, 2] = 20000;
		upgradePremPrice[4, 3] = 10;
		
		// Poison
		upgradePrice[5, 1] = 0;
		upgradePrice[5, 2] = 40000;
		upgradePremPrice[5, 3] = 15;
		
		// Crit
		upgradePrice[6, 1] = 0;
		upgradePrice[6, 2] = 80000;
		upgradePremPrice[6, 3] = 20;	
		
		// Resurrection
		upgradePremPrice[7, 1] = 15;
		
		// Speed
		upgradePremPrice[8, 1] = 20;
	}
}
