using System;
using UnityEngine;

// The host's part: what the engine would load from the game's scenes and prefabs, built in code.
// Field objects lie on the slanted field (y = -z) seen from the camera above, so their colliders reach far along y.
public static class Scenes
{
	public static GameObject Obj(string name, string tag = "Untagged", GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}

	public static GameObject Sprite(string name, GameObject parent = null)
	{
		GameObject go = Obj(name, "Untagged", parent);
		go.AddComponent<tk2dSprite>();
		return go;
	}

	public static GameObject Label(string name, GameObject parent = null)
	{
		GameObject go = Obj(name, "Untagged", parent);
		go.AddComponent<tk2dTextMesh>();
		return go;
	}

	public static BoxCollider Box(GameObject go, float width, float depth)
	{
		return Add<BoxCollider>(go, b => b.size = new Vector3(width, 200, depth));
	}

	// A short-lived effect (flash, hit, floating number) that removes itself.
	public static GameObject Effect(GameObject prefab, float duration)
	{
		Add<FloatingObject>(prefab, f => { f.duration = duration; f.moveY = 1; f.soundEffect = ""; });
		prefab.AddComponent<tk2dTextMesh>();
		return prefab;
	}

	// The "Game Data" object of the first scene, kept across loads as the menu's first click keeps it.
	public static GameObject GameData()
	{
		GameObject go = Obj("Game Data", "Game Data");
		go.AddComponent<GameData>();
		go.AddComponent<WeaponData>();
		go.AddComponent<UnlockData>();
		go.AddComponent<NameData>();
		go.AddComponent<DiaryData>();
		UnityEngine.Object.DontDestroyOnLoad(go);
		return go;
	}

	// The scenes of a stage run and the prefabs their scripts load by Resources path.
	public static void RegisterRun()
	{
		Engine.RegisterScene("RBRLoading", Loading);
		Engine.RegisterScene("RBRGameplay", Gameplay);
		Engine.RegisterScene("RBRScore", Score);
		RegisterPrefabs();
	}

	// The first scene's Game Data (with what was saved), the stage chosen, and RBRLoading on its way as a menu click sends it.
	public static GameData StartStage(int chapter, int level, int stage)
	{
		RegisterRun();
		GameData data = null;
		Engine.Build(() => data = GameData().GetComponent<GameData>());
		data.chapter = chapter;
		data.level = level;
		data.stage = stage;
		Application.LoadLevel("RBRLoading");
		return data;
	}

	public static void Loading()
	{
		GameObject picture = Sprite("Loading Picture");
		Add<LoadingController>(Obj("Loading Screen"), l => l.objectsInScreen = new[] { picture });
		Obj("Analytics").AddComponent<AnalyticsManager>();
	}

