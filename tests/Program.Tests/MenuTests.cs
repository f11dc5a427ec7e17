/*
 * Sets up and tests the menu scenes. MenuHost builds a Game Data object the way the first scene
 * builds it, lets the test set its fields, then loads the named scene and steps twice, the same
 * two frames ClickAndLoad allows, so the scene has started; its Dispose fails a test if any script
 * reported an error. MenuTests builds ButtonSceneChanger buttons and the chapter-select grid in
 * code, drives them with clicks, simulated presses and keys, and checks the loaded level name and
 * Game Data afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The menus' host: the first scene's Game Data (kept across loads), then each scene loaded by name as the engine does.
public abstract class MenuHost : HostTest
{
	/// <summary>
	/// The Game Data component from the last Boot, read after scene loads because it is kept across
	/// them.
	/// </summary>
	protected GameData data;

	// No script may have thrown along the way.
	public override void Dispose()
	{
		// Checked first, before the engine is reset.
		Assert.Empty(Engine.Errors);
		base.Dispose();
	}

	protected static GameObject Label(string name, GameObject parent = null) { return Add<tk2dTextMesh>(Obj(name, parent: parent)).gameObject; }
	protected static GameObject Sprite(string name, GameObject parent = null) { return Add<tk2dSprite>(Obj(name, parent: parent)).gameObject; }
	protected static string SpriteName(GameObject go) { return go.GetComponent<tk2dSprite>().spriteName; }
	/// <summary>
	/// The scene currently loaded, used to see where a click led.
	/// </summary>
	protected static string Level { get { return Application.loadedLevelName; } }

	// A new start within the test (the last one threw nothing).
	protected static void Again()
	{
		Assert.Empty(Engine.Errors);
		Engine.Reset();
	}

	/// <summary>
	/// Registers the builder under the scene name, so LoadLevel can build it, then prepares Game
	/// Data and loads the scene.
	/// </summary>
	protected void Boot(string scene, Action builder, Action<GameData> set = null)
	{
		Engine.RegisterScene(scene, builder);
		// Game Data exists and set runs before LoadLevel, so the scene's scripts read the test's
		// values when they start.
		data = Build(Scenes.GameData).GetComponent<GameData>();
		if (set != null) set(data);
		Application.LoadLevel(scene);
		Engine.Step();
		Engine.Step();
	}

	// A click that changes the scene: the load comes at the end of the next frame, the new scene starts in the one after.
	protected static void ClickAndLoad(GameObject go)
	{
		Click(go);
		Engine.Step();
		Engine.Step();
	}
}

// RBRMainMenu and the other menus' scene changes, RBRChapterSelect, RBREndlessSelect.
public class MenuTests : MenuHost
{
	/// <summary>
	/// Naming the object after its target lets tests find a button by where it leads; targets that
	/// are not scene names, such as Story, PrevScene and Power, are expected to act differently.
	/// </summary>
	static GameObject Changer(string target, bool saveAsPrevious = false, int hideBefore = 0)
	{
		return Add<ButtonSceneChanger>(Obj(target), b => { b.targetScene = target; b.saveCurrentAsPrevious = saveAsPrevious; b.hideBeforeThisProgression = hideBefore; }).gameObject;
	}

	/// <summary>
	/// Story with progression 0 is expected to reach RBRLoading, and with progression 1
	/// RBRChapterSelect; both clear isEndless and show a tiled background clone with one of the two
	/// registered materials.
	/// </summary>
	[Fact]
	public void StoryStartsTheIntroOnANewGameElseChapterSelectUnderTheScrollingOverlay()
	{
		foreach (int progression in new[] { 0, 1 })
		{
			Again();
			UnityEngine.Random.seed = progression;	// seeds 0 and 1 pick the two backgrounds
			Material bg1 = new Material("bg1"), bg2 = new Material("bg2");
			Engine.RegisterResource("material_bg_1", bg1);
			Engine.RegisterResource("material_bg_2", bg2);
			// The resource gets its Renderer and TiledBG here, so the clone made on Story's click
			// has both.
			GameObject tiled = Engine.Resource("tiledBG");
			Add<Renderer>(tiled);
			Add<TiledBG>(tiled);
			Boot("RBRMainMenu", () => Changer("Story"), d => { d.progression = progression; d.isEndless = true; });

			Click(GameObject.Find("Story"));
			Material shown = GameObject.Find("tiledBG(Clone)").renderer.material;
			Assert.True(shown == bg1 || shown == bg2);
			Engine.Step();
			Vector2 offset = shown.GetTextureOffset("_MainTex");
			// Checked one step after the click: x scrolls forward in both, y rises for bg1 and
			// falls for bg2.
			Assert.True(offset.x > 0 && (shown == bg1 ? offset.y > 0 : offset.y < 0));
			Assert.Equal(progression == 0 ? "RBRLoading" : "RBRChapterSelect", Level);
			Assert.True(data != null && !data.isEndless);
		}
	}

	[Fact]
	public void ButtonsGoToTheirScenesAndBackToTheRecordedOne()
	{
		// Trips from the main menu record previousScene as 1, and PrevScene returns there. Through
		// RBRShop, whose button saves the current scene as previous, the record becomes 3, and
		// Escape in the premium shop returns to RBRShop.
		Engine.RegisterScene("RBRPremiumShop", () => Changer("PrevScene"));
		Engine.RegisterScene("RBRShop", () => Changer("RBRPremiumShop", saveAsPrevious: true));
		Boot("RBRMainMenu", () => { Changer("RBRPremiumShop"); Changer("RBRShop"); }, d => d.previousScene = 5);

		ClickAndLoad(GameObject.Find("RBRPremiumShop"));
		Assert.Equal("RBRPremiumShop", Level);
		Assert.Equal(1, data.previousScene);
		ClickAndLoad(GameObject.Find("PrevScene"));
		Assert.Equal("RBRMainMenu", Level);

		ClickAndLoad(GameObject.Find("RBRShop"));
		ClickAndLoad(GameObject.Find("RBRPremiumShop"));
		Assert.Equal(3, data.previousScene);
		// Escape is held for one step, then a further step lets the load complete.
		Input.SetKey(KeyCode.Escape, true);
		Engine.Step();
		Input.SetKey(KeyCode.Escape, false);
		Engine.Step();
		Assert.Equal("RBRShop", Level);
	}

	[Fact]
	public void LeavingOptionsSavesThemLeavingAnotherMenuDoesNot()
	{
		Engine.RegisterScene("RBROptions", () => Changer("RBRMainMenu"));
		Boot("RBRMainMenu", () => Changer("RBROptions"));
		data.sensitivity = 3;
		ClickAndLoad(GameObject.Find("RBROptions"));
		// Leaving the main menu wrote nothing, although sensitivity had changed.
		Assert.False(PlayerPrefs.HasKey("sensitivity"));

		data.musicIsOn = false;
		ClickAndLoad(GameObject.Find("RBRMainMenu"));
		// Restart keeps this test's preferences file, so the new Game Data reads what leaving the
		// options wrote.
		Restart();
		GameData saved = Build(Scenes.GameData).GetComponent<GameData>();
		Assert.False(saved.musicIsOn);
		Assert.Equal(3, saved.sensitivity);
	}

	[Fact]
	public void PowerQuitsOnClickOrBackAndIsHiddenInTheEditor()
	{
		GameObject power = null;
		// Set before Boot, so the Power button sees the editor flag when the scene starts and is
		// hidden.
		Engine.IsEditor = true;
		Boot("RBRMainMenu", () => power = Changer("Power"));
		Assert.False(power.active);

		Again();
		Boot("RBRMainMenu", () => power = Changer("Power"));
		Click(power);
		Assert.True(Engine.QuitRequested);

		Again();
		Boot("RBRMainMenu", () => power = Changer("Power"));
		// One step with no input first, to show that nothing quits on its own.
		Engine.Step();
		Assert.False(Engine.QuitRequested);
		Input.SetKey(KeyCode.Escape, true);
		Engine.Step();
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void HiddenButtonsWaitForTheirProgressionAndTheShopBadgeShowsNewItems()
	{
		// Progression 14 with item 12 not new, then 15 with it new. The badge is built in the
		// opposite state to the expected one, so its final state shows that ShopSprite set it from
		// newItems[12].
		foreach (bool reached in new[] { false, true })
		{
			Again();
			GameObject endless = null, badge = null;
			Boot("RBRMainMenu", () =>
			{
				endless = Changer("RBREndlessSelect", hideBefore: 15);
				GameObject shop = Changer("RBRShop");
				badge = Obj("New", parent: shop);
				badge.active = reached == false;
				Add<ShopSprite>(shop, s => s.spriteNew = badge);
			}, d => { d.progression = reached ? 15 : 14; d.newItems[12] = reached; });
			Assert.Equal(reached, endless.active);
			Assert.Equal(reached, badge.active);
		}
	}

	// ---- RBRChapterSelect ----

	ChapterSelectController select;
	/// <summary>
	/// Objects from the chapter-select build; stages maps each stage button's name,
	/// Stage&lt;level&gt;-&lt;stage&gt;, to its button.
	/// </summary>
	GameObject baseRow, chapterRow, levelStars;
	GameObject[] chapterButtons = new GameObject[3], chapterStars = new GameObject[3];
	readonly Dictionary<string, ButtonStageSelect> stages = new Dictionary<string, ButtonStageSelect>();

	/// <summary>
	/// Builds chapter select: a Base row whose y tells the chapter strip (0) from the stage grid
	/// (800), holding a Chapters row whose x scrolls 300 per chapter, three chapter buttons, a
	/// level star label, a 3-by-5 stage grid and a Back button.
	/// </summary>
	void ChapterSelect()
	{
		GameObject root = Obj("ChapterSelect");
		baseRow = Add<TweenPosition>(Obj("Base", parent: root)).gameObject;
		chapterRow = Add<TweenPosition>(Obj("Chapters", parent: baseRow)).gameObject;
		levelStars = Label("LevelStars", baseRow);
		for (int i = 0; i < 3; i++)
		{
			int n = i + 1;
			GameObject b = chapterButtons[i] = Obj("Chapter" + n, parent: chapterRow);
			chapterStars[i] = Label("Stars", b);
			Add<ButtonChapterSelect>(b, c => { c.root = root; c.buttonBase = baseRow; c.chapter = n; c.sprite = Sprite("Sprite", b); c.padlock = Obj("Padlock", parent: b); });
		}
		select = Add<ChapterSelectController>(root, c => { c.chapterButtonsBase = baseRow; c.chapterButtonsChapter = chapterRow; c.starsAmts = chapterStars; c.starsAmtLevel = levelStars; });
		for (int l = 1; l <= 3; l++)
			for (int s = 1; s <= 5; s++)
			{
				GameObject b = Obj("Stage" + l + "-" + s, parent: baseRow);
				int level = l, stage = s;
				stages[b.name] = Add<ButtonStageSelect>(b, c =>
				{
					c.root = root; c.level = level; c.stage = stage; c.label = Label("Label", b); c.padlock = Obj("Padlock", parent: b);
					c.stars = new[] { Obj("Star1", parent: b), Obj("Star2", parent: b), Obj("Star3", parent: b) };
				});
			}
		Add<ButtonLevelSelectBack>(Obj("Back"), b => { b.root = root; b.buttonBase = baseRow; });
	}

	// A press on a chapter button, released dx pixels to the side.
	void Drag(int chapter, float dx)
	{
		Input.SetMousePosition(new Vector3(240, 400, 0));
		chapterButtons[chapter - 1].SendMessage("OnPress", true);
		Input.SetMousePosition(new Vector3(240 + dx, 400, 0));
		chapterButtons[chapter - 1].SendMessage("OnPress", false);
		// 0.6 seconds let the row tweens settle before positions are read.
		Engine.Run(0.6f);
	}

	/// <summary>
	/// Open means padlock hidden and label shown.
	/// </summary>
	bool Open(string stage) { return !stages[stage].padlock.active && stages[stage].label.active; }

	[Fact]
	public void ChapterSelectShowsLocksAndStarsSwipesAndOpensAnUnlockedChapter()
	{
		// Chapter totals 5, 1 and 2 of 45 mean indexes 1 and 15 (3+2) count for chapter 1, 16 for
		// chapter 2 and 45 for chapter 3; at progression 20 chapter 3 is locked and darkened to
		// red 0.25.
		Boot("RBRChapterSelect", ChapterSelect, d => { d.progression = 20; d.starSystem[1] = 3; d.starSystem[15] = 2; d.starSystem[16] = 1; d.starSystem[45] = 2; });
		Assert.Equal(new[] { "5/45", "1/45", "2/45" }, Array.ConvertAll(chapterStars, Shown));
		Assert.Equal("5/45", Shown(levelStars));
		bool[] padlocks = Array.ConvertAll(chapterButtons, b => b.GetComponent<ButtonChapterSelect>().padlock.active);
		Assert.Equal(new[] { false, false, true }, padlocks);
		Assert.Equal(0.25f, chapterButtons[2].GetComponent<ButtonChapterSelect>().sprite.GetComponent<tk2dSprite>().color.r);
		Assert.Equal(1f, chapterButtons[1].GetComponent<ButtonChapterSelect>().sprite.GetComponent<tk2dSprite>().color.r);
		Assert.Equal(0f, baseRow.transform.localPosition.y);

		Drag(1, -11);
		Assert.Equal(-300f, chapterRow.transform.localPosition.x);
		Drag(2, -11);
		Assert.Equal(-600f, chapterRow.transform.localPosition.x);
		// The drag threshold lies between 10 and 11 pixels: at 10 the press is a tap, and on
		// locked chapter 3 it opens nothing, while 11 swipes back to chapter 2.
		Drag(3, 10);
		Assert.Equal(0f, baseRow.transform.localPosition.y);
		Drag(3, 11);
		Assert.Equal(2, select.chapterHighlighted);
		Assert.Equal(-300f, chapterRow.transform.localPosition.x);

		// A press with no movement on an unlocked chapter opens its stage grid.
		Drag(2, 0);
		Assert.Equal(800f, baseRow.transform.localPosition.y);
		Assert.Equal("1/45", Shown(levelStars));
		Assert.True(Open("Stage1-1") && Open("Stage1-5") && Open("Stage2-1") && !Open("Stage2-2"));
		Assert.True(stages["Stage1-1"].stars[0].active && !stages["Stage1-1"].stars[1].active);
	}

	[Fact]
	public void OpenStagesLeadToTheIntroACutsceneOrTheLoadoutAndLockedOnesDoNothing()
	{
		// Cases are (chapter, stage button, scene, cutsceneNum). At progression 44 every listed
		// stage leads somewhere: the game's first stage to RBRLoading, four to cutscenes 1 to 4,
		// others to RBRLoadout, each copying chapter, level and stage into Game Data and clearing
		// isEndless.
		var cases = new[] { (1, "Stage1-1", "RBRLoading", 0), (1, "Stage1-2", "RBRCutscene", 1), (2, "Stage1-1", "RBRCutscene", 2), (3, "Stage1-1", "RBRCutscene", 3),
			(3, "Stage3-5", "RBRCutscene", 4), (2, "Stage1-3", "RBRLoadout", 0), (1, "Stage3-5", "RBRLoadout", 0) };
		foreach (var (chapter, stage, scene, cutscene) in cases)
		{
			Again();
			Boot("RBRChapterSelect", ChapterSelect, d => { d.progression = 44; d.chapter = chapter; d.previousScene = 8; d.isEndless = true; });
			Click(stages[stage].gameObject);
			Engine.Step();
			Assert.Equal(scene, Level);
			Assert.Equal((chapter, stages[stage].level, stages[stage].stage, false, cutscene), (data.chapter, data.level, data.stage, data.isEndless, data.cutsceneNum));
		}

		Again();
		// At progression 5 Stage2-2 is locked, so the click leaves both scene and level unchanged.
		Boot("RBRChapterSelect", ChapterSelect, d => { d.progression = 5; d.previousScene = 8; });
		Click(stages["Stage2-2"].gameObject);
		Engine.Step();
		Assert.Equal("RBRChapterSelect", Level);
		Assert.Equal(1, data.level);
	}

	[Fact]
	public void BackLeavesTheStageGridThenGoesToTheMainMenu()
	{
		// A chapter already set in Game Data opens its grid on start; the first Back returns to
		// the chapter strip, the second to the main menu.
		Boot("RBRChapterSelect", ChapterSelect, d => { d.progression = 20; d.chapter = 2; d.previousScene = 8; });
		Engine.Run(0.2f);
		Assert.Equal(800f, baseRow.transform.localPosition.y);
		Assert.Equal(-300f, chapterRow.transform.localPosition.x);
		Assert.True(Open("Stage2-1") && !Open("Stage2-2"));

		Click(GameObject.Find("Back"));
		Engine.Run(0.6f);
		Assert.Equal(0f, baseRow.transform.localPosition.y);
		Click(GameObject.Find("Back"));
		Engine.Step();
		Assert.Equal("RBRMainMenu", Level);
	}

	// ---- RBREndlessSelect ----

	[Fact]
	public void EndlessChaptersOpenByProgressionShowTheirRecordsAndStartARun()
	{
		// At progression 30 chapters 1 and 2 are open and 3 is locked at half red; records show
		// with one decimal and "m", 0.0m when none. The locked chapter ignores clicks, and chapter
		// 2 starts an endless run at level 3, stage 1 via RBRLoadout.
		GameObject[] buttons = new GameObject[3], sprites = new GameObject[3], padlocks = new GameObject[3], labels = new GameObject[3];
		Boot("RBREndlessSelect", () =>
		{
			GameObject root = Obj("Endless");
			for (int i = 0; i < 3; i++)
			{
				int n = i + 1;
				buttons[i] = Obj("Chapter" + n, parent: root);
				sprites[i] = Sprite("Sprite", buttons[i]);
				padlocks[i] = Obj("Padlock", parent: buttons[i]);
				labels[i] = Label("Record", buttons[i]);
				Add<ButtonEndlessSelect>(buttons[i], b => { b.endlessChapter = n; b.labelHighScore = labels[n - 1]; });
			}
			Add<EndlessController>(root, c => { c.buttonSelection = buttons; c.buttonSprite = sprites; c.buttonPadlock = padlocks; });
		}, d => { d.progression = 30; d.endlessRecord1 = 87.5f; d.endlessRecord2 = 12; });

		Assert.Equal(new[] { "87.5m", "12.0m", "0.0m" }, Array.ConvertAll(labels, Shown));
		Assert.Equal(new[] { false, false, true }, Array.ConvertAll(padlocks, p => p.active));
		Assert.Equal(0.5f, sprites[2].GetComponent<tk2dSprite>().color.r);
		Click(buttons[2]);
		Engine.Step();
		Assert.Equal("RBREndlessSelect", Level);
		Assert.False(data.isEndless);

		Click(buttons[1]);
		Engine.Step();
		Assert.Equal("RBRLoadout", Level);
		Assert.Equal((2, 3, 1, true), (data.chapter, data.level, data.stage, data.isEndless));
	}
}
