/*
 * Builds a shop scene out of plain objects and components, loads it over a seeded saved game, then
 * drives it by clicks and checks what the shop shows and saves. Open makes the game data, applies
 * the test's values, registers ShopScene under the RBRShop name and loads the scene. ShopScene
 * refills shop, confirm, warning, no and okay each time it runs, so they point at the latest load.
 * Press, Price and WarningFor build on Item: they open a row only when it is closed, then read the
 * window that the level button brings up.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// RBRShop: browsing the items, buying their levels, the warnings; and the menu's "new item" badge.
public class ShopTests : HostTest
{
	/// <summary>
	/// Set only by Open, so it is the game data the test seeded; the copy read back after Restart
	/// is built separately.
	/// </summary>
	GameData data;
	ShopSelectionController shop;
	ShopConfirmationController confirm;
	ShopWarningController warning;
	GameObject no, okay;

	/// <summary>
	/// Each helper makes a named child object, adds the tk2d component and returns the object,
	/// which is what the controllers' fields hold.
	/// </summary>
	static GameObject Sprite(string name, GameObject parent) { return Add<tk2dSprite>(Obj(name, parent: parent)).gameObject; }
	static GameObject Label(string name, GameObject parent = null) { return Add<tk2dTextMesh>(Obj(name, parent: parent)).gameObject; }
	static string SpriteOf(GameObject go) { return go.GetComponent<tk2dSprite>().spriteName; }

	// One row of the list (items 1-4 weapons, 5-11 upgrades, 12-13 potions) and its expanded part with a button per level.
	static void AddItem(GameObject list, int n)
	{
		GameObject row = Obj("listSelection" + n, parent: list), expanded = Obj("expanded", parent: row);
		// Rows sit 0.3 apart going down from zero, so row 3 starts at -0.6; the browsing test
		// checks how opening a row shifts these.
		row.transform.localPosition = new Vector3(0, -0.3f * (n - 1), 0);
		Add<BoxCollider>(row);
		// Level counts follow the groups: 4 buttons for items 1-4, 3 for items 5-11 and 1 for
		// items 12-13. The arrays below are sized to match.
		int levels = n < 5 ? 4 : n < 12 ? 3 : 1;
		GameObject[] buttons = new GameObject[levels], icons = new GameObject[levels], padlocks = new GameObject[levels], shines = new GameObject[levels];
		for (int i = 0; i < levels; i++)
		{
			buttons[i] = Obj("buttonLevel" + (i + 1), parent: expanded);
			Add<ButtonPurchase>(buttons[i], b => b.level = i + 1);
			Add<AnimateScale>(buttons[i], a => { a.scaleFrom = 1; a.scaleTo = 1.1f; a.duration = 5; a.isPingPong = true; });
			icons[i] = Sprite("icon", buttons[i]);
			padlocks[i] = Sprite("padlock", buttons[i]);
			shines[i] = Add<tk2dAnimatedSprite>(Obj("shine", parent: buttons[i])).gameObject;
		}
		Add<ShopSelectionButton>(row, s =>
		{
			// itemType 0, 1 or 2 marks the group, and header is set only on each group's first row
			// (1, 5 and 12).
			s.itemNum = n; s.itemType = n < 5 ? 0 : n < 12 ? 1 : 2; s.header = n == 1 || n == 5 || n == 12;
			s.expanded = expanded; s.buttonsPurchase = buttons; s.spritesIcon = icons; s.spritesPadlock = padlocks; s.spritesShine = shines;
			s.spriteShopFrame = Sprite("frame", row); s.spriteShopShine = Sprite("frameShine", row);
			// Each pair holds the collapsed row's copy first and the expanded part's copy second,
			// which is why the tests read index 0 or 1.
			s.labelNames = new[] { Label("name", row), Label("name", expanded) };
			s.currentLevelsIcon = new[] { Sprite("levelIcon", row), Sprite("levelIcon", expanded) };
			s.currentLevelsLevel = new[] { Sprite("levelFrame", row), Sprite("levelFrame", expanded) };
			s.labelLevel = Label("level", expanded); s.labelDesc = Label("desc", expanded);
		});
	}

	void ShopScene()
	{
		Add<AnalyticsManager>(Obj("Analytics"));
		GameObject camera = Add<Camera>(Obj("ScrollViewCamera")).gameObject, list = Obj("ShopList");
		Obj("listBackground", parent: list);
		for (int n = 1; n <= 13; n++) AddItem(list, n);
		GameObject window = Obj("ConfirmationWindow");
		// The yes button starts before its window's controller hides the window (jobs.md B1 c).
		GameObject yes = Add<ButtonShopConfirmationYes>(Obj("buttonYes", parent: window)).gameObject;
		no = Add<ButtonShopConfirmationNo>(Obj("buttonNo", parent: window)).gameObject;
		confirm = Add<ShopConfirmationController>(window, w =>
		{
			w.root = list; w.buttonYes = yes; w.buttonPrem = Obj("buttonPremium", parent: window);
			w.spriteWeapon = Sprite("weapon", window); w.spriteUpgrade = Sprite("upgrade", window); w.spriteLevel = Sprite("level", window);
			w.currency1 = Sprite("currency", window); w.currency2 = Sprite("currency", window);
			w.labelPrice = Label("price", window); w.labelYour = Label("your", window); w.labelPremium = Label("premium", window);
		});
		// The money labels are top-level objects, not children of the list.
		shop = Add<ShopSelectionController>(list, c => { c.scrollViewCamera = camera; c.yourGold = Label("yourGold"); c.yourCash = Label("yourCash"); c.confirmationWindow = window; });
		GameObject warn = Obj("WarningWindow");
		okay = Add<ButtonShopWarningYes>(Obj("buttonOkay", parent: warn)).gameObject;
		warning = Add<ShopWarningController>(warn, w => { w.warningLabel = Label("warning", warn); w.warningPhoto1 = Sprite("owned", warn); w.warningPhoto2 = Sprite("locked", warn); });
	}

	// The Game Data object of the first scene with a saved game (set), then the given scene loaded as from the menu.
	void Open(Action<GameData> set, string scene = "RBRShop")
	{
		// set runs before the scene loads, so the scene starts from the seeded values.
		data = Build(() => Scenes.GameData()).GetComponent<GameData>();
		set(data);
		Engine.RegisterScene("RBRShop", ShopScene);
		Application.LoadLevel(scene);
		Engine.Run(0.1f);
	}

	ShopSelectionButton Item(int n) { return GameObject.Find("listSelection" + n).GetComponent<ShopSelectionButton>(); }

	// Opens the item if it is closed and clicks one of its level buttons.
	void Press(int n, int level)
	{
		// A row that is already open is not clicked again, since clicking an open row closes it
		// (see the browsing test).
		if (!Item(n).selected) Click(Item(n).gameObject);
		Click(Item(n).buttonsPurchase[level - 1]);
	}

	string Price(int n, int level)
	{
		Press(n, level);
		return Shown(confirm.labelPrice);
	}

	string WarningFor(int n, int level)
	{
		Press(n, level);
		string text = Shown(warning.warningLabel);
		// Okay closes the warning, so the next press in the same test starts from the list.
		Click(okay);
		return text;
	}

	/// <summary>
	/// True where a level's padlock is showing, in level order.
	/// </summary>
	static bool[] Padlocked(ShopSelectionButton item) { return item.spritesPadlock.Select(p => p.active).ToArray(); }

	[Fact]
	public void BrowsingShowsMoneyTextsAndPadlocksAndOpensOneItemAtATime()
	{
		Open(d => { d.gold = 12345; d.cash = 7; d.progression = 3; });
		Assert.Equal("12345", Shown(shop.yourGold));
		Assert.Equal("7", Shown(shop.yourCash));
		Assert.Equal("Handgun", Shown(Item(1).labelNames[0]));
		Assert.Equal("Damage 10, 10 rounds\nReload 0.75 s", Shown(Item(1).labelDesc));
		Assert.Equal("weapon1_1", SpriteOf(Item(1).currentLevelsIcon[0]));
		Assert.Equal("Machine Gun", Shown(Item(2).labelNames[1]));
		Assert.Equal("Strafe Speed", Shown(Item(6).labelNames[0]));
		Assert.Equal("frame_upgrade_0", SpriteOf(Item(7).currentLevelsLevel[0]));
		Assert.Contains("Sound_UI_Buy", AudioController.Played);
		Assert.False(Item(2).expanded.active);

		Click(Item(2).gameObject);
		Assert.True(Item(2).expanded.active);
		// With progression 3, item 2 shows padlocks on its levels 2 and 3 only.
		Assert.Equal(new[] { false, true, true, false }, Padlocked(Item(2)));
		// Opening row 2 moves row 3 from -0.6 down to -0.9, one row step.
		Assert.Equal(-0.9f, Item(3).transform.position.y, 3);

		// Opening row 1 closes row 2, so only one row is open at a time; rows 2 and 3 each sit one
		// step below their start.
		Click(Item(1).gameObject);
		Assert.False(Item(2).expanded.active);
		Assert.Equal(new[] { false, true, true, false }, Padlocked(Item(1)));
		Assert.Equal(-0.6f, Item(2).transform.position.y, 3);
		Assert.Equal(-0.9f, Item(3).transform.position.y, 3);

		// A second click on the open row closes it, and rows 2 and 3 go back to -0.3 and -0.6.
		Click(Item(1).gameObject);
		Assert.False(Item(1).expanded.active);
		Assert.Equal(-0.3f, Item(2).transform.position.y, 3);
		Assert.Equal(-0.6f, Item(3).transform.position.y, 3);

		// Opening the last row scrolls the camera down to -3.0.
		Click(Item(13).gameObject);
		Assert.Equal(-3.0f, shop.scrollViewCamera.transform.position.y, 3);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NewItemIsMarkedInTheMenuAndTheShopUntilOpened()
	{
		GameObject badge = null;
		Engine.RegisterScene("RBRMainMenu", () =>
		{
			badge = Obj("spriteNew");
			badge.active = false;
			Add<ShopSprite>(Obj("ShopButton"), s => s.spriteNew = badge);
		});
		// newItems index 1 stands for item 2. The menu scene is registered before Open, so Open
		// loads it instead of the shop.
		Open(d => d.newItems[1] = true, "RBRMainMenu");
		Assert.True(badge.active);

		Application.LoadLevel("RBRShop");
		Engine.Run(0.1f);
		// Only the flagged item gets the gold frame and its shine; item 1 keeps the plain frame.
		Assert.Equal("shop_frame_small_gold", SpriteOf(Item(2).spriteShopFrame));
		Assert.True(Item(2).spriteShopShine.active);
		Assert.Equal("shop_frame_small", SpriteOf(Item(1).spriteShopFrame));
		Assert.False(Item(1).spriteShopShine.active);
		// Opening the row clears the flag in the game data and restores the plain frame straight
		// away.
		Click(Item(2).gameObject);
		Assert.False(data.newItems[1]);
		Assert.Equal("shop_frame_small", SpriteOf(Item(2).spriteShopFrame));
		Assert.False(Item(2).spriteShopShine.active);

		// The menu builder reassigns badge, so this checks the rebuilt scene's badge, hidden now
		// that no item is flagged.
		Application.LoadLevel("RBRMainMenu");
		Engine.Run(0.1f);
		Assert.False(badge.active);
	}

	[Fact]
	public void BuyingALevelForGoldPaysRaisesTheLevelSavesAndReportsIt()
	{
		Open(d => { d.gold = 65000; d.progression = 16; });
		// Handgun level 2 costs 20000 gold, and the scroll camera is switched off while the window
		// is open.
		Assert.Equal("20000", Price(1, 2));
		Assert.False(shop.scrollViewCamera.active);
		Assert.Equal("65000", Shown(confirm.labelYour));
		Assert.Equal("icon_coin", SpriteOf(confirm.currency1));
		Assert.Equal("weapon1_2", SpriteOf(confirm.spriteWeapon));
		Assert.True(confirm.buttonYes.active);
		Assert.False(confirm.labelPremium.active);
		Assert.True(Item(1).spritesPadlock[2].active);

		// Yes pays 65000 - 20000 = 45000, raises weapon 1 to level 2, renames it and lifts level
		// 3's padlock.
		Click(confirm.buttonYes);
		Assert.False(confirm.gameObject.active);
		Assert.True(shop.scrollViewCamera.active);
		Assert.Equal(45000, data.gold);
		Assert.Equal(2, data.weaponLevels[0]);
		Assert.Equal("45000", Shown(shop.yourGold));
		Assert.Equal("Handgun II", Shown(Item(1).labelNames[0]));
		Assert.Equal("weapon1_2", SpriteOf(Item(1).currentLevelsIcon[0]));
		Assert.False(Item(1).spritesPadlock[2].active);
		FlurryAndroid.LoggedEvent e = FlurryAndroid.Events.Single(x => x.name == "Item Purchase Progression Time");
		// The purchase event records the progression, 16, under the item and level bought.
		Assert.Equal("16", e.parameters["Item Num 1 Lvl 2"]);
		Assert.Contains(FlurryAndroid.Events, x => x.name == "Scene: Shop" && x.timed);

		// After Restart, a fresh Game Data reads back the paid gold and the new levels, showing
		// the purchase was saved.
		Restart();
		GameData saved = Build(() => Scenes.GameData()).GetComponent<GameData>();
		Assert.Equal(45000, saved.gold);
		Assert.Equal(new[] { 2, 0, 0, 0 }, saved.weaponLevels);
	}

	[Fact]
	public void WithTooLittleMoneyYesHidesAndTheWindowAsksForMoreAndNoCloses()
	{
		Open(d => { d.gold = 100; d.progression = 6; });
		// 100 gold is short of 20000, so yes is hidden, and the premium button and a red balance
		// show instead.
		Assert.Equal("20000", Price(1, 2));
		Assert.False(confirm.buttonYes.active);
		Assert.True(confirm.buttonPrem.active);
		Assert.Equal("Need more\ncoins?", Shown(confirm.labelPremium));
		Assert.True(confirm.labelYour.GetComponent<tk2dTextMesh>().color == new Color(1, 0, 0, 1));
		Click(no);
		Assert.False(confirm.gameObject.active);
		Assert.True(shop.scrollViewCamera.active);

		// Level 4 is priced in diamonds: 10, against a cash balance that was left at 0.
		Assert.Equal("10", Price(1, 4));
		Assert.Equal("0", Shown(confirm.labelYour));
		Assert.Equal("icon_diamond", SpriteOf(confirm.currency2));
		Assert.False(confirm.buttonYes.active);
		Assert.Equal("Need more\ndiamonds?", Shown(confirm.labelPremium));
		Click(no);
		// Neither click on no spent anything or changed a level.
		Assert.Equal(100, data.gold);
		Assert.Equal(new[] { 1, 0, 0, 0 }, data.weaponLevels);
	}

	[Fact]
	public void UpgradesCostGoldAndTopLevelsAndPotionsCostDiamonds()
	{
		Open(d => { d.gold = 20000; d.cash = 40; d.progression = 15; });
		// Balances traced: 20000 gold - 20000 for item 6 level 2 = 0, and 40 diamonds - 10 - 15 -
		// 15 = 0.
		Assert.Equal("20000", Price(6, 2));
		Click(confirm.buttonYes);
		Assert.Equal("10", Price(1, 4));
		Assert.Equal("40", Shown(confirm.labelYour));
		Click(confirm.buttonYes);
		// Item 5 level 3 is priced in diamonds even though item 5 is an upgrade.
		Assert.Equal("15", Price(5, 3));
		Assert.Equal("icon_diamond", SpriteOf(confirm.currency1));
		Click(confirm.buttonYes);
		// Potion item 12 shows upgrade sprite 8, which matches index 7 of upgradeLevels below.
		Assert.Equal("15", Price(12, 1));
		Assert.Equal("upgrade8_1", SpriteOf(confirm.spriteUpgrade));
		Click(confirm.buttonYes);

		Assert.Equal(0, data.gold);
		Assert.Equal(0, data.cash);
		Assert.Equal(new[] { 4, 0, 0, 0 }, data.weaponLevels);
		// Items 5-11 fill indices 0-6 and potions 12-13 fill indices 7-8, so item 5 reads 3, item
		// 6 reads 2 and item 12 reads 1.
		Assert.Equal(new[] { 3, 2, 0, 0, 0, 0, 0, 1, 0 }, data.upgradeLevels);
		Assert.Equal("0", Shown(shop.yourCash));
		Assert.Equal("Handgun IV", Shown(Item(1).labelNames[0]));
		Assert.Equal("Strafe Speed II", Shown(Item(6).labelNames[0]));
		Assert.Equal("Bullets go through\nzombies", Shown(Item(12).labelDesc));
		// One purchase event is logged per yes, four in all.
		Assert.Equal(4, FlurryAndroid.Events.Count(x => x.name == "Item Purchase Progression Time"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LockedLevelTellsWhereItUnlocksOwnedLevelSaysSoAndOkayCloses()
	{
		// Handgun level 1 is owned from the start, so pressing it brings up the warning instead of
		// the confirmation.
		Open(d => d.progression = 16);
		Press(1, 1);
		Assert.Equal("You have already\nowned this item.", Shown(warning.warningLabel));
		Assert.True(warning.warningPhoto1.active);
		Assert.False(warning.warningPhoto2.active);
		Assert.False(confirm.gameObject.active);
		Assert.False(shop.scrollViewCamera.active);
		Click(okay);
		Assert.False(warning.gameObject.active);
		Assert.True(shop.scrollViewCamera.active);

		// Reached, but the level before is not owned yet; then one not reached.
		Assert.Contains("chapter 2, level 2\n", WarningFor(1, 3));
		Assert.Contains("chapter 1, level 13\n", WarningFor(2, 2));
		Assert.Contains("chapter 3, level 1\n", WarningFor(4, 1));
		// Item 4 level 1 shows the second photo and opens no confirmation; nothing is paid and no
		// level is raised.
		Press(4, 1);
		Assert.True(warning.warningPhoto2.active);
		Assert.False(confirm.gameObject.active);
		Assert.Equal(0, data.gold);
		Assert.Equal(new[] { 1, 0, 0, 0 }, data.weaponLevels);
	}
}