	public static void Gameplay()
	{
		GameObject camera = Obj("Main Camera", "MainCamera");
		Add<Camera>(camera, c => c.orthographicSize = 130);
		camera.transform.position = new Vector3(0, 300, 0);
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		GameObject ui = Obj("UI Root", "UI Root");
		GameObject hud = Obj("HUD", "Untagged", ui);

		GameObject level = Obj("Level Controller", "Level Controller");
		GameObject dreamBlack = Sprite("Dream Black", ui);
		Add<AnimateAlpha>(dreamBlack, a => { a.duration = 1; a.alphaTo = 1; });
		Add<LevelController>(level, l => { l.dreamLayer = Sprite("Dream Layer", ui); l.dreamBlack = dreamBlack; });
		Add<ScoreCalculator>(level, s =>
		{
			s.floatingScore = Effect(Engine.Prefab("floatingScore"), 1);
			s.floatingMultiplier = new GameObject[5];
			for (int i = 0; i < 5; i++) s.floatingMultiplier[i] = Effect(Engine.Prefab("floatingMultiplier" + (i + 1)), 1);
			s.killComboAmt = new[] { 0, 5, 10, 20, 40, 70, 101 };
			s.killComboMultiplier = new[] { 1f, 1.2f, 1.5f, 2f, 2.5f, 3f };
			s.bonusMultiplierHealth = 10;
			s.bonusMultiplierPowerup = 50;
			s.bonusMultiplierCombo = 20;
			s.bonusMultiplierDistance = 1;
		});
		GameObject melee = Obj("Melee Button", "Untagged", hud);
		melee.AddComponent<ButtonMelee>();
		Add<PowerUpController>(level, p =>
		{
			p.powerUpSlots = new GameObject[3];
			p.powerUpButtons = new GameObject[3];
			p.powerUpSprites = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				int slot = i + 1;
				p.powerUpSlots[i] = Obj("Power-up Slot " + slot, "Untagged", hud);
				p.powerUpButtons[i] = Obj("Power-up Button " + slot, "Untagged", p.powerUpSlots[i]);
				Add<ButtonPowerUp>(p.powerUpButtons[i], b => b.slot = slot);
				p.powerUpSprites[i] = Sprite("Power-up Icon " + slot, p.powerUpButtons[i]);
			}
			p.melee = melee;
			p.effectItemGain = Effect(Engine.Prefab("effectItemGain"), 0.5f);
			p.textDoubleDamage = Label("Double Damage", hud);
			p.textDoubleDamage.AddComponent<AnimateScale>();
		});
		Add<EnemySpawner>(level, e =>
		{
			e.walkers = new GameObject[8];
			for (int i = 0; i < 8; i++) e.walkers[i] = Enemy<Enemy>(Engine.Prefab("walker" + (i + 1)), 5 + i % 4, 20 + 10 * (i / 4), 10);
			e.objPopUp = Engine.Prefab("popUp");
			Add<EnemyPopUp>(e.objPopUp, p => { p.deathTime = 1; p.objEnemy = e.walkers[0]; });
		});
		Add<GroundSpawner>(level, g =>
		{
			g.groundDistance = 240;
			g.objRiver = Engine.Prefab("river");
			g.objGrounds = new GameObject[9];
			for (int i = 0; i < 9; i++)
			{
				g.objGrounds[i] = Engine.Prefab("ground" + (i + 1));
				g.objGrounds[i].AddComponent<tk2dSprite>();
				g.objGrounds[i].AddComponent<GroundScroll>();
			}
		});
		GameObject pauseScreen = Obj("Pause Screen", "Untagged", ui);
		Add<ButtonGamePlayResume>(Obj("Resume", "Untagged", pauseScreen), b => b.pauseScreen = pauseScreen);
		Obj("Retry", "Untagged", pauseScreen).AddComponent<ButtonGamePlayRetry>();
		Obj("Return", "Untagged", pauseScreen).AddComponent<ButtonGamePlayReturn>();
		Add<ButtonSceneChanger>(Obj("Quit", "Untagged", pauseScreen), b => b.targetScene = "Quit");
		Add<UIController>(level, u =>
		{
			u.allUI = hud;
			u.ammo = Label("Ammo", hud);
			u.currency = Label("Currency", hud);
			u.screenBlink = Sprite("Screen Blink", ui);
			u.statusPortrait = Sprite("Status Portrait", hud);
			u.stageIndicator = Engine.Prefab("stageIndicator");
			Add<StageIndicator>(u.stageIndicator, s => s.stageLabel = Label("Stage Label", u.stageIndicator));
			u.pauseButton = Obj("Pause", "Untagged", hud);
			Add<ButtonGamePlayPause>(u.pauseButton, b => b.pauseScreen = pauseScreen);
			u.pauseScreen = pauseScreen;
			u.labelStage = Label("Stage", hud);
		});
		GameObject tutorial = Obj("Tutorial", "Untagged", ui);
		Add<TutorialController>(level, t =>
		{
			t.objTutorial = tutorial;
			t.spriteTutorials = new[] { Sprite("Tutorial Tilt", tutorial), Sprite("Tutorial Melee", tutorial) };
			t.labelTutorial = Label("Tutorial Text", tutorial);
		});

		GameObject player = Obj("Player", "Player Object");
		Box(player, 8, 8);
		Add<PlayerController>(player, p => p.playerPosition = 40);
		GameObject gun = Obj("Gun", "Untagged", player);
		gun.transform.localPosition = new Vector3(0, 5, -5);
		Add<PlayerFire>(player, f =>
		{
			f.objGun = gun;
			f.objMuzzleFlash = Effect(Engine.Prefab("muzzleFlash"), 0.05f);
			f.objMuzzleLight = Effect(Engine.Prefab("muzzleLight"), 0.05f);
			f.spriteMelee = Sprite("Melee Icon", melee);
			f.labelCooldown = Label("Melee Cooldown", melee);
			f.meleeFirePause = 0.5f;
		});
		Add<PlayerAnimation>(player, a =>
		{
			a.playerSprite = Obj("Player Sprite", "Untagged", player);
			a.playerSprite.AddComponent<tk2dAnimatedSprite>();
			a.weaponObj = Obj("Weapon", "Untagged", player);
			a.weaponSprite = Sprite("Weapon Sprite", a.weaponObj);
			a.cosmeticHeadgearObj = Obj("Headgear", "Untagged", player);
			a.cosmeticHeadgearSprite = Sprite("Headgear Sprite", a.cosmeticHeadgearObj);
		});

