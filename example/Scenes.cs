// The start's scenes: engine scene files are not written, so each loader builds its scene from the
// game's real classes, with the names, children, components, tags and inspector values that the
// scripts look up. Art is a blank placeholder: empty textures, silent clips, renderers that draw nothing.
using UnityEngine;

/// <summary>
/// Each private loader runs when Application.LoadLevel asks for its scene name. The object names
/// given to Make are what scripts and Host.Widget search for, so renaming one changes what they
/// find.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Host.Boot calls this before its first LoadLevel, so all five names have builders before
	/// MainMenu is entered.
	/// </summary>
	public static void Register()
	{
		Application.SetLevelLoader("MainMenu", MainMenu);
		Application.SetLevelLoader("Shop", Shop);
		Application.SetLevelLoader("HowToPlay", HowToPlay);
		Application.SetLevelLoader("GamePlay", GamePlay);
		Application.SetLevelLoader("Score", Score);
	}

	#region Helpers
	private static GameObject Make(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the scene root; otherwise it becomes a child through
		// its transform, which builds the nested names below.
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	private static GameObject Place(GameObject go, float x, float y, float z)
	{
		// Returns the same object, so a call can wrap Make, as in Place(Make(...), 0, 1, -5).
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	private static UILabel Label(string name, GameObject parent, string text)
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	private static UISprite Sprite(string name, GameObject parent, string spriteName)
	{
		UISprite sprite = Make(name, parent).AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>A tappable sprite: NGUI buttons take taps through their collider.</summary>
	private static GameObject Button(string name, GameObject parent, string spriteName)
	{
		// Sprite and BoxCollider share one object, so Host.Widget can match the button by name
		// through either, and UIButton sits beside them to hold the onClick list.
		GameObject go = Sprite(name, parent, spriteName).gameObject;
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>();
		return go;
	}

	/// <summary>A button whose onClick runs the target's method of the same name.</summary>
	private static GameObject Hooked(string name, GameObject parent, MonoBehaviour target, string method)
	{
		GameObject go = Button(name, parent, "boton");
		// Every hooked button draws the "boton" sprite. EventDelegate pairs target with the method
		// name as a string, so that string has to match a method on target.
		go.GetComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
		return go;
	}

	private static void Finished(UITweener tween, MonoBehaviour target, string method)
	{
		// The named method on target runs when this tween ends; GamePlay uses it to chain the HUD
		// tweens to LevelController.
		tween.onFinished.Add(new EventDelegate(target, method));
	}

	private static Texture2D Texture(string name, int width, int height)
	{
		return new Texture2D(width, height) { name = name };
	}

	private static AudioClip Clip(string name, float length)
	{
		return new AudioClip { name = name, length = length };
	}

	private static AudioSource Audio(GameObject go, float length, bool loop)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		// The clip is named after the object that plays it.
		source.clip = Clip(go.name, length);
		source.loop = loop;
		return source;
	}

	/// <summary>Looping clips, then clips that play once for 0.8 s.</summary>
	private static void Clips(GameObject go, string[] loops, params string[] once)
	{
		// All clips share one Animation component and are found by the name given to AddClip, so
		// scripts must ask for these exact strings.
		Animation animation = go.AddComponent<Animation>();
		foreach (string name in loops) animation.AddClip(new AnimationClip { length = 1f, wrapMode = WrapMode.Loop }, name);
		foreach (string name in once) animation.AddClip(new AnimationClip { length = 0.8f, wrapMode = WrapMode.Once }, name);
	}

	private static SceneFade Fade(GameObject go)
	{
		// The cover is the UIWidget that SceneFade.Awake fetches with GetComponent, so it is added
		// before SceneFade. Its size is the screen size when the scene is built.
		UITexture cover = go.AddComponent<UITexture>();
		cover.width = Screen.width;
		cover.height = Screen.height;
		return go.AddComponent<SceneFade>();
	}

	private static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		return box;
	}
	#endregion

	private static void MainMenu()
	{
		// MainMenu, Shop and Score each get a root object named SceneFade. GamePlay fades with
		// FadeObject, and HowToPlay has no fade.
		Fade(Make("SceneFade", null));
		// Music and the plug-in event handler are made only while no MusicManager object exists.
		// AppEventHandler keeps its object across loads, so a later MainMenu load that finds
		// MusicManager makes neither again.
		if (GameObject.Find("MusicManager") == null)
		{
			GameObject music = Make("MusicManager", null);
			Audio(music, 120f, true);
			music.AddComponent<MusicManager>();
			Make("AppEventHandler", null).AddComponent<AppEventHandler>();
		}
		GameObject panel = Make("Panel", null);
		panel.AddComponent<UIPanel>();

		GameObject background = Make("Background", panel);
		background.AddComponent<UITexture>();
		GUITextureResolution resolution = background.AddComponent<GUITextureResolution>();
		resolution.texIphone960X2 = Texture("fondo-960", 640, 960);
		resolution.texIphone1136X2 = Texture("fondo-1136", 640, 1136);
		resolution.texIpad = Texture("fondo-ipad", 768, 1024);
		resolution.texIpadX2 = Texture("fondo-ipad2x", 1536, 2048);

		// The Go / Lock button of each horse; SelectCar shows the selected horse's one.
		string[] names = { "Go1", "Lock1", "Lock2", "Lock3" };
		GameObject[] horseButtons = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// Index 0 is Go1 with the play icon and starts active. Indexes 1 to 3 are Lock1 to
			// Lock3 with the padlock icon and start hidden.
			horseButtons[i] = Button(names[i], panel, i == 0 ? "icono-play" : "icono-candado");
			// Like UnlockAll, Options, Coins, the power rows and TextScore, each horse button
			// carries its own MainMenu pointed at the panel.
			horseButtons[i].AddComponent<MainMenu>().Panel = panel;
			horseButtons[i].SetActive(i == 0);
		}
		GameObject unlockAll = Button("UnlockAll", panel, "boton");
		unlockAll.AddComponent<MainMenu>().Panel = panel;
		UILabel unlockAllLabel = Label("UnlockAllLabel", unlockAll, "UNLOCK ALL");
		Button("Options", panel, "icono-opciones").AddComponent<MainMenu>().Panel = panel;
		GameObject coins = Make("Coins", panel);
		coins.AddComponent<MainMenu>().Panel = panel;
		Label("CoinsCount", coins, "0");
		// Each power row is an object named after the power, with a child sprite named Progress at
		// the step-0 star.
		foreach (string power in new[] { "Nitro", "Magnet", "DoubleScore" })
		{
			GameObject progress = Make(power, panel);
			progress.AddComponent<MainMenu>().Panel = panel;
			Sprite("Progress", progress, "icono-estrella-paso-0");
		}
		GameObject scoreRow = Make("ScoreRow", panel);
		Label("TextScore", scoreRow, "0").gameObject.AddComponent<MainMenu>().Panel = panel;

		GameObject moreGames = Button("MoreGames", panel, "icono-juegos");
		MoreGames games = moreGames.AddComponent<MoreGames>();
		games.Panel = panel;
		games.MoreGamesBadge = Label("Badge", moreGames, "0").gameObject;
		games.MoreGamesBadgeSprite = Sprite("BadgeSprite", moreGames, "icono-badge").gameObject;
		Button("MoreCoins", panel, "icono-monedas").AddComponent<MoreCoins>().panel = panel;

		PickPlayerConfiguration pick = Make("PickPlayerConfiguration", panel).AddComponent<PickPlayerConfiguration>();
		pick.ButtonUnlockAll = unlockAll;
		pick.ButtonUnlockAllLabel = unlockAllLabel.gameObject;
		// This loop and the horse loop below write ButtonPositions, ShowCar and Go_Lock by index,
		// so those arrays must already hold four slots.
		for (int i = 0; i < 4; i++) pick.ButtonPositions[i] = horseButtons[i].transform;
		Make("RefreshUI", null).AddComponent<RefreshUI>().NGUIPanel = panel;

		GameObject camera = Place(Make("Main Camera", null), 0, 1, -5);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		SelectCar select = camera.AddComponent<SelectCar>();
		select.NGUIPanel = panel;
		for (int i = 0; i < 4; i++)
		{
			// Horses stand 7.6 apart on x: Horse1 at 0, Horse2 at 7.6, Horse3 at 15.2 and Horse4
			// at 22.8. Horse i is paired with button i.
			GameObject horse = Place(Make("Horse" + (i + 1), null), 7.6f * i, 0, 0);
			Clips(horse, new[] { "Idle" });
			horse.AddComponent<PlayerExhibitionControls>();
			select.ShowCar[i] = horse;
			select.Go_Lock[i] = horseButtons[i];
		}
		// Both arrow buttons call the same SelectCar.OnClick; only their names, PreviousCar and
		// NextCar, differ.
		Hooked("PreviousCar", panel, select, "OnClick");
		Hooked("NextCar", panel, select, "OnClick");
	}

	private static void Shop()
	{
		Fade(Make("SceneFade", null));
		GameObject shop = Make("Shop", null);
		shop.AddComponent<UIPanel>();
		ShopMenu menu = shop.AddComponent<ShopMenu>();
		menu.Coins = Make("Coins", shop);
		Label("CoinsCount", menu.Coins, "0");
		menu.NitroProgress = Sprite("NitroProgress", shop, "");
		// Hooked returns the button, so each price label becomes a child of the upgrade button
		// that runs ShopMenu's method of the same name.
		menu.NitroPrice = Label("NitroPrice", Hooked("UpgradeNitro", shop, menu, "UpgradeNitro"), "");
		menu.MagnetProgress = Sprite("MagnetProgress", shop, "");
		menu.MagnetPrice = Label("MagnetPrice", Hooked("UpgradeMagnet", shop, menu, "UpgradeMagnet"), "");
		menu.DoubleScoreProgress = Sprite("DoubleScoreProgress", shop, "");
		menu.DoubleScorePrice = Label("DoubleScorePrice", Hooked("UpgradeDoubleScore", shop, menu, "UpgradeDoubleScore"), "");
		menu.PriceNoAds = Label("PriceNoAds", Hooked("NoADs", shop, menu, "NoADs"), "");
		// Each of these buttons is named after the ShopMenu method it runs.
		foreach (string method in new[] { "FreeCoins", "PlayGame", "GoBack" }) Hooked(method, shop, menu, method);
	}

	private static void HowToPlay()
	{
		GameObject handler = Make("HowToPlay", null);
		// The handler's click sound is a 0.3 s one-shot on its own object.
		handler.AddComponent<HowToPlayEventHandler>().ClickAudio = Audio(handler, 0.3f, false);
		GameObject background = Make("Background", null);
		UITexture picture = background.AddComponent<UITexture>();
		picture.width = Screen.width;
		picture.height = Screen.height;
		// The collider makes the whole full-screen picture tappable, and Host.Widget can find it
		// as Background.
		background.AddComponent<BoxCollider>();
	}

	private static void GamePlay()
	{
		GameObject cameraObject = Place(Make("Main Camera", null), 0, 0, -10);
		cameraObject.tag = "MainCamera";
		Camera camera = cameraObject.AddComponent<Camera>();
		// The camera sits at z -10 with a 70 degree view, and the track lies 50 units ahead at z
		// 40.
		camera.fieldOfView = 70f;
		GameObject track = Place(Make("Track", null), 0, -3, 40);
		track.AddComponent<Renderer>();
		track.AddComponent<AnimatedUVs>().InitialSpeed = -1f;

		GameObject hud = Make("HUD", null);
		hud.AddComponent<UIPanel>();
		GameObject logic = Make("GameLogic", null);
		Audio(logic, 1f, false);
		LevelController level = logic.AddComponent<LevelController>();
		level.GameCamera = camera;
		level.SpeedUpAudio = Audio(Make("SpeedUpSound", logic), 1f, false);
		level.NGUIPanel = hud;
		level.ScoreLabel = Label("Score", hud, "0");
		level.CoinsLabel = Label("CoinsCount", hud, "0");
		level.LabelOffset = 50f;

		level.TapToFire = Label("TapToFire", hud, "TAP TO FIRE");
		TweenAlpha fadeIn = level.TapToFire.gameObject.AddComponent<TweenAlpha>();
		TweenAlpha fadeOut = level.TapToFire.gameObject.AddComponent<TweenAlpha>();
		// Both TweenAlpha components sit on TapToFire. Only the first starts enabled, and each
		// one's end calls its own LevelController handler.
		fadeOut.enabled = false;
		Finished(fadeIn, level, "OnTapToFirstTweenerFinished");
		Finished(fadeOut, level, "OnTapToSecondTweenerFinished");
		level.Go = Label("Go", hud, "GO!");
		TweenPosition slideIn = level.Go.gameObject.AddComponent<TweenPosition>();
		TweenPosition slideOut = level.Go.gameObject.AddComponent<TweenPosition>();
		// Both Go tweens start disabled, and the SpeedUp label below starts hidden with its scale
		// tween off.
		slideIn.enabled = slideOut.enabled = false;
		Finished(slideIn, level, "OnGoFirstTweenerFinished");
		Finished(slideOut, level, "OnGoSecondTweenerFinished");
		level.SpeedUp = Label("SpeedUp", hud, "SPEED UP!");
		TweenScale grow = level.SpeedUp.gameObject.AddComponent<TweenScale>();
		grow.enabled = false;
		Finished(grow, level, "OnSpeedUpTweenerFinished");
		level.SpeedUp.gameObject.SetActive(false);

		level.LifeBar = Sprite("LifeBar", Make("Life", hud), "barra-vida");
		level.NitroIcon = Sprite("NitroIcon", hud, "icono-nitro");
		level.JumpIcon = Sprite("JumpIcon", hud, "icono-salto");
		level.GameOverLabel = Label("GameOver", hud, "GAME OVER");
		level.PlayAgain = Button("PlayAgain", hud, "boton-jugar").GetComponent<UISprite>();
		level.ReturnToMenu = Button("ReturnToMenu", hud, "boton-menu").GetComponent<UISprite>();
		level.BlackBG = Make("BlackBG", hud).AddComponent<UITexture>();
		// Of these four, only PlayAgain and ReturnToMenu are UISprites and get GameOver. All four
		// start inactive.
		foreach (Component c in new Component[] { level.GameOverLabel, level.PlayAgain, level.ReturnToMenu, level.BlackBG })
		{
			if (c is UISprite) c.gameObject.AddComponent<GameOver>();
			c.gameObject.SetActive(false);
		}
		// Each bar object, such as NitroBar, holds a child sprite named Progress whose sprite name
		// is "barra-" plus the bar name, as in barra-NitroBar.
		foreach (string bar in new[] { "NitroBar", "MagnetBar", "DoubleScoreBar" }) Sprite("Progress", Make(bar, hud), "barra-" + bar);
		Sprite("Double", hud, "icono-x2");

		// The start point is 5 units behind the play point on z, both at y -2, the height that
		// lanes and coins use.
		level.StartPoint = Place(Make("StartPoint", null), 0, -2, -5).transform;
		level.GamePlayPoint = Place(Make("GamePlayPoint", null), 0, -2, 0).transform;
		level.FadeObject = GameObject.Prefab("FadeObject");
		Fade(level.FadeObject);
		// Cars[0] to Cars[3] are Horse1 to Horse4, in the order PlayerCar indexes.
		for (int i = 0; i < 4; i++) level.Cars[i] = Horse(i);

		ObstaclePool obstacles = logic.AddComponent<ObstaclePool>();
		obstacles.ObstaclesActualSpeed = 10f;
		obstacles.EnemyPrefab = Enemy();
		obstacles.FencePrefab = Fence();
		// Lanes are 2.5 apart: Lane0 at x -2.5, Lane1 at 0 and Lane2 at 2.5, all at z 60. The
		// fence point is the middle at the same distance.
		for (int i = 0; i < 3; i++) obstacles.PositionsForEnemy[i] = Place(Make("Lane" + i, null), -2.5f + 2.5f * i, -2, 60).transform;
		obstacles.PositionForFence = Place(Make("FencePoint", null), 0, -2, 60).transform;
		// These loops fill the texture arrays by index, so they need at least three and four
		// slots.
		for (int i = 0; i < 3; i++) obstacles.EnemiesJockeyTextures[i] = Texture("jinete-" + i, 256, 256);
		for (int i = 0; i < 4; i++) obstacles.EnemiesHorseTextures[i] = Texture("caballo-" + i, 256, 256);

		logic.AddComponent<PowerUpPool>().powerUp = PowerUp();
		GameObject coin = GameObject.Prefab("Coin");
		// The trigger box is added before CoinObject, whose RequireComponent needs a Collider.
		// CoinPool.Start copies this object poolSize times.
		Box(coin, Vector3.zero, Vector3.one).isTrigger = true;
		coin.AddComponent<CoinObject>();
		logic.AddComponent<CoinPool>().coin = coin;
		GameObject effect = GameObject.Prefab("HitEffect");
		effect.AddComponent<AudioSource>();
		effect.AddComponent<ParticleSystem>();
		effect.AddComponent<Particles>();
		ParticlesPool particles = logic.AddComponent<ParticlesPool>();
		particles.hitEnemyExplosionParticle = effect;
		particles.hitEnemySound = Clip("golpe", 0.5f);
	}

	/// <summary>A rider: its body box, six bone boxes used in the air, shadow, engines and sounds.</summary>
	private static GameObject Horse(int index)
	{
		// Index 0 to 3 builds Horse1 to Horse4, and each body box is 1×2×2, the same as the
		// enemy's.
		GameObject horse = GameObject.Prefab("Horse" + (index + 1));
		horse.tag = "Player";
		horse.AddComponent<Rigidbody>();
		Box(horse, Vector3.zero, new Vector3(1, 2, 2));
		Clips(horse, new[] { "Gallop", "Tarsus" }, "Jump", "HitFront", "HitLeft", "HitRight", "Death");
		Audio(horse, 1f, true);
		PlayerControls player = horse.AddComponent<PlayerControls>();
		player.DeathSound = Clip("muerte", 1.5f);
		player.MotorSound = Clip("galope", 1f);
		player.JockeyRootBodyBone = Make("Jockey", horse).transform;
		player.ShadowTexture = Make("Shadow", horse);
		player.ShadowTexture.AddComponent<Renderer>();
		player.EngineLeft = Make("EngineLeft", horse).AddComponent<ParticleSystem>();
		player.EngineRight = Make("EngineRight", horse).AddComponent<ParticleSystem>();
		player.Curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		for (int i = 0; i < 6; i++)
		{
			BoxCollider bone = Box(Make("Bone" + i, horse), new Vector3(0, 0.5f, 0), new Vector3(0.8f, 0.6f, 1.6f));
			// Each bone box starts disabled, 0.8×0.6×1.6 and raised 0.5 on its own BoneN child.
			// bonesBoxColliders needs six slots.
			bone.enabled = false;
			player.bonesBoxColliders[i] = bone;
		}
		return horse;
	}

	private static GameObject Enemy()
	{
		GameObject enemy = GameObject.Prefab("Enemy");
		enemy.tag = "Enemy";
		enemy.AddComponent<Rigidbody>().drag = 1f;
		Box(enemy, Vector3.zero, new Vector3(1, 2, 2));
		enemy.AddComponent<Renderer>();
		Clips(enemy, new[] { "Trot", "Idle02" }, "HitBack", "Death");
		enemy.AddComponent<EnemyBehaviour>().ShadowTexture = Make("Shadow", enemy);
		GameObject body = Make("BodyMesh", enemy);
		Make("JockeyMesh", body).AddComponent<Renderer>();
		Make("HorseMesh", body).AddComponent<Renderer>();
		return enemy;
	}

	/// <summary>A fence across the track, in two halves.</summary>
	private static GameObject Fence()
	{
		GameObject fence = GameObject.Prefab("Fence");
		fence.tag = "Fence";
		fence.AddComponent<Rigidbody>().drag = 1f;
		// The two 4-wide halves are centered at x -2 and 2, so together they span -4 to 4 and
		// cover all three lanes.
		Box(fence, new Vector3(-2, 0, 0), new Vector3(4, 1, 0.5f));
		Box(fence, new Vector3(2, 0, 0), new Vector3(4, 1, 0.5f));
		fence.AddComponent<Renderer>();
		fence.AddComponent<FenceBehaviour>();
		return fence;
	}

	private static GameObject PowerUp()
	{
		GameObject pickup = GameObject.Prefab("PowerUp");
		Box(pickup, Vector3.zero, Vector3.one).isTrigger = true;
		pickup.AddComponent<AudioSource>();
		pickup.AddComponent<PowerUpObject>();
		// One child per power is named Nitro, Magnet and DoubleScore.
		foreach (string mesh in new[] { "Nitro", "Magnet", "DoubleScore" }) Make(mesh, pickup);
		Make("Halo", pickup).AddComponent<HaloParticle>();
		Make("Pick", pickup).AddComponent<ParticleSystem>();
		return pickup;
	}

	private static void Score()
	{
		Fade(Make("SceneFade", null));
		GameObject panel = Make("Panel", null);
		panel.AddComponent<UIPanel>();
		ScoreMenu menu = Make("ScoreMenu", null).AddComponent<ScoreMenu>();
		// The horse camera stands at (0,1,-5), where MainMenu's camera stands.
		menu.HorseCamera = Place(Make("HorseCamera", null), 0, 1, -5).AddComponent<Camera>();
		menu.NGUIPanel = panel;
		menu.Coins = Make("Coins", panel);
		Label("CoinsCount", menu.Coins, "0");
		menu.UserScore = Label("UserScore", panel, "0");
		menu.UserHighScore = Label("UserHighScore", panel, "0");
		menu.UserCoinsRecolected = Label("UserCoinsRecolected", panel, "0");
		// Each button is named after the ScoreMenu method it runs.
		Hooked("ContinueToMainMenu", panel, menu, "ContinueToMainMenu");
		Hooked("Retry", panel, menu, "Retry");
	}
}
