/*
 * Tests the scenes a player passes through on the way into a run, each built in code by a builder
 * method and started by MenuHost.Boot with chosen Game Data values. Loadout and Cutscene store the
 * objects they create in instance fields, which Boot's scene load fills, so the test methods
 * inspect them after Boot returns. Gameplay keeps nothing and is static. Tap holds Fire1 for
 * exactly one engine step, so one tap is seen once.
 */
using System;
using UnityEngine;
using Xunit;

// On the way to a run: RBRLoadout, RBRLoading (with RBRGameplay on top), RBRCutscene.
public class MenuPlayTests : MenuHost
{
	// ---- RBRLoadout ----

	GameObject[] weapons = new GameObject[4], sprites = new GameObject[4], frames = new GameObject[4], highlights = new GameObject[4];
	/// <summary>
	/// The warning panel plus the icon and label it shows for a locked weapon; the controller
	/// receives icon and label through its fields.
	/// </summary>
	GameObject warning, warningIcon, warningLabel;

	/// <summary>
	/// Builds the loadout scene: a warning panel with a close button, then four weapon slots, each
	/// with sprite, frame and highlight children and a select button, all handed to
	/// LoadoutController as parallel arrays.
	/// </summary>
	void Loadout()
	{
		warning = Obj("Warning");
		warningIcon = Sprite("Icon", warning);
		warningLabel = Label("Label", warning);
		Add<ButtonCloseLoadoutWarning>(Obj("Close", parent: warning));
		Add<LoadoutWarningController>(warning, c => { c.weaponIcon = warningIcon; c.warningLabel = warningLabel; });
		GameObject root = Obj("Loadout");
		for (int i = 0; i < 4; i++)
		{
			// Weapon numbers run 1 to 4 while array slots run 0 to 3.
			int n = i + 1;
			weapons[i] = Obj("Weapon" + n, parent: root);
			sprites[i] = Sprite("Sprite", weapons[i]);
			frames[i] = Sprite("Frame", weapons[i]);
			highlights[i] = Obj("Highlight", parent: weapons[i]);
			Add<ButtonLoadoutSelectWeapon>(weapons[i], b => { b.root = root; b.weaponNum = n; });
		}
		// The four arrays are passed in slot order, so index 0 of each belongs to Weapon1.
		Add<LoadoutController>(root, c => { c.loadoutMenu = root; c.weapons = weapons; c.weaponSprites = sprites; c.weaponLevel = frames; c.weaponHighlights = highlights; });
		// The Start button that the first test leaves through with ClickAndLoad.
		Add<ButtonSceneChanger>(Obj("Start"), b => b.targetScene = "RBRLoading");
	}

	/// <summary>
	/// Which highlights are active, in slot order, for comparison with an expected bool array.
	/// </summary>
	bool[] Highlighted() { return Array.ConvertAll(highlights, h => h.active); }

	/// <summary>
	/// Sprite and frame names carry each weapon's saved level. The saved weapon value 12 is
	/// expected to come out as 11 with slot 3 highlighted, and a click on slot 1 to store 2, so the
	/// stored value is not simply the slot number.
	/// </summary>
	[Fact]
	public void LoadoutShowsOwnedWeaponsReselectsTheLastAndChoosesAnOwnedOne()
	{
		Boot("RBRLoadout", Loadout, d => { d.weaponLevels = new[] { 2, 0, 3, 0 }; d.weapon = 12; });
		Assert.Equal(new[] { "weapon1_2", "weapon2_0", "weapon3_3", "weapon4_0" }, Array.ConvertAll(sprites, SpriteName));
		Assert.Equal(new[] { "frame_upgrade_2", "frame_upgrade_0", "frame_upgrade_3", "frame_upgrade_0" }, Array.ConvertAll(frames, SpriteName));
		Assert.Equal(new[] { false, false, true, false }, Highlighted());
		Assert.Equal(11, data.weapon);
		Assert.Contains("Sound_UI_Weapon", AudioController.Played);
		Assert.False(warning.active);

		Click(weapons[0]);
		Assert.Equal(2, data.weapon);
		Assert.Equal(new[] { true, false, false, false }, Highlighted());
		ClickAndLoad(GameObject.Find("Start"));
		Assert.Equal("RBRLoading", Level);
	}

