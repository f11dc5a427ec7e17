/*
 * Scene builds the premium shop by hand and wires each controller's fields to labels, sprites and
 * buttons made on the spot. Load seeds gold and diamonds in PlayerPrefs, registers Scene for the
 * RBRPremiumShop load and steps twice. Tests then click the shop's buttons and read the fake
 * billing and analytics classes, the GameData fields and the text shown in labels. Reloaded
 * restarts and builds a new GameData, showing what it reads back afterwards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// RBRPremiumShop: diamond packs through the billing service, the debt notice, diamond to gold, promo offers.
public class PremiumShopTests : HostTest
{
	GameData data;
	GameObject coins, diamonds, debtBox, debtLabel, notification, notificationText, waiting, confirmation, descText, yes, offer, offerLabel, scrollView;
	GameObject[] promos = new GameObject[4];

	/// <summary>
	/// Each helper makes a child object carrying one component and returns the object, not the
	/// component.
	/// </summary>
	static GameObject Label(string name, GameObject parent) { return Add<tk2dTextMesh>(Obj(name, parent: parent)).gameObject; }
	static GameObject Sprite(string name, GameObject parent) { return Add<tk2dSprite>(Obj(name, parent: parent)).gameObject; }
	static GameObject Button<T>(string name, GameObject parent) where T : Component { return Add<T>(Obj(name, parent: parent)).gameObject; }

	// The scene in its script order: the debt box listens for CloseDebt (its Start) before the shop's Start sends it.
	void Scene()
	{
		data = Scenes.GameData().GetComponent<GameData>();
		Add<AnalyticsManager>(Obj("Analytics"));
		scrollView = Obj("Scroll View Camera");
		debtBox = Obj("Debt");
		debtLabel = Label("DebtLabel", debtBox);
		Add<DebtController>(debtBox, d => d.debtLabel = debtLabel);
		Button<ButtonDebtYes>("DebtYes", debtBox);
		coins = Label("YourCoins", null);
		diamonds = Label("YourDiamonds", null);
		notification = Obj("Notification");
		notificationText = Label("NotificationText", notification);
		Button<ButtonInAppOkay>("Okay", notification);
		waiting = Obj("Waiting");
		confirmation = Obj("Confirmation");
		GameObject shop = Obj("PremiumShop");
		Add<PremiumShopController>(shop, c => { c.yourCoinsLabel = coins; c.yourDiamondsLabel = diamonds; c.confirmationWindow = confirmation; c.notification = notification; c.notificationText = notificationText; c.waitingForTransaction = waiting; });
		for (int i = 1; i <= 4; i++)
		{
			GameObject item = Obj("premiumSelection" + i, parent: shop);
			// A for loop has one variable shared by every iteration, so a lambda run later would
			// see its final value. The copy gives each item its own number from 1 to 4.
			int n = i;
			Add<PremiumSelectionButton>(item, b => { b.itemNum = n; b.iconSprite = Sprite("Icon", item); b.nameLabel = Label("Name", item); b.priceLabel = Label("Price", item); });
		}
		descText = Label("Desc", confirmation);
		Add<ButtonPremiumConfirmationYes>(yes = Obj("Yes", parent: confirmation), b => b.confirmationRoot = confirmation);
		Button<ButtonPremiumConfirmationNo>("No", confirmation);
		Add<PremiumConfirmationController>(confirmation, c => { c.root = shop; c.spriteIcon = Sprite("Icon", confirmation); c.premiumDescText = descText; c.yourDiamonds = Label("YourDiamonds", confirmation); c.buttonYes = yes; });
		for (int i = 0; i < 4; i++)
		{
			GameObject promo = promos[i] = Obj("Promo" + i);
			// Same copy for the promos, which are numbered 0 to 3.
			int n = i;
			Add<ButtonPromo>(promo, b => { b.promoNum = n; b.promoIcon = Sprite("Icon", promo); b.promoFrame = Sprite("Frame", promo); b.promoShine = Obj("Shine", parent: promo); b.promoLabel = Label("Label", promo); });
		}
		offer = Obj("Offer");
		offerLabel = Label("Label", offer);
		Add<PromoOfferController>(offer, c => { c.scrollViewCamera = scrollView; c.promoIcon = Sprite("Icon", offer); c.promoLabel = offerLabel; });
		Button<ButtonPromoYes>("Yes", offer);
		Button<ButtonPromoNo>("No", offer);
	}

	void Load(int gold, int cash)
	{
		PlayerPrefs.SetInt("gold", gold);
		PlayerPrefs.SetInt("cash", cash);
		// The engine runs Scene whenever RBRPremiumShop is loaded.
		Engine.RegisterScene("RBRPremiumShop", Scene);
		Application.LoadLevel("RBRPremiumShop");
		Engine.Step();
		Engine.Step();
	}

	/// <summary>
	/// First direct child with that name. First throws if there is none.
	/// </summary>
	static GameObject Child(GameObject go, string name) { return go.transform.Cast<Transform>().First(t => t.gameObject.name == name).gameObject; }
	static GameData Reloaded() { Restart(); return Build(Scenes.GameData).GetComponent<GameData>(); }

	[Fact]
	public void ShopShowsBalanceAndPacksWithTheDebtBoxClosed()
	{
		Load(1200, 7);
		Assert.Equal("1200", Shown(coins));
		Assert.Equal("7", Shown(diamonds));
		Assert.False(debtBox.active);
		Assert.False(confirmation.active || notification.active || waiting.active || offer.active);
		// Item 2 is a priced diamond pack. Item 4 is the gold trade and hides its price label.
		GameObject pack = GameObject.Find("premiumSelection2"), trade = GameObject.Find("premiumSelection4");
		Assert.Equal("25 Diamonds", Shown(Child(pack, "Name")));
		Assert.Equal("$1.99", Shown(Child(pack, "Price")));
		Assert.Equal("5000 Gold", Shown(Child(trade, "Name")));
		Assert.False(Child(trade, "Price").active);
		// Opening the shop logs exactly one analytics event, the scene event.
		Assert.Equal("Scene: Premium Shop", FlurryAndroid.Events.Single().name);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UnpaidPurchaseShowsFailedAndCreditsNothing()
	{
		Load(0, 5);
		bool waitingShown = false;
		// The waiting window is closed again after a failure, so the handler records whether it
		// was up at the moment the purchase failed.
		BillingAndroidManager.purchaseFailedEvent += error => waitingShown = waiting.active;
		Click(GameObject.Find("premiumSelection2"));
		Assert.True(confirmation.active && yes.active);
		Assert.Equal("Buy 25 diamonds\nfor $1.99", Shown(descText));
		Click(yes);
		Assert.True(waitingShown);
		// Item 2 requests product diamonds_2 from billing.
		Assert.Equal(new[] { "diamonds_2" }, BillingAndroid.Requests);
		Assert.False(confirmation.active || waiting.active || debtBox.active);
		Assert.Equal("Transaction\nFailed!\n\nPlease Try Again", Shown(notificationText));
		// A failed purchase leaves 5 diamonds and no debt, and logs no purchase.
		Assert.Equal(5, data.cash);
		Assert.Equal(0f, data.debt);
		Assert.DoesNotContain(FlurryAndroid.Events, e => e.name == "In App Purchase");
		Click(Child(notification, "Okay"));
		Assert.False(notification.active);

		// Choosing No closes the confirmation without a billing request, so only the earlier
		// request remains.
		Click(GameObject.Find("premiumSelection1"));
		Click(Child(confirmation, "No"));
		Assert.False(confirmation.active);
		Assert.Single(BillingAndroid.Requests);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PaidPurchaseCreditsDiamondsAddsDebtSavesAndLogs()
	{
		Load(0, 5);
		// With paid set, the billing fake completes the purchase.
		BillingAndroid.paid = true;
		Click(GameObject.Find("premiumSelection3"));
		Click(yes);
		// Pack 3 adds 60 diamonds: 5 + 60 = 65. Its price, $3.99, is shown in the debt box and
		// added to debt.
		Assert.Equal(65, data.cash);
		Assert.Equal("65", Shown(diamonds));
		Assert.Equal("Transaction\nSuccessful!", Shown(notificationText));
		Assert.False(waiting.active);
		Assert.True(debtBox.active);
		Assert.Equal("$3.99", Shown(debtLabel));
		FlurryAndroid.LoggedEvent iap = FlurryAndroid.Events.Single(e => e.name == "In App Purchase");
		// The logged purchase number is the item number as text.
		Assert.Equal("3", iap.parameters["IAP Number"]);
		Click(Child(debtBox, "DebtYes"));
		Assert.False(debtBox.active);
		Assert.Empty(Engine.Errors);

		GameData saved = Reloaded();
		Assert.Equal(65, saved.cash);
		Assert.Equal(3.99f, saved.debt);
	}

	[Fact]
	public void DiamondTradesForGoldOnlyWhileThereIsOne()
	{
		// One diamond trades for 5000 gold: 100 + 5000 = 5100. There is no billing request, and
		// item number 4 is logged.
		Load(100, 1);
		Click(GameObject.Find("premiumSelection4"));
		Assert.Equal("Trade 1 diamond\nfor 5000 gold", Shown(descText));
		Assert.True(yes.active);
		Click(yes);
		Assert.Equal(0, data.cash);
		Assert.Equal(5100, data.gold);
		Assert.Equal("5100", Shown(coins));
		Assert.False(confirmation.active || waiting.active);
		Assert.Empty(BillingAndroid.Requests);
		Assert.Equal("4", FlurryAndroid.Events.Single(e => e.name == "In App Purchase").parameters["IAP Number"]);

		// With no diamond left the Yes button stays hidden, and a click on it changes no gold.
		Click(GameObject.Find("premiumSelection4"));
		Assert.False(yes.active);
		Click(yes);
		Assert.Equal(5100, data.gold);
		Assert.Empty(Engine.Errors);

		GameData saved = Reloaded();
		Assert.Equal(0, saved.cash);
		Assert.Equal(5100, saved.gold);
	}

	[Fact]
	public void PromoOfferOpensItsPageAndGivesDiamondsOnce()
	{
		Load(0, 0);
		GameObject label = Child(promos[0], "Label");
		Assert.StartsWith("Free Diamonds", Shown(label));
		// Promo 0 opens the offer page and hides the scroll view. No closes the page and opens no
		// URL.
		Click(promos[0]);
		Assert.True(offer.active);
		Assert.False(scrollView.active);
		Assert.EndsWith("receive\n3 Diamonds!", Shown(offerLabel));
		Click(Child(offer, "No"));
		Assert.False(offer.active);
		Assert.True(scrollView.active);
		Assert.Empty(Engine.OpenedUrls);

		Click(promos[0]);
		// Yes opens the promo's page once and gives 3 diamonds, marking promoUsed[0].
		Click(Child(offer, "Yes"));
		Assert.Equal(3, data.cash);
		Assert.True(data.promoUsed[0]);
		Assert.Equal("Thank you!", Shown(label));
		Assert.False(Child(promos[0], "Shine").active);
		Assert.False(offer.active);

		// A used promo offers no diamonds and gives none, but Yes still opens the same URL again.
		Click(promos[0]);
		Assert.DoesNotContain("Diamonds", Shown(offerLabel));
		Click(Child(offer, "Yes"));
		Assert.Equal(3, data.cash);
		Assert.Equal("Thank you!", Shown(label));
		Assert.Equal(2, Engine.OpenedUrls.Count);
		Assert.Equal(Engine.OpenedUrls[0], Engine.OpenedUrls[1]);

		Click(promos[2]);
		Assert.Equal("Rate us 5\nstars\nand receive\n3 Diamonds!", Shown(offerLabel));
		Click(Child(offer, "Yes"));
		Assert.StartsWith("market://", Engine.OpenedUrls.Last());
		Assert.Equal(6, data.cash);

		// Promo 3 does not open the offer page.
		Click(promos[3]);
		Assert.False(offer.active);
		Assert.Empty(Engine.Errors);
	}
}
