/*
 * Tests the options scene and how Game Data persists. OpenOptions builds Game Data as the first
 * scene would, registers an options scene whose buttons each have a sprite child and a label
 * child, loads it and steps twice, after which the fields hold the scene's objects. Persistence
 * tests call Restart, which resets the engine but keeps this test's preferences file, then build a
 * fresh Game Data that must read the saved values back.
 */
using UnityEngine;
using Xunit;

// The options scene and what the Game Data object keeps across starts: options, inventory and progress.
public class OptionsTests : HostTest
{
	GameObject music, sound, control, cam, up, down, sensitivity, controls, reverse, leave;
	GameObject[] boxes;

	/// <summary>
	/// Looked up afresh on each call, so it also finds the new object after a restart.
	/// </summary>
	static GameData Data() { return GameObject.FindGameObjectWithTag("Game Data").GetComponent<GameData>(); }
	static string SpriteOf(GameObject button) { return button.GetComponentsInChildren<tk2dSprite>()[0].spriteName; }
	static string LabelOf(GameObject button) { return button.GetComponentsInChildren<tk2dTextMesh>()[0].shownText; }

	// A button with a sprite and a label below it, as the option buttons' fields want them.
	static GameObject Button<T>(string name, System.Action<T, GameObject, GameObject> set) where T : MonoBehaviour
	{
		// Sprite and label are children of b, which SpriteOf and LabelOf rely on; set wires them
		// to fields that differ per button type.
		GameObject b = Obj(name), s = Obj(name + " sprite", "Untagged", b), l = Obj(name + " label", "Untagged", b);
		Add<tk2dSprite>(s);
		Add<tk2dTextMesh>(l);
		set(Add<T>(b), s, l);
		return b;
	}

	UICheckbox Box(string function)
	{
		// Each checkbox is a child of the Control types object and reports its function name to
		// it.
		return Add<UICheckbox>(Obj(function, "Untagged", controls), c => { c.eventReceiver = controls; c.functionName = function; });
	}

	// The game starts (the Game Data object of the first scene), then the player opens the options.
	void OpenOptions()
	{
		// Game Data is built before the options scene loads, so the buttons read its values when
		// they start.
		Engine.Build(() => Scenes.GameData());
		Engine.RegisterScene("RBROptions", () =>
		{
			music = Button<ButtonOptionsMusic>("Music", (b, s, l) => b.sprite = s);
			sound = Button<ButtonOptionsSound>("Sound", (b, s, l) => b.sprite = s);
			control = Button<ButtonOptionsControl>("Control", (b, s, l) => { b.buttonSprite = s; b.label = l; });
			cam = Button<ButtonOptionsCamera>("Camera", (b, s, l) => { b.buttonSprite = s; b.label = l; });
			sensitivity = Obj("Sensitivity");
			Add<tk2dTextMesh>(sensitivity);
			up = Obj("Up");
			Add<ButtonOptionsSensitivityUp>(up, b => b.label = sensitivity);
			down = Obj("Down");
			Add<ButtonOptionsSensitivityDown>(down, b => b.label = sensitivity);
			controls = Obj("Control types");
			// controls must exist before Box is called, since every box is parented to it.
			boxes = new[] { Box("OnControl1").gameObject, Box("OnControl2").gameObject, Box("OnControl3").gameObject };
			reverse = Box("OnReverse").gameObject;
			Add<ControlTypeController>(controls, c => c.controlTypes = boxes);
			leave = Obj("Back");
			Add<ButtonSceneChanger>(leave, b => b.targetScene = "RBRMainMenu");
		});
		Application.LoadLevel("RBROptions");
		Engine.Step();
		Engine.Step();
	}

	[Fact]
	public void MusicAndSoundClicksToggleTheFlagTheVolumeAndTheSprite()
	{
		OpenOptions();
		Assert.Equal("button_music", SpriteOf(music));
		Assert.Equal("button_sound", SpriteOf(sound));

		Click(music);
		Assert.False(Data().musicIsOn);
		Assert.Equal(0f, AudioController.GetCategoryVolume("Music"));
		Assert.Equal("button_music_off", SpriteOf(music));
		Assert.Equal(1f, AudioController.GetCategoryVolume("Sound"));
		Click(music);
		Assert.True(Data().musicIsOn);
		Assert.Equal(1f, AudioController.GetCategoryVolume("Music"));
		Assert.Equal("button_music", SpriteOf(music));

		Click(sound);
		Assert.False(Data().soundIsOn);
		Assert.Equal(0f, AudioController.GetCategoryVolume("Sound"));
		Assert.Equal("button_sound_off", SpriteOf(sound));
		Assert.True(Data().musicIsOn);
	}