	/// <summary>
	/// At progression 2 weapons 2 to 4 each open the warning with their level-0 sprite and a text
	/// naming where they unlock; Close hides it, and the selection stays 1 throughout.
	/// </summary>
	[Fact]
	public void ALockedWeaponOpensTheWarningWithItsUnlockOrTheShopAndItsButtonClosesIt()
	{
		Boot("RBRLoadout", Loadout, d => d.progression = 2);
		string[] texts = { "chapter 1 level 4", "chapter 2 level 1", "chapter 3 level 1" };
		for (int n = 2; n <= 4; n++)
		{
			Click(weapons[n - 1]);
			Assert.True(warning.active);
			Assert.Equal("weapon" + n + "_0", SpriteName(warningIcon));
			Assert.Equal("This weapon is\nunlocked in\n" + texts[n - 2] + ",\nor buy the special\nlevel in the Shop\nNOW!", Shown(warningLabel));
			Click(GameObject.Find("Close"));
			Assert.False(warning.active);
		}
		Assert.Equal(1, data.weapon);
		Assert.Equal(new[] { true, false, false, false }, Highlighted());

		// At progression 3 the same weapon shows the shop-only text, so the message depends on
		// progression as well as on the weapon.
		data.progression = 3;
		Click(weapons[1]);
		Assert.Equal("You can buy this\nweapon in the Shop\nNOW!", Shown(warningLabel));
	}

	// ---- RBRLoading and RBRGameplay ----

	static void Gameplay()
	{
		// A bare gameplay scene: only the stage label that StageIndicator writes.
		GameObject label = Label("StageLabel");
		Add<StageIndicator>(Obj("HUD"), s => s.stageLabel = label);
	}

	/// <summary>
	/// Within 0.1 seconds RBRLoading is expected to add RBRGameplay on top, destroy its screen
	/// objects and its own controller, and keep RBRLoading as the level name; Game Data must
	/// survive the additive load.
	/// </summary>
	[Fact]
	public void LoadingPutsGameplayOnTopThenRemovesItselfAndItsScreen()
	{
		GameObject[] screen = null;
		// Registered before Boot so the loading scene can find RBRGameplay by name.
		Engine.RegisterScene("RBRGameplay", Gameplay);
		Boot("RBRLoading", () =>
		{
			screen = new[] { Obj("LoadingBG"), Label("LoadingText") };
			Add<LoadingController>(Obj("Loading"), c => c.objectsInScreen = screen);
		}, d => { d.chapter = 2; d.level = 2; d.stage = 3; });
		Engine.Run(0.1f);
		Assert.Equal("RBRLoading", Level);
		Assert.True(screen[0] == null && screen[1] == null && GameObject.Find("Loading") == null);
		Assert.Equal("2-8", Shown(GameObject.Find("StageLabel")));
		Assert.True(data != null);
	}

	/// <summary>
	/// In endless mode the label ignores chapter, level and stage.
	/// </summary>
	[Fact]
	public void StageLabelSaysFreeRunInEndless()
	{
		Boot("RBRGameplay", Gameplay, d => d.isEndless = true);
		Assert.Equal("FREE RUN", Shown(GameObject.Find("StageLabel")));
	}

	// ---- RBRCutscene ----

	GameObject cam, black;
	/// <summary>
	/// Objects from the last Cutscene build, kept so tests can read the camera, the dream labels
	/// and the controller after Boot.
	/// </summary>
	GameObject[] dream;
	CutsceneController cutscene;

	/// <summary>
	/// Builds the cutscene scene: two panel prefabs, plain and animated, a main camera, a black
	/// sprite fading from alpha 1 to 0 over 5 seconds, two dream labels, and a CutsceneController
	/// wired to them.
	/// </summary>
	void Cutscene()
	{
		GameObject panel = Engine.Prefab("cutscenePanel"), pingPong = Engine.Prefab("cutscenePanelPingPong");
		// Panels are later found by this tag, so both prefabs need it.
		panel.tag = pingPong.tag = "Panel";
		Add<tk2dSprite>(panel);
		Add<PanelAnimator>(panel);
		Add<tk2dAnimatedSprite>(pingPong);
		Add<PanelAnimator>(pingPong);
		cam = Add<Camera>(Obj("Camera", "MainCamera")).gameObject;
		black = Sprite("DreamBlack");
		Add<AnimateAlpha>(black, a => { a.duration = 5; a.alphaFrom = 1; a.alphaTo = 0; });
		dream = new[] { Label("Dream1"), Label("Dream2") };
		cutscene = Add<CutsceneController>(Obj("Cutscene"), c => { c.cutscenePanel = panel; c.cutscenePanelPingPong = pingPong; c.cutsceneCamera = cam; c.dreamTexts = dream; c.dreamBlack = black; });
	}

