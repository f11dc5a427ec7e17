/*
 * Builds the diary scene over a saved "progression" value and checks its three tabs by clicking
 * them. The records tab shows kills, power-ups and endless distances, while the zombie and
 * power-up tabs show a photo, a name, a description and a highlight. Other cases check which
 * entries each progression unlocks. Every scene is made by Diary, which saves the progression
 * before building, and a Restart comes before a second scene in the same case.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// RBRDiary: the records, zombies and power-ups tabs, and the entries that open with the saved progression.
public class DiaryTests : HostTest
{
	/// <summary>
	/// These are the progressions at which each entry opens, in entry order: zombie entries 9 and
	/// 10 both open at 30, the first five power-ups at 3, and the last three at 20.
	/// </summary>
	static readonly int[] zombieUnlocks = { 0, 2, 3, 5, 15, 17, 20, 24, 30, 30, 31, 33, 37 }, powerUpUnlocks = { 3, 3, 3, 3, 3, 10, 10, 10, 20, 20, 20 };
	/// <summary>
	/// Diary and Entries fill these, so they hold the objects of the latest scene; tabs 0, 1 and 2
	/// are the zombies, power-ups and records tabs.
	/// </summary>
	readonly GameObject[] tabs = new GameObject[3], zombies = new GameObject[13], powerUps = new GameObject[11];
	DiaryMainController diary;

	// The scene as the engine loads it, over the saved progress; Start runs at the first step.
	void Diary(int progression)
	{
		// Saved ahead of Build so the value is already stored when the scene reads it.
		PlayerPrefs.SetInt("progression", progression);
		diary = Build(() =>
		{
			Scenes.GameData();
			for (int i = 0; i < 3; i++) Add<ButtonDiaryTab>(tabs[i] = Obj("Tab" + i), t => t.tabNumber = i);
			Entries<DiaryZombieController>("zombieOption", zombies, 0);
			Entries<DiaryPowerUpController>("powerUpOption", powerUps, 1);
			GameObject values = Obj("Record Values");
			return Add<DiaryMainController>(Obj("Diary Controller"), d =>
			{
				d.cameraZombie = Add<Camera>(Obj("Camera Zombie")).gameObject;
				d.cameraPowerUp = Add<Camera>(Obj("Camera PowerUp")).gameObject;
				d.diaryFrame = Sprite("Frame");
				d.diaryZombiePhoto = Sprite("Zombie Photo");
				d.diaryPowerUpPhoto = Sprite("PowerUp Photo");
				d.labelDesc = Text("Description");
				d.recordLabel = Text("Record Captions");
				d.recordValue = values;
				d.labelZombiesKilled = Text("Zombies Killed", values);
				d.labelPowerUpCollected = Text("PowerUps Collected", values);
				d.labelEndlessRecord1 = Text("Endless 1", values);
				d.labelEndlessRecord2 = Text("Endless 2", values);
				d.labelEndlessRecord3 = Text("Endless 3", values);
			});
		});
		Engine.Step();
	}

	/// <summary>
	/// Makes one list object, named name + "List", with child entries name1, name2 and so on. Each
	/// entry gets a ButtonDiarySelection with the given entry type (0 zombie, 1 power-up), its
	/// 1-based number, a label and a highlight child. The list controller T is added once all the
	/// entries exist.
	/// </summary>
	static void Entries<T>(string name, GameObject[] entries, int type) where T : Component
	{
		GameObject list = Obj(name + "List");
		for (int i = 0; i < entries.Length; i++)
		{
			GameObject entry = entries[i] = Obj(name + (i + 1), "Untagged", list);
			Add<ButtonDiarySelection>(entry, b =>
			{
				b.entryType = type;
				b.entryNumber = i + 1;
				b.label = Text("Label", entry);
				b.highlight = Obj("Highlight", "Untagged", entry);
			});
		}
		Add<T>(list);
	}

	static GameObject Sprite(string name) { return Add<tk2dSprite>(Obj(name)).gameObject; }
	static GameObject Text(string name, GameObject parent = null) { return Add<tk2dTextMesh>(Obj(name, "Untagged", parent)).gameObject; }
	static string Photo(GameObject photo) { return photo.GetComponent<tk2dSprite>().spriteName; }
	/// <summary>
	/// Indices count across both lists, zombies first: zombie i gives i and power-up i gives 13 +
	/// i, so a highlighted first power-up reports 13.
	/// </summary>
	int[] Highlighted() { return zombies.Concat(powerUps).Select((e, i) => e.GetComponent<ButtonDiarySelection>().highlight.active ? i : -1).Where(i => i >= 0).ToArray(); }

	void AssertShowing(bool zombieTab, bool powerUpTab)
	{
		// Neither entry tab means the records tab.
		bool records = !zombieTab && !powerUpTab;
		// On an entry tab its camera and photo show, along with the description; on the records
		// tab the captions and values show instead. The expected and actual arrays line up item by
		// item.
		Assert.Equal(new[] { zombieTab, zombieTab, powerUpTab, powerUpTab, !records, records, records },
			new[] { diary.cameraZombie.active, diary.diaryZombiePhoto.active, diary.cameraPowerUp.active, diary.diaryPowerUpPhoto.active,
				diary.labelDesc.active, diary.recordLabel.active, diary.labelZombiesKilled.active });
		Assert.Equal(records ? "diary_frame_blank" : "diary_frame", Photo(diary.diaryFrame));
	}

	[Fact]
	public void RecordsTabIsTheDefaultAndShowsKillsPowerUpsAndEndlessRecords()
	{
		PlayerPrefs.SetInt("zombiesKilled", 1234);
		PlayerPrefs.SetInt("powerUpCollected", 56);
		PlayerPrefs.SetFloat("endlessRecord1", 1523.46f);
		PlayerPrefs.SetFloat("endlessRecord3", 88.04f);
		Diary(5);
		AssertShowing(false, false);
		// Distances show with one decimal and "m": 1523.46 gives "1523.5m" and 88.04 gives
		// "88.0m". The unset endlessRecord2 reads 0 and gives "0.0m".
		Assert.Equal(new[] { "1234", "56", "1523.5m", "0.0m", "88.0m" }, new[] { diary.labelZombiesKilled, diary.labelPowerUpCollected,
			diary.labelEndlessRecord1, diary.labelEndlessRecord2, diary.labelEndlessRecord3 }.Select(Shown));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ZombiesTabShowsTheFirstEntryAndTheEntryNamesThenRecordsComeBack()
	{
		Diary(5);
		Click(tabs[0]);
		AssertShowing(true, false);
		Assert.Equal("zombie_diary_1", Photo(diary.diaryZombiePhoto));
		Assert.StartsWith("Walker\nThe common zombie", Shown(diary.labelDesc));
		Assert.Equal(new[] { 0 }, Highlighted());
		Assert.Equal("Type 21", Shown(zombies[2].GetComponent<ButtonDiarySelection>().label));
		Assert.Equal("Type 53", Shown(zombies[12].GetComponent<ButtonDiarySelection>().label));
		Assert.Equal("Distraction", Shown(powerUps[5].GetComponent<ButtonDiarySelection>().label));

		// After picking entry 4, clicking the zombies tab again keeps entry 4 on show instead of
		// going back to the first.
		Click(zombies[3]);
		Click(tabs[0]);
		Assert.Equal("zombie_diary_4", Photo(diary.diaryZombiePhoto));
		Click(tabs[2]);
		AssertShowing(false, false);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PowerUpsTabOpensOnlyFromProgression3()
	{
		// Progression 2 is below the power-ups tab's unlock of 3, so the click leaves the records
		// showing.
		Diary(2);
		Click(tabs[1]);
		AssertShowing(false, false);

		Restart();
		Diary(3);
		Click(tabs[1]);
		AssertShowing(false, true);
		Assert.Equal("upgrade1_1", Photo(diary.diaryPowerUpPhoto));
		Assert.StartsWith("Health\nRestores 20 health", Shown(diary.labelDesc));
		Assert.Equal(new[] { 13 }, Highlighted());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EntriesOpenOnceTheProgressionReachesTheirUnlockValue()
	{
		// Each progression from 0 to one past the highest unlock, 37, gets a fresh scene. At p = 4
		// the fourth zombie entry (unlock 5) is hidden, and at p = 5 it shows.
		for (int p = 0; p <= 38; p++)
		{
			Restart();
			Diary(p);
			Assert.Equal(zombieUnlocks.Select(u => p >= u), zombies.Select(e => e.active));
			Assert.Equal(powerUpUnlocks.Select(u => p >= u), powerUps.Select(e => e.active));
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SelectingAnEntryShowsItsPictureNameAndDescriptionAndTheHighlight()
	{
		string[] zombieNames = { "Walker", "Power-up Zombie", "Type 21", "Type 31", "Type 22", "Type 32", "Type 42", "Type 52", "Chapter 3 Walker", "Type 23", "Type 33", "Type 43", "Type 53" };
		string[] powerUpNames = { "Health", "Damage Boost", "Speed Boost", "Speed Boost II", "Speed Boost III", "Distraction", "Distraction II", "Distraction III", "Bomb", "Bomb II", "Bomb III" };
		string[] powerUpPhotos = { "upgrade1_1", "item_damage", "upgrade5_1", "upgrade5_2", "upgrade5_3", "upgrade6_1", "upgrade6_2", "upgrade6_3", "upgrade7_1", "upgrade7_2", "upgrade7_3" };
		// A progression of 37 opens every entry of both lists.
		Diary(37);
		Click(tabs[0]);
		// Going from the last entry back to the first makes every click move the highlight off a
		// different entry, so a highlight left on would show up as a second index.
		for (int i = 12; i >= 0; i--)
		{
			Click(zombies[i]);
			Assert.Equal("zombie_diary_" + (i + 1), Photo(diary.diaryZombiePhoto));
			Assert.StartsWith(zombieNames[i] + "\n", Shown(diary.labelDesc));
			Assert.Equal(new[] { i }, Highlighted());
		}

		Click(tabs[1]);
		for (int i = 10; i >= 0; i--)
		{
			Click(powerUps[i]);
			Assert.Equal(powerUpPhotos[i], Photo(diary.diaryPowerUpPhoto));
			Assert.StartsWith(powerUpNames[i] + "\n", Shown(diary.labelDesc));
			Assert.Equal(new[] { 13 + i }, Highlighted());
		}
		Assert.Empty(Engine.Errors);
	}
}
