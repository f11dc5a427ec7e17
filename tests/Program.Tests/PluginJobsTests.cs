/*
 * Drives the scripts that call outside services and UI helpers by building small scenes with
 * HostTest's Build, Add and Obj helpers. Each test steps the engine, then reads the fake service
 * classes that record what the scripts did: ChartBoostAndroid, FlurryAndroid and tk2dSystem. Where
 * a script draws a random number, FirstValue seeds UnityEngine.Random so the test knows that first
 * draw before the script takes the same one. Loops over twelve seeds then require each branch to
 * be hit at least once. A script that always, or never, takes a branch fails.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts that lean on the outside services and widgets: ads, analytics, the deprecated NGUI helpers, resolution, background.
public class PluginJobsTests : HostTest
{
	// The first Random.value a seed gives, read before the run is seeded again with it.
	static float FirstValue(int seed)
	{
		// Reading Random.value moves the generator on, so the seed is set again afterwards. The
		// script under test then draws v as its own first value, and that is how the caller
		// predicts its branch.
		UnityEngine.Random.seed = seed;
		float v = UnityEngine.Random.value;
		UnityEngine.Random.seed = seed;
		return v;
	}

	[Fact]
	public void AdsStartCachesTheAdsAndTheGameStartShowsTheStartAdOnceInFour()
	{
		int shown = 0;
		// Restart is called before each seed's build. The InRange check at the end needs at least
		// one seed above 0.75 and one at or below it, so both paths are exercised.
		for (int seed = 0; seed < 12; seed++)
		{
			Restart();
			float v = FirstValue(seed);
			Engine.Build(() => { Scenes.GameData(); Add<AdsManager>(Obj("Ads")); });
			// One second of game time for the AdsManager to start. It must set the app id, cache
			// the more-apps page and both interstitials, and show Start Game only when its first
			// draw is above 0.75.
			Engine.Run(1);
			Assert.Equal("YOUR_CHARTBOOST_APP_ID", ChartBoostAndroid.AppId);
			Assert.True(ChartBoostAndroid.MoreAppsCached);
			// Sorted so the check does not depend on the order of the caching calls.
			Assert.Equal(new[] { "End Stage", "Start Game" }, ChartBoostAndroid.CachedInterstitials.OrderBy(s => s));
			Assert.Equal(v > 0.75f ? new[] { "Start Game" } : new string[0], ChartBoostAndroid.ShownInterstitials);
			if (v > 0.75f) shown++;
		}
		Assert.InRange(shown, 1, 11);
	}

	[Fact]
	public void EndLevelFromAQuitClickShowsAndRecachesTheEndStageAdThreeTimesInFour()
	{
		GameObject quit = Build(() =>
		{
			Scenes.GameData();
			Add<AdsManager>(Obj("Ads"));
			return Add<ButtonSceneChanger>(Obj("Quit"), b => b.targetScene = "Quit").gameObject;
		});
		// One step lets the scene start before the clicks. Any Start Game ad shown there is then
		// cleared, so only End Stage shows are counted.
		Engine.Step();
		ChartBoostAndroid.ShownInterstitials.Clear();
		int shown = 0;
		for (int seed = 0; seed < 12; seed++)
		{
			// Each click draws one value. Seeding just before it tells whether this click should
			// show the End Stage ad: above 0.25, about three clicks in four.
			bool show = FirstValue(seed) > 0.25f;
			Click(quit);
			// The count of End Stage shows must rise by exactly one on a show and stay put
			// otherwise. The cache must still hold End Stage after every click, shown or not.
			Assert.Equal(show ? shown + 1 : shown, ChartBoostAndroid.ShownInterstitials.Count(s => s == "End Stage"));
			Assert.Contains("End Stage", ChartBoostAndroid.CachedInterstitials);
			if (show) shown++;
		}
		Assert.InRange(shown, 1, 11);
		// Every interstitial shown since the clear is an End Stage one, so the quit clicks showed
		// nothing else.
		Assert.Equal(shown, ChartBoostAndroid.ShownInterstitials.Count);
	}

	[Fact]
	public void AnalyticsTimesEachLoadedSceneAndEndsTheSessionOnPauseAndQuit()
	{
		AnalyticsManager analytics = null;
		foreach (string scene in new[] { "RBRMainMenu", "RBRLoading" })
			Engine.RegisterScene(scene, () => analytics = Add<AnalyticsManager>(Obj("Analytics")));
		Func<string, FlurryAndroid.LoggedEvent> timed = name => FlurryAndroid.Events.Single(e => e.name == name && e.timed);
		Application.LoadLevel("RBRMainMenu");
		Engine.Step();
		Assert.True(FlurryAndroid.SessionActive);
		Assert.False(timed("Scene: Main Menu").ended);

		Application.LoadLevel("RBRLoading");
		Engine.Step();
		// Loading the second scene must end the first scene's timed event and start a timed
		// Gameplay event. Two loads give two sessions started.
		Assert.True(timed("Scene: Main Menu").ended);
		Assert.False(timed("Scene: Gameplay").ended);
		Assert.Equal(2, FlurryAndroid.SessionsStarted);

		// Pausing ends the session. Two unpauses in a row must start only one new session, so the
		// count reaches 3, not 4.
		Engine.ApplicationPause(true);
		Assert.False(FlurryAndroid.SessionActive);
		Engine.ApplicationPause(false);
		Engine.ApplicationPause(false);
		Assert.True(FlurryAndroid.SessionActive);
		Assert.Equal(3, FlurryAndroid.SessionsStarted);

		// Quitting ends the session. Disabling the manager's object must then end the still-open
		// Gameplay event.
		Application.Quit();
		Assert.False(FlurryAndroid.SessionActive);
		analytics.gameObject.active = false;
		Assert.True(timed("Scene: Gameplay").ended);
	}

	[Fact]
	public void SendIntMessageOnClickSendsItsIntToTheTargetAndItsActiveChildrenWhenAsked()
	{
		PlayerInventory target = null, child = null, hidden = null;
		UISendIntMessageOnClick send = Build(() =>
		{
			target = Add<PlayerInventory>(Obj("Target"));
			child = Add<PlayerInventory>(Obj("Child", "Untagged", target.gameObject));
			hidden = Add<PlayerInventory>(Obj("Hidden", "Untagged", target.gameObject));
			// Hidden is an inactive child, so it must never receive the message, even with
			// children included.
			hidden.gameObject.active = false;
			return Add<UISendIntMessageOnClick>(Obj("Button"), s => { s.target = target.gameObject; s.functionName = "OnGainCurrency"; s.valueToSend = 50; });
		});
		Engine.Step();
		Click(send.gameObject);
		// Without includeChildren only the target gets OnGainCurrency with 50.
		Assert.Equal(new[] { 50, 0, 0 }, new[] { target.playerCurrency, child.playerCurrency, hidden.playerCurrency });
		send.includeChildren = true;
		Click(send.gameObject);
		// With includeChildren the target and its active child each gain 50 more: the target goes
		// 50 + 50 = 100, the child 0 + 50 = 50, and hidden stays 0.
		Assert.Equal(new[] { 100, 50, 0 }, new[] { target.playerCurrency, child.playerCurrency, hidden.playerCurrency });
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GrowOnHoverAndOnPressLeaveAButtonScaleWithTheirSettings()
	{
		GameObject hover = null, press = null;
		Engine.Build(() =>
		{
			hover = Obj("Hover");
			Add<UIGrowOnHover>(hover, g => { g.amount = new Vector3(1.5f, 1.5f, 1); g.duration = 0.5f; });
			press = Obj("Press");
			Add<UIButtonScale>(press, b => b.hover = new Vector3(2, 2, 1));
			Add<UIGrowOnPress>(press, g => g.amount = new Vector3(0.8f, 0.8f, 1));
		});
		Engine.Step();
		// After one step both grow components are gone. The press object keeps a single
		// UIButtonScale, with its own hover size untouched and a duration of 0.25.
		Assert.Null(hover.GetComponent<UIGrowOnHover>());
		Assert.Null(press.GetComponent<UIGrowOnPress>());
		Assert.Single(press.GetComponentsInChildren<UIButtonScale>());
		UIButtonScale pressScale = press.GetComponent<UIButtonScale>();
		Assert.Equal(new Vector3(2, 2, 1), pressScale.hover);
		Assert.Equal(0.25f, pressScale.duration);

		hover.SendMessage("OnHover", true);
		press.SendMessage("OnPress", true);
		// Hover eases toward 1.5 over its 0.5 s, so at 0.3 s it is partway (between 1.2 and 1.4)
		// and at 0.6 s it has arrived. The press scale is already 0.8 at 0.3 s.
		Engine.Run(0.3f);
		Assert.InRange(hover.transform.localScale.x, 1.2f, 1.4f);
		Assert.Equal(0.8f, press.transform.localScale.x, 3);
		Engine.Run(0.3f);
		Assert.Equal(1.5f, hover.transform.localScale.x, 3);
	}

	[Fact]
	public void ResolutionCheckPicksTheDoubleSizeSpritesFromAThousandPixelsHigh()
	{
		// A height of exactly 1000 picks 2x. 999 picks 1x even at a width of 1600, so height alone
		// decides here.
		Screen.SetResolution(600, 1000, true);
		Engine.Build(() => Add<ResolutionCheck>(Obj("Check")));
		Assert.Equal("2x", tk2dSystem.CurrentPlatform);
		Screen.SetResolution(1600, 999, true);
		Engine.Build(() => Add<ResolutionCheck>(Obj("Check")));
		Assert.Equal("1x", tk2dSystem.CurrentPlatform);
	}

	[Fact]
	public void BackgroundTilesShareOneLookAndTheObjectDriftsInASlowCircleOnGameTime()
	{
		string[] looks = new string[12];
		BackgroundController bg = null;
		for (int seed = 0; seed < looks.Length; seed++)
		{
			Restart();
			UnityEngine.Random.seed = seed;
			bg = Build(() =>
			{
				GameObject root = Obj("Background");
				root.transform.localScale = new Vector3(2, 2, 1);
				GameObject[] tiles = new GameObject[3];
				for (int i = 0; i < tiles.Length; i++) Add<tk2dSprite>(tiles[i] = Obj("Tile" + i, "Untagged", root));
				return Add<BackgroundController>(root, b => b.sprites = tiles);
			});
			Engine.Step();
			looks[seed] = bg.sprites[0].GetComponent<tk2dSprite>().spriteName;
			// Every tile must carry the same sprite name as the first one. Across the twelve
			// seeds, exactly the two names checked below must both appear.
			Assert.All(bg.sprites, t => Assert.Equal(looks[seed], t.GetComponent<tk2dSprite>().spriteName));
		}
		Assert.Equal(new[] { "tiled_bg_1", "tiled_bg_2" }, looks.Distinct().OrderBy(s => s));

		// Over one turn (2 pi s) it goes round a circle of radius 1/6 (1/300 per 0.02 s step) and comes back.
		Engine.Run((float)Math.PI / 2 - 0.02f);
		// About a quarter turn (pi/2 s less one 0.02 s step) puts the object at (1/6, 1/6). The
		// circle is therefore centred at (1/6, 0), with the start at the origin.
		Assert.Equal(1 / 6f, bg.transform.position.x, 0.01);
		Assert.Equal(1 / 6f, bg.transform.position.y, 0.01);
		Engine.Run((float)Math.PI / 2);
		// Half a turn reaches the far side, (1/3, 0).
		Assert.Equal(1 / 3f, bg.transform.position.x, 0.01);
		Assert.Equal(0f, bg.transform.position.y, 0.01);
		// With timeScale at 0 a further second moves nothing, so the drift follows game time.
		Time.timeScale = 0;
		Engine.Run(1);
		Assert.Equal(1 / 3f, bg.transform.position.x, 0.01);
		Time.timeScale = 1;
		// The last half turn, pi seconds, brings it back to the origin.
		Engine.Run((float)Math.PI);
		Assert.Equal(0f, bg.transform.position.x, 0.01);
		Assert.Equal(0f, bg.transform.position.y, 0.01);
	}
}