	[Fact]
	public void ControlCameraAndSensitivityButtonsStepWithinTheirRanges()
	{
		OpenOptions();
		Assert.Equal("Tilt", LabelOf(control));
		Assert.Equal("Static", LabelOf(cam));
		Assert.Equal("2", Shown(sensitivity));

		Click(control);
		Assert.Equal(1, Data().controlType);
		Assert.Equal("Tap", LabelOf(control));
		Assert.Equal("button_tap", SpriteOf(control));
		Click(control);
		Assert.Equal(0, Data().controlType);
		Assert.Equal("button_tilt", SpriteOf(control));
		Click(cam);
		Assert.Equal(1, Data().cameraType);
		Assert.Equal("Dynamic", LabelOf(cam));
		Assert.Equal("button_dynamic", SpriteOf(cam));
		Click(cam);
		Assert.Equal("Static", LabelOf(cam));

		Click(up);
		Click(up);
		Assert.Equal(3, Data().sensitivity);
		Assert.Equal("3", Shown(sensitivity));
		for (int i = 0; i < 3; i++) Click(down);
		Assert.Equal(1, Data().sensitivity);
		Assert.Equal("1", Shown(sensitivity));
	}

	[Fact]
	public void ControlTypeCheckboxesTickTheSavedTypeAndSetControlTypeAndReverse()
	{
		OpenOptions();
		Assert.True(boxes[0].GetComponent<UICheckbox>().isChecked);
		Assert.False(boxes[1].GetComponent<UICheckbox>().isChecked || boxes[2].GetComponent<UICheckbox>().isChecked);

		Click(boxes[2]);
		Assert.Equal(2, Data().controlType);
		// The Tilt/Tap button toggles only between its own two types.
		Click(control);
		Assert.Equal(2, Data().controlType);
		Click(reverse);
		Assert.True(Data().reverse);
		Click(reverse);
		Assert.False(Data().reverse);
		// Checked here because HostTest's Dispose does not check errors.
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LeavingTheOptionsSavesThemAndANewStartShowsThemAgain()
	{
		OpenOptions();
		Click(music);
		Click(cam);
		Click(up);
		Click(boxes[1]);
		Click(reverse);
		Click(leave);
		Engine.Step();
		Assert.Equal("RBRMainMenu", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);

		Restart();
		// Before Game Data is built again, music volume is back at 1, so the 0 seen later comes
		// from the saved options.
		Assert.Equal(1f, AudioController.GetCategoryVolume("Music"));
		OpenOptions();
		GameData data = Data();
		Assert.False(data.musicIsOn);
		Assert.Equal(0f, AudioController.GetCategoryVolume("Music"));
		Assert.Equal("button_music_off", SpriteOf(music));
		Assert.Equal(1f, AudioController.GetCategoryVolume("Sound"));
		Assert.Equal("Dynamic", LabelOf(cam));
		Assert.Equal("3", Shown(sensitivity));
		Assert.Equal(1, data.controlType);
		Assert.Equal("Tap", LabelOf(control));
		Assert.True(boxes[1].GetComponent<UICheckbox>().isChecked);
		Assert.False(boxes[0].GetComponent<UICheckbox>().isChecked);
		Assert.True(data.reverse);
	}

	[Fact]
	public void SavedInventoryAndProgressComeBackOnANewStart()
	{
		Engine.Build(() => Scenes.GameData());
		GameData data = Data();
		data.gold = 1234; data.cash = 7; data.debt = 2.98f; data.weapon = 6;
		data.weaponLevels[1] = 2; data.upgradeLevels[3] = 2; data.newItems[12] = true; data.promoUsed[1] = true;
		data.progression = 17; data.starSystem[17] = 3; data.chapterCashGiven[0] = true;
		data.zombiesKilled = 250; data.powerUpCollected = 9; data.endlessRecord2 = 123.4f;
		data.SaveInventory();
		data.SaveProgress();

		Restart();
		Engine.Build(() => Scenes.GameData());
		data = Data();
		Assert.Equal(new[] { 1234, 7, 6, 17, 250, 9 }, new[] { data.gold, data.cash, data.weapon, data.progression, data.zombiesKilled, data.powerUpCollected });
		Assert.Equal(2.98f, data.debt);
		Assert.Equal(new[] { 1, 2, 0, 0 }, data.weaponLevels);
		Assert.Equal(new[] { 1, 1, 0, 2, 0, 0, 0, 0, 0 }, data.upgradeLevels);
		Assert.True(data.newItems[12] && data.promoUsed[1] && data.chapterCashGiven[0]);
		Assert.False(data.newItems[11] || data.promoUsed[0] || data.chapterCashGiven[1]);
		Assert.Equal(3, data.starSystem[17]);
		Assert.Equal(123.4f, data.endlessRecord2);
		Assert.Equal(0f, data.endlessRecord1);
	}
}
