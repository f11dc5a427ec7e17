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
			p.textDoubleDamage.active = false;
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
		Obj("Ads").AddComponent<AdsManager>();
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
		// The tutorial's okay button resumes the game.
		Add<ButtonGamePlayResume>(Obj("Tutorial Okay", "Untagged", tutorial), b => b.pauseScreen = pauseScreen);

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
		// Debug buttons.
		Obj("Slow Motion", "Untagged", hud).AddComponent<ButtonSlowMo>();
		Obj("Next Stage", "Untagged", hud).AddComponent<ButtonGamePlayNext>();
		Obj("Gain Power-up", "Untagged", hud).AddComponent<ButtonGainPowerUp>();
		Add<AtomicBomb>(Obj("Atomic Bomb", "Untagged", hud), a => a.explosion = Blast(Engine.Prefab("atomicExplosion"), 500, 120, 240));
		GameObject wave = Engine.Prefab("freezeWave");
		wave.tag = "Player Bullet";
		Box(wave, 100, 10);
		Add<Bullet>(wave, b => { b.speed = 100; b.duration = 2; b.penetrate = true; b.slowEffect = 1; b.slowDuration = 5; });
		Add<FreezeWave>(Obj("Freeze Wave", "Untagged", hud), f => f.freezeWave = wave);
		// The field's edges, where a log sweeping across smashes.
		for (int side = -1; side <= 1; side += 2) Box(Obj("Log Stop", "Log Smash"), 20, 240).transform.position = new Vector3(80 * side, 0, 0);

		GameObject cloud = FieldItem<CloudController>(Engine.Prefab("cloud"), 0);
		Obj("Obstacle Spawner").AddComponent<ObstacleSpawner>();
		Add<CloudSpawner>(Obj("Cloud Spawner"), c => { c.objCloud = cloud; c.cloudCooldown = 20; });
		Add<FieldItemSpawner>(Obj("Field Item Spawner"), f =>
		{
			f.powerUpFood = new GameObject[6];
			f.powerUpDrink = new GameObject[6];
			// Foods and drinks 1-3 double the damage, 4-5 double the score; each goes once taken.
			for (int i = 1; i < 6; i++)
			{
				float boost = i < 4 ? 2 : 0, multiplier = i < 4 ? 0 : 2;
				Action<FieldPowerUp> kind = p => { p.damageBoost = boost; p.scoreMultiplier = multiplier; p.destroyOnContact = true; };
				f.powerUpFood[i] = FieldItem(Engine.Prefab("food" + i), 8, kind);
				f.powerUpDrink[i] = FieldItem(Engine.Prefab("drink" + i), 8, kind);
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

	// A walker (or the kind whose own fields `set` gives): runs up the field at its speed, attacks the player it reaches,
	// dies at 0 health in a burst, leaving a corpse. Its collider is deep enough to touch the player it shadows 10 behind.
	public static GameObject Enemy<T>(GameObject prefab, float speed, float health, int currency, Action<T> set = null) where T : Enemy
	{
		prefab.tag = "Enemy Object";
		Box(prefab, 10, 14);
		GameObject attack = Engine.Prefab(prefab.name + "Attack");
		attack.tag = "Enemy Attack";
		Box(attack, 10, 10);
		Add<FieldEnemyAttacked>(attack, a => { a.sprite = Sprite("Attack Sprite", attack); a.attackDuration = 0.5f; a.hangTime = 1; a.soundEffect = ""; });
		Add<T>(prefab, e =>
		{
			e.zombieSprite = Obj("Zombie Sprite", "Untagged", prefab);
			e.zombieSprite.AddComponent<tk2dAnimatedSprite>();
			e.objAttack = attack;
			e.objDeath = Effect(Engine.Prefab(prefab.name + "Death"), 0.3f);
			e.objCorpse = Engine.Prefab(prefab.name + "Corpse");
			e.objCorpse.AddComponent<tk2dSprite>();
			Add<FieldItemController>(e.objCorpse, f => f.soundEffect = "");
			e.objMeleeHit = (GameObject)Resources.Load("projectile/effectMeleeHit");
			e.speed = speed;
			e.maxHealth = health;
			e.power = 10;
			e.currency = currency;
			if (set != null) set(e);
		});
		return prefab;
	}

	// A bullet an enemy fires up the field at the player.
	public static GameObject EnemyBullet(string name)
	{
		GameObject bullet = Engine.Prefab(name);
		Box(bullet, 3, 3);
		Add<BulletEnemy>(bullet, b => { b.speed = 60; b.damage = 10; b.destroyOnPlayer = true; b.destroyOnObstacle = true; });
		return bullet;
	}

	// The enemy types EnemySpawner loads by path (kind, chapter, look): kind 2 are chargers, 3 zigzagging walkers, 4 and
	// 5 shooters (5 with a faster, wilder gun); a kind is tougher and pays more in a later chapter. The boss of 3-3-5
	// walks in with a minigun on its back.
	static void RegisterEnemies()
	{
		GameObject exclamation = Effect(Engine.Prefab("exclamation"), 1.8f);
		GameObject shot = EnemyBullet("enemyBullet");
		foreach (int type in new[] { 211, 212, 221, 231, 311, 312, 321, 331, 421, 431, 432, 521, 531 })
		{
			int kind = type / 100, toughness = kind + type / 10 % 10;
			GameObject prefab = Engine.Resource("enemies/enemy_" + type);
			if (kind == 2) Enemy<EnemyCharger>(prefab, 8, 10 * toughness, 5 * toughness, c => c.spriteExclamation = exclamation);
			else if (kind == 3) Enemy<Enemy>(prefab, 6, 10 * toughness, 5 * toughness, e => e.isZigZag = true);
			else Enemy<EnemyShooter>(prefab, 5, 10 * toughness, 5 * toughness, s =>
			{
				s.objBullet = shot;
				s.shotCooldown = 7 - kind;
				s.accuracy = kind == 4 ? 100 : 70;
			});
		}

		GameObject boss = Engine.Resource("enemies/enemyBoss");
		// The base it comes from, which retreats once the boss is dead.
		Obj("Boss Base", "Untagged", boss).AddComponent<BossBADASSbase>();
		GameObject gun = Obj("Minigun", "Untagged", boss);
		Add<EnemyMinigun>(gun, m =>
		{
			m.sprite = Obj("Minigun Sprite", "Untagged", gun);
			m.sprite.AddComponent<tk2dAnimatedSprite>();
			m.muzzle = Obj("Muzzle", "Untagged", gun);
			m.objBullet = EnemyBullet("minigunBullet");
		});
		Enemy<EnemyBoss>(boss, 5, 600, 500, b => { b.objGun = gun; b.enrageHealth = 200; });
		boss.tag = "Boss Object";
		boss.GetComponent<BoxCollider>().size = new Vector3(40, 200, 30);
	}

	// An item that scrolls past with the field (with what `set` gives).
	public static GameObject FieldItem<T>(GameObject prefab, float size, Action<T> set = null) where T : FieldItemController
	{
		prefab.AddComponent<tk2dSprite>();
		if (size > 0)
		{
			Box(prefab, size, size);
			Add<FieldItemRotator>(Obj("Model", "Untagged", prefab), r => r.root = prefab);
		}
		Add<T>(prefab, f => { f.baseHorSpeed = 10; f.twoWays = true; f.soundEffect = ""; if (set != null) set(f); });
		return prefab;
	}

	// An obstacle: stops bullets, hurts and slows the player who runs into it.
	public static GameObject Obstacle(GameObject prefab, float size) { return Obstacle(prefab, size, size); }

	public static GameObject Obstacle(GameObject prefab, float width, float depth)
	{
		prefab.tag = "Obstacle";
		prefab.AddComponent<tk2dSprite>();
		Box(prefab, width, depth);
		Add<FieldObstacle>(prefab, o => { o.destroyBullet = true; o.damageValue = 10; o.speedPenaltyRank = 3; o.destroyOnContact = true; o.deathTime = 0.1f; o.soundEffect = ""; });
		return prefab;
	}

	// A blast: hurts and knocks back every enemy in its area, then clears.
	public static GameObject Blast(GameObject prefab, float damage, float width, float depth)
	{
		prefab.tag = "Explosion";
		Box(prefab, width, depth);
		Add<FieldFallingObject>(prefab, b => { b.damageValue = damage; b.speedPenaltyRank = 2; b.ignorePlayer = true; b.itemDuration = 0.5f; b.deathTime = 0.1f; b.soundEffect = ""; });
		return prefab;
	}

	// Pick-ups (types 1-3 per upgrade level, 4 healing, 5 double damage), what using one puts on the field, and the traps.
	static void RegisterPowerUps()
	{
		for (int t = 1; t <= 5; t++)
			for (int l = 1; l <= (t < 4 ? 3 : 1); l++)
			{
				GameObject pickUp = Engine.Resource("floating/floating_" + t + "_" + l);
				pickUp.AddComponent<tk2dSprite>();
				Box(pickUp, 10, 10);
				Add<FloatingPowerUp>(pickUp, f => { f.type = t; f.moveX = 10; f.moveZ = 20; f.duration = 1; f.soundEffect = ""; });
			}
		for (int l = 1; l <= 3; l++)
		{
			Add<PlayerEffectAnimation>(Engine.Resource("powerups/speed_" + l), e => { e.effectNum = 1; e.duration = 1 + l * 0.5f; e.sound = ""; });
			GameObject lure = Engine.Resource("powerups/distraction_" + l);
			lure.tag = "Distraction";
			Box(lure, 30 + 10 * l, 30 + 10 * l);
			Add<FieldItemController>(lure, f => { f.itemDuration = 2 + l; f.soundEffect = ""; });
			Blast(Engine.Resource("powerups/bomb_" + l), 40 * l, 40 + 20 * l, 100);
		}
		Add<PlayerEffectAnimation>(Engine.Resource("powerups/healing"), e => { e.effectNum = 4; e.duration = 1; e.sound = ""; });

		// Each trap is a shadow scrolling down the warned lane that drops its object at fallPos: trap_1 a rock from above,
		// which rolls down the lane until it lands on the shadow (tagged Ground) or hits someone; trap_2 a log that
		// sweeps across the field's row.
		GameObject rock = Engine.Prefab("rock");
		rock.tag = "Obstacle";
		Box(rock, 10, 10);
		Add<FieldFallingObject>(rock, r => { r.fallSpeed = 3; r.damageValue = 50; r.speedPenaltyRank = 2; r.specialEffect = 1; r.destroyBullet = true; r.itemDuration = 3; r.soundEffect = ""; });
		GameObject log = Engine.Prefab("log");
		Box(log, 20, 20);
		Add<TrapLogSmash>(log, t => t.objDeath = Effect(Engine.Prefab("logSmash"), 0.3f));
		GameObject[] drops = { rock, log };
		for (int n = 1; n <= 2; n++)
		{
			GameObject trap = Engine.Resource("traps/trap_" + n);
			trap.tag = "Ground";
			trap.AddComponent<tk2dSprite>();
			Box(trap, 10, 10);
			Add<FieldFallingObjectSpawner>(trap, s => { s.objFalling = drops[n - 1]; s.fallPos = n == 1 ? 20 : 35; s.fallHeight = n == 1 ? 30 : 0; s.ignorePlayer = true; s.soundEffect = ""; });
		}
	}

	static void RegisterPrefabs()
	{
		// The launcher's blast hurts the zombies it reaches by the damage its round writes on it.
		GameObject blast = Blast(Engine.Prefab("explosion"), 0, 30, 30);
		for (int n = 1; n <= 4; n++)
			for (int l = 1; l <= 4; l++)
			{
				GameObject bullet = Engine.Resource("projectile/bullet" + n + "_" + l);
				bullet.tag = "Player Bullet";
				Box(bullet, 2, 2);
				// Handgun and machine-gun rounds, short-lived shotgun pellets; the launcher's heavy rounds go through
				// every zombie (tiers 1-2), its explosive rounds blow up (tiers 3-4).
				Bullet b = n < 4 ? bullet.AddComponent<Bullet>() : l < 3 ? bullet.AddComponent<BulletSniper>() : bullet.AddComponent<BulletExplosive>();
				b.speed = n < 4 ? 200 : 150;
				b.duration = n == 3 ? 0.4f : 2;
				if (n == 4 && l > 2) b.explosion = blast;
			}
		for (int l = 1; l <= 3; l++)
		{
			GameObject slash = Engine.Resource("projectile/melee" + l);
			slash.tag = "Melee";
			Box(slash, 40, 30);
			Add<MeleeSlash>(slash, m => { m.duration = 0.3f; m.soundEffect = ""; });
		}
		// The player's clips: the run at three paces and the slash of each melee level.
		string[] run = new string[8];
		for (int i = 0; i < 8; i++) run[i] = "player_run" + (i + 1);
		tk2dAnimatedSprite.RegisterClip("PlayerRunNormal", 12, true, run);
		tk2dAnimatedSprite.RegisterClip("PlayerRunFast", 18, true, run);
		tk2dAnimatedSprite.RegisterClip("PlayerRunSlow", 8, true, run);
		for (int l = 1; l <= 3; l++)
		{
			string[] slash = new string[7];
			for (int i = 0; i < 7; i++) slash[i] = "melee" + l + "_" + (i + 1);
			tk2dAnimatedSprite.RegisterClip("PlayerMelee" + l, 14, false, slash);
		}
		Effect(Engine.Resource("projectile/effectBulletHit"), 0.2f);
		Effect(Engine.Resource("projectile/effectMeleeHit"), 0.2f);
		Effect(Engine.Resource("floating/hit_effect"), 0.2f);
		Enemy<EnemyPowerUp>(Engine.Resource("enemy_powerUp"), 5, 20, 20);
		RegisterEnemies();

		GameObject warning = Engine.Resource("obstacles/obstWarning");
		Add<ObstacleWarning>(warning, w => { w.spawnDelay = 1; w.obstNums = new int[2]; w.obstSizes = new int[2]; w.obstPos = new int[2]; });
		Effect(Engine.Resource("obstacles/obstExclamation"), 1);
		// A size-s obstacle covers 2s-1 cells of 12.5 around its cell: the exclamation marks' lanes.
		for (int size = 1; size <= 4; size++)
			for (int n = 1; n <= 9; n++)
				Obstacle(Engine.Resource("obstacles/obst_" + size + "_" + n), 12.5f * (2 * size - 1), 12.5f);
		RegisterPowerUps();

		Engine.RegisterResource("material_bg_1", new Material("material_bg_1"));
		Engine.RegisterResource("material_bg_2", new Material("material_bg_2"));
	}
}