	/// <summary>
	/// Every panel spawned so far, found through the shared tag.
	/// </summary>
	static GameObject[] Panels() { return GameObject.FindGameObjectsWithTag("Panel"); }

	/// <summary>
	/// Fire1 is released after one step so the next step sees the button up again.
	/// </summary>
	static void Tap()
	{
		Input.SetButton("Fire1", true);
		Engine.Step();
		Input.SetButton("Fire1", false);
	}

	/// <summary>
	/// Cutscene 1 at progression 1 shows the first dream text after about a second; a tap moves to
	/// the second, and within five more seconds the dream objects hide and panels start. Nine
	/// panels complete it, and then a tap leads to RBRLoadout.
	/// </summary>
	[Fact]
	public void DreamCutsceneNarratesThenShowsItsPanelsInTurnAndATapThenGoesOn()
	{
		Boot("RBRCutscene", Cutscene, d => { d.cutsceneNum = 1; d.progression = 1; });
		Assert.True(black.active && !dream[0].active);
		Engine.Run(1.1f);
		Assert.True(dream[0].active && !dream[1].active);
		Tap();
		Engine.Run(2);
		Assert.True(dream[1].active);
		Assert.Empty(Panels());

		Assert.True(Engine.RunUntil(() => Panels().Length == 2, 5));
		Assert.False(black.active || dream[0].active || dream[1].active);
		Assert.Equal("cutscene1_1", SpriteName(Panels()[0]));
		// One step after the pair appears, the second panel is still at the start of its slide-in:
		// near x -30 and mostly transparent; 1.7 seconds later it rests at -70 fully opaque.
		Engine.Step();
		GameObject second = Panels()[1];
		Assert.Equal("cutscene1_2", SpriteName(second));
		Assert.InRange(second.transform.position.x, -31f, -30f);
		Assert.True(second.GetComponent<tk2dSprite>().color.a < 0.3f);
		Engine.Run(1.7f);
		Assert.Equal(-70f, second.transform.position.x, 3);
		Assert.True(second.GetComponent<tk2dSprite>().color.a > 0.99f);

		Assert.True(Engine.RunUntil(() => cutscene.cutsceneComplete, 15));
		Assert.Equal(9, Panels().Length);
		Tap();
		Engine.Step();
		Assert.Equal("RBRLoadout", Level);
	}

	[Fact]
	public void ThirdCutsceneScrollsTheCameraAfterItsFourthPanel()
	{
		// Cutscene 3 keeps the camera at y 0 for the first 2.2 seconds, then scrolls it down to
		// -150 within six more seconds.
		Boot("RBRCutscene", Cutscene, d => d.cutsceneNum = 3);
		Engine.Run(2.2f);
		Assert.Equal(0f, cam.transform.position.y);
		Engine.Run(1);
		Assert.True(cam.transform.position.y < -10);
		Engine.Run(6);
		Assert.Equal(-150f, cam.transform.position.y, 3);
	}

	[Fact]
	public void ATapCompletesTheCutsceneAndTheNextLeavesForANewGameTheEndOrTheLoadout()
	{
		// Each case is (cutscene, progression, panel count, next scene). A tap mid-cutscene
		// completes it at once with every panel fully opaque, and for cutscene 3 puts the camera
		// at its end; a second tap leaves for the listed scene.
		foreach (var (num, progression, count, scene) in new[] { (2, 0, 7, "RBRLoading"), (5, 45, 7, "RBRMainMenu"), (3, 30, 11, "RBRLoadout") })
		{
			// Again fails the test if the previous case threw, then resets the engine.
			Again();
			// Registered in every case, after the reset, so cutscene 3's animated panel has a clip
			// named cutscene3_2.
			tk2dAnimatedSprite.RegisterClip("cutscene3_2", 10, true, "cutscene3_2a", "cutscene3_2b");
			Boot("RBRCutscene", Cutscene, d => { d.cutsceneNum = num; d.progression = progression; });
			Engine.Run(1);
			// After one second some panels are present but not all, so the tap lands mid-cutscene.
			Assert.InRange(Panels().Length, 1, count - 1);
			Tap();
			Engine.Run(0.2f);
			Assert.True(cutscene.cutsceneComplete);
			Assert.Equal(count, Panels().Length);
			Assert.All(Panels(), p => Assert.True(p.GetComponent<tk2dSprite>().color.a > 0.99f));
			if (num == 3)
			{
				Assert.Equal(-150f, cam.transform.position.y);
				Assert.Contains(Panels(), p => SpriteName(p).StartsWith("cutscene3_2"));
			}
			Tap();
			Engine.Step();
			Assert.Equal(scene, Level);
		}
	}
}