		for (int i = 1; i <= 5; i++)
		{
			int n = i;
			Add<HealthUI>(Sprite("Health " + n, hud), h => h.healthNum = n);
		}
		Add<DistanceIndicator>(Obj("Distance", "Untagged", hud), d =>
		{
			d.levelController = level;
			d.objPlayer = player;
			d.indicatorPoint = Sprite("Distance Point", hud);
			d.indicatorBar = Sprite("Distance Bar", hud);
			d.indicatorLabel = Label("Distance Label", hud);
		});
		Sprite("Multiplier Notice", hud).AddComponent<MultiplierNotice>();
		Obj("Fire", "Untagged", hud).AddComponent<ButtonGamePlayFire>();
		Obj("Reload", "Untagged", hud).AddComponent<ButtonGamePlayReload>();

		GameObject cloud = FieldItem<CloudController>(Engine.Prefab("cloud"), 0);
		Obj("Obstacle Spawner").AddComponent<ObstacleSpawner>();
		Add<CloudSpawner>(Obj("Cloud Spawner"), c => { c.objCloud = cloud; c.cloudCooldown = 20; });
		Add<FieldItemSpawner>(Obj("Field Item Spawner"), f =>
		{
			f.powerUpFood = new GameObject[6];
			f.powerUpDrink = new GameObject[6];
			for (int i = 1; i < 6; i++)
			{
				f.powerUpFood[i] = FieldItem<FieldItemController>(Engine.Prefab("food" + i), 8);
				f.powerUpDrink[i] = FieldItem<FieldItemController>(Engine.Prefab("drink" + i), 8);
			}
			f.objObstacle = new GameObject[11];
			for (int i = 1; i < 11; i++) f.objObstacle[i] = Obstacle(Engine.Prefab("fieldObstacle" + i), 10);
			f.objCosmetic = new GameObject[6];
			for (int i = 1; i < 6; i++) f.objCosmetic[i] = FieldItem<FieldItemController>(Engine.Prefab("cosmetic" + i), 0);
			f.objCloud = cloud;
			f.basementCart = Obstacle(Engine.Prefab("basementCart"), 10);
			f.powerUpCooldown = 30;
			f.obstCooldown = 60;
			f.cloudCooldown = 40;
			f.cosmeticCooldown = 80;
			f.basementCartCooldown = 50;
		});
	}

	public static void Score()
	{
		Obj("Analytics").AddComponent<AnalyticsManager>();
		Obj("Ads").AddComponent<AdsManager>();
		Obj("Social").AddComponent<SocialController>();
		GameObject root = Obj("UI Root", "UI Root");
		GameObject next = Obj("Next", "Untagged", root);
		Add<ButtonSceneChanger>(next, b => b.targetScene = "Next");
		GameObject social = Obj("Social Notification", "Untagged", root);
		GameObject stars = Obj("Star Diamond Notification", "Untagged", root);
		Add<ButtonFacebook>(Obj("Facebook", "Untagged", root));
		Add<ButtonTwitter>(Obj("Twitter", "Untagged", root));
		Add<ButtonSocialOkay>(Obj("Social Okay", "Untagged", social));
		Add<ButtonStarDiamondOkay>(Obj("Star Diamond Okay", "Untagged", stars));
		Add<ScoreScreenController>(Obj("Score Screen", "Untagged", root), s =>
		{
			s.labelScore = Label("Score", root);
			s.labelValues = new[] { Label("Value 1", root), Label("Value 2", root), Label("Value 3", root) };
			s.labelTitles = new[] { Label("Title 1", root), Label("Title 2", root), Label("Title 3", root) };
			s.labelDistance = Label("Distance", root);
			s.labelGainedGold = Label("Gained Gold", root);
			s.labelTotalGold = Label("Total Gold", root);
			s.illustration = Sprite("Illustration", root);
			s.socialNotification = social;
			s.socialText = Label("Social Text", social);
			s.starRewardNotification = stars;
			s.buttonNext = next;
			s.buttonReturn = Add<ButtonSceneChanger>(Obj("Return", "Untagged", root), b => b.targetScene = "Quit").gameObject;
			s.buttonRetry = Obj("Retry", "Untagged", root);
			s.spriteStars = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				s.spriteStars[i] = Sprite("Star " + (i + 1), root);
				s.spriteStars[i].AddComponent<TweenScale>();
			}
			s.blackLayer = Sprite("Black Layer", root);
			s.summaryFrame = Sprite("Summary Frame", root);
			s.summaryFrame.AddComponent<TweenScale>();
			s.highScoreFrame = Sprite("High Score Frame", root);
			s.highScoreFrame.AddComponent<TweenScale>();
		});
	}

	// A walker: runs up the field at its speed, attacks the player it reaches, dies at 0 health.
	public static GameObject Enemy<T>(GameObject prefab, float speed, float health, int currency) where T : Enemy
	{
		prefab.tag = "Enemy Object";
		Box(prefab, 10, 10);
		GameObject attack = Engine.Prefab(prefab.name + "Attack");
		attack.tag = "Enemy Attack";
		Box(attack, 10, 10);
		Add<FieldEnemyAttacked>(attack, a => { a.sprite = Sprite("Attack Sprite", attack); a.attackDuration = 0.5f; a.hangTime = 1; a.soundEffect = ""; });
		Add<T>(prefab, e =>
		{
			e.zombieSprite = Sprite("Zombie Sprite", prefab);
			e.objAttack = attack;
			e.speed = speed;
			e.maxHealth = health;
			e.power = 10;
			e.currency = currency;
		});
		return prefab;
	}

	// An item that scrolls past with the field.
	public static GameObject FieldItem<T>(GameObject prefab, float size) where T : FieldItemController
	{
		prefab.AddComponent<tk2dSprite>();
		if (size > 0) Box(prefab, size, size);
		Add<T>(prefab, f => { f.baseHorSpeed = 10; f.twoWays = true; f.soundEffect = ""; });
		return prefab;
	}

	// An obstacle: stops bullets, hurts and slows the player who runs into it.
	public static GameObject Obstacle(GameObject prefab, float size)
	{
		prefab.tag = "Obstacle";
		prefab.AddComponent<tk2dSprite>();
		Box(prefab, size, size);
		Add<FieldObstacle>(prefab, o => { o.destroyBullet = true; o.damageValue = 10; o.speedPenaltyRank = 3; o.destroyOnContact = true; o.deathTime = 0.1f; o.soundEffect = ""; });
		return prefab;
	}

	static void RegisterPrefabs()
	{
		for (int n = 1; n <= 4; n++)
			for (int l = 1; l <= 4; l++)
			{
				GameObject bullet = Engine.Resource("projectile/bullet" + n + "_" + l);
				bullet.tag = "Player Bullet";
				Box(bullet, 2, 2);
				Add<Bullet>(bullet, b => { b.speed = 200; b.duration = 2; });
			}
		for (int l = 1; l <= 3; l++)
		{
			GameObject slash = Engine.Resource("projectile/melee" + l);
			slash.tag = "Melee";
			Box(slash, 40, 30);
			Add<MeleeSlash>(slash, m => { m.duration = 0.3f; m.soundEffect = ""; });
		}
		Effect(Engine.Resource("projectile/effectBulletHit"), 0.2f);
		Effect(Engine.Resource("projectile/effectMeleeHit"), 0.2f);
		Effect(Engine.Resource("floating/hit_effect"), 0.2f);
		Enemy<EnemyPowerUp>(Engine.Resource("enemy_powerUp"), 5, 20, 20);

		GameObject warning = Engine.Resource("obstacles/obstWarning");
		Add<ObstacleWarning>(warning, w => { w.spawnDelay = 1; w.obstNums = new int[2]; w.obstSizes = new int[2]; w.obstPos = new int[2]; });
		Effect(Engine.Resource("obstacles/obstExclamation"), 1);
		for (int size = 1; size <= 4; size++)
			for (int n = 1; n <= 8; n++)
				Obstacle(Engine.Resource("obstacles/obst_" + size + "_" + n), 12.5f * size);

		Engine.RegisterResource("material_bg_1", new Material("material_bg_1"));
		Engine.RegisterResource("material_bg_2", new Material("material_bg_2"));
	}
}
