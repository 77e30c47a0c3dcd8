// The engine's part: builds the scene "Game" in code, as Unity would load it from the scene file,
// with one of each of the game's components wired as the scene wires them. Art and sound are blank
// placeholders.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene in its private constructor. Register hands that constructor to
/// EngineHost, so each load of "Game", including the reloads between rounds, makes a fresh
/// GameScene with fresh objects.
/// </summary>
public class GameScene {
	/// <summary>
	/// Replaced by each build, so after a reload it points at the new objects rather than the
	/// destroyed ones; Program reaches every object through it.
	/// </summary>
	public static GameScene Current;

	public GameMaster Master;
	public AudioController Sounds;
	public GameObject Camera, Lava, Bat, MainMenu, VictoryScreen;
	public Fighter P1, P2;
	public LevelsParent Levels;
	public PressHandler OnePlayerButton, TwoPlayerButton;
	public BonusMessageHandler Bonus;
	public ScoreUI Score;
	public Gradient VictoryGradient;
	public Material VictoryParticleHeads;

	/// <summary>
	/// The body parts of one fighter, kept so Program can aim strikes, grabs and lava contacts at a
	/// given part.
	/// </summary>
	public class Fighter {
		public PlayerParent Parent;
		public GameObject Torso, Head, LeftHand, RightHand, Leg;
	}

	public static void Register() {
		EngineHost.RegisterScene("Game", () => Current = new GameScene());
	}

	static GameObject Make(string name, Transform parent, float x = 0f, float y = 0f) {
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	static Sprite BlankSprite() {
		return Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero);
	}

	static SpriteRenderer Art(GameObject go) {
		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		sr.sprite = BlankSprite();
		return sr;
	}

	static AudioSource Sound(GameObject go) {
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = AudioClip.Create("blank", 44100, 1, 44100, false);
		return source;
	}

	/// <summary>
	/// Makes count children, each named after the parent plus its index (for example Lava0 and
	/// Lava1), and returns what make builds on each, in that order; callers may drop the array when
	/// they only need the children.
	/// </summary>
	static T[] Children<T>(GameObject parent, int count, System.Func<GameObject, T> make) {
		T[] made = new T[count];
		for (int i = 0; i < count; i++) made[i] = make(Make(parent.name + i, parent.transform));
		return made;
	}

	/// <summary>
	/// Builds each object before anything that refers to it: the fighters before the camera that
	/// follows their torsos, the levels before the bat placed inside the first level, and BuildUI
	/// (which needs Levels and both fighters) before the head images that need Score.
	/// </summary>
	GameScene() {
		GameObject gmObject = new GameObject("GameMaster");
		Master = gmObject.AddComponent<GameMaster>();
		Master.StrikeStrings = new[] { "POW!", "WHAM!", "SMACK!" };
		Master.CelebrationStrings = new[] { "WHAT A HIT!", "LEGENDARY!" };
		// Compared with each head's costume index by P1HasBalloonHead and P2HasBalloonHead;
		// MakeFighter gives each head three costume sprites, so index 2 is the third.
		Master.BalloonHeadIndex = 2;

		GameObject audio = new GameObject("AudioController");
		Sounds = audio.AddComponent<AudioController>();
		// Every effect gets an AudioSource of its own on this one object, so each can be played,
		// pitched or muted on its own.
		Sounds.BurnSound = Sound(audio);
		Sounds.ExplosionSound = Sound(audio);
		Sounds.SplashSound = Sound(audio);
		Sounds.GruntSound = Sound(audio);
		Sounds.GrabSound = Sound(audio);
		Sounds.PunchSound = Sound(audio);
		Sounds.LifePopSound = Sound(audio);
		Sounds.VictoryMusic = Sound(audio);

		GameObject music = new GameObject("MusicPlayer");
		Sound(music).outputAudioMixerGroup = new AudioMixerGroup { audioMixer = new AudioMixer() };
		MusicPlayer musicPlayer = music.AddComponent<MusicPlayer>();
		musicPlayer.NormalMusicSnapshot = new AudioMixerSnapshot();
		musicPlayer.SnapshotLowVol = new AudioMixerSnapshot();

		new GameObject("GoToFirstRoundOnFirstLoad").AddComponent<GoToFirstRoundOnFirstLoad>();

		// P1 starts 3 units left of centre and P2 3 units right. The names double as layer names,
		// so each fighter's parts share a layer of their own.
		P1 = MakeFighter("P1", -3f);
		P2 = MakeFighter("P2", 3f);
		Master.Player1Parent = P1.Parent;
		Master.Player2Parent = P2.Parent;
		Master.Player1TorsoRB = P1.Torso.GetComponent<Rigidbody2D>();
		Master.Player2TorsoRB = P2.Torso.GetComponent<Rigidbody2D>();
		Master.Player1Head = P1.Head.GetComponent<EnableOnlyOneSpriteRenderer>();
		Master.Player2Head = P2.Head.GetComponent<EnableOnlyOneSpriteRenderer>();

		Camera = Make("Main Camera", null, 0f, 0f);
		Camera.tag = "MainCamera";
		Camera.transform.position = new Vector3(0f, 0f, -10f);
		Camera cam = Camera.AddComponent<Camera>();
		tk2dCamera tk2d = Camera.AddComponent<tk2dCamera>();
		CameraController follow = Camera.AddComponent<CameraController>();
		follow.P1Object = P1.Torso;
		follow.P2Object = P2.Torso;
		follow.CamScript = tk2d;
		follow.Cam = cam;
		// Two root markers, at (6, 4) and (-6, -4), handed to the controller as its up-right and
		// down-left limits.
		follow.CameraLimitUpRight = Make("CameraLimitUpRight", null, 6f, 4f);
		follow.CameraLimitDownLeft = Make("CameraLimitDownLeft", null, -6f, -4f);
		CameraShake shake = Camera.AddComponent<CameraShake>();
		shake.CamScript = tk2d;
		shake.CamControllerScript = follow;
		Master.CameraControllerScript = follow;
		Master.CameraShakeScript = shake;

		// The lava starts 6 units below centre, under the levels' ground at y -3.
		Lava = Make("Lava", null, 0f, -6f);
		Lava.AddComponent<Collider2D>();
		Art(Lava);
		EndLevelOnCollision burn = Lava.AddComponent<EndLevelOnCollision>();
		burn.ParticlesOnCollision = Children(Lava, 2, go => go.AddComponent<ParticleSystem>());
		Lava.AddComponent<MoveTransformUp>();
		Lava.AddComponent<PingPongColorGValue>();

		GameObject cpu = new GameObject("CPUPlayer");
		CPUPlayer cpuPlayer = cpu.AddComponent<CPUPlayer>();
		cpuPlayer.LavaSurface = Lava.transform;

		GameObject levels = new GameObject("LevelsParent");
		Levels = levels.AddComponent<LevelsParent>();
		Levels.CPUPlayerScript = cpuPlayer;
		// Home, with a cliff position of 9.5, comes first, and Volcano, at 8, comes second; both
		// are children of LevelsParent.
		Levels.LevelsArray = new[] { MakeLevel(levels, "Home", 9.5f), MakeLevel(levels, "Volcano", 8f) };
		// Parented to the first level, Home, at (1, 2) from its origin, so it is shown and hidden
		// together with that level.
		Bat = Make("Bat", Levels.LevelsArray[0].transform, 1f, 2f);
		Bat.layer = LayerMask.NameToLayer("Grabbable");
		Bat.AddComponent<Rigidbody2D>();
		Bat.AddComponent<Collider2D>();
		Art(Bat);
		Bat.AddComponent<Bat>().UpwardsForce = 500f;

		GameObject strikes = new GameObject("StrikeParticles");
		Master.StrikeParticles = strikes.AddComponent<PlaceParticles>();
		// Three strike-particle children, each with its own ParticleSystem and unscaled-time
		// helper; only the children are needed, so the array is dropped.
		Children(strikes, 3, go => {
			go.AddComponent<ParticleSystem>();
			return go.AddComponent<ParticleSystemUnscaledTime>();
		});

		GameObject background = Make("HorizonBG", null);
		MoveHorizonBG horizon = background.AddComponent<MoveHorizonBG>();
		horizon.CamT = Camera.transform;
		horizon.MoveAheadAmount = 10f;
		SpriteRenderer[] hills = Children(background, 3, Art);
		// i = 0, 1, 2 gives x = -10, 0 and 10, all at y -2.
		for (int i = 0; i < hills.Length; i++) hills[i].transform.localPosition = new Vector3(-10f + 10f * i, -2f, 0f);
		GameObject sun = Make("Sun", null, 4f, 3f);
		Art(sun);
		sun.AddComponent<KeeoRelativePosition>().ComparedObject = Camera.transform;

		BuildUI(hills, sun.GetComponent<SpriteRenderer>());
		// Must come after BuildUI, which makes Score. Each head's images to replace are the Image
		// components of its own player's three life symbols, in the same order.
		Master.Player1Head.UIImagesToReplace = System.Array.ConvertAll(Score.P1ScoreSymbolsInOrder, s => s.GetComponent<Image>());
		Master.Player2Head.UIImagesToReplace = System.Array.ConvertAll(Score.P2ScoreSymbolsInOrder, s => s.GetComponent<Image>());
	}

	/// <summary>
	/// Each part is a child of one root placed at x and is put on the layer named like the fighter,
	/// so P1 and P2 get different layers.
	/// </summary>
	Fighter MakeFighter(string layerName, float x) {
		int layer = LayerMask.NameToLayer(layerName);
		Fighter f = new Fighter();
		GameObject parent = Make(layerName, null, x, 0f);
		f.Parent = parent.AddComponent<PlayerParent>();
		f.Torso = Part(parent, "Torso", 0f, 0f, layer);
		f.Torso.AddComponent<LimitRigidBody2DVelocity>();
		f.Torso.AddComponent<MoveCenterOfMass>().yValue = -0.5f;
		f.Head = Part(parent, "Head", 0f, 1.2f, layer);
		f.Head.tag = "Head";
		EnableOnlyOneSpriteRenderer costumes = f.Head.AddComponent<EnableOnlyOneSpriteRenderer>();
		costumes.OptionalSprites = Children(f.Head, 3, Art);
		costumes.IsHead = true;
		// The first fighter creates the material and the second reuses it through ??, so both
		// heads share one instance.
		costumes.VictoryParticleHeads = VictoryParticleHeads = VictoryParticleHeads ?? new Material();
		// The hands sit 0.8 to either side of the torso and 0.3 above it. Hand adds their Grabber
		// components, so the lookups below find one on each hand.
		f.LeftHand = Hand(parent, "LeftHand", -0.8f, layer);
		f.RightHand = Hand(parent, "RightHand", 0.8f, layer);
		f.Parent.GrabberLeftHand = f.LeftHand.GetComponent<Grabber>();
		f.Parent.GrabberRightHand = f.RightHand.GetComponent<Grabber>();
		f.Leg = Part(parent, "Leg", 0f, -1f, layer);
		f.Leg.AddComponent<KickOtherPlayer>();
		return f;
	}

	static GameObject Part(GameObject parent, string name, float x, float y, int layer) {
		GameObject part = Make(name, parent.transform, x, y);
		part.layer = layer;
		// Every part gets drag 5. With this host's physics, each 0.02 s fixed step divides a
		// part's velocity by 1 + 5 × 0.02 = 1.1.
		part.AddComponent<Rigidbody2D>().drag = 5f;
		part.AddComponent<Collider2D>();
		Art(part);
		return part;
	}

	static GameObject Hand(GameObject parent, string name, float x, int layer) {
		GameObject hand = Part(parent, name, x, 0.3f, layer);
		// The hinge joint is added to the hand itself and handed to its Grabber as the joint it
		// grabs with.
		hand.AddComponent<Grabber>().GrabbingJoint = hand.AddComponent<HingeJoint2D>();
		return hand;
	}

	/// <summary>
	/// A level is a named child of LevelsParent with two decorations (Home0 and Home1 for Home) and
	/// a ground 3 units below its origin.
	/// </summary>
	static GameObject MakeLevel(GameObject parent, string name, float cliff) {
		GameObject go = Make(name, parent.transform);
		Level level = go.AddComponent<Level>();
		level.CliffPosFromCenter = cliff;
		level.OptionalObjectSet1 = Children(go, 2, deco => { Art(deco); return deco; });
		// Sets 2 to 5 all share one empty array, so those sets hold no objects.
		level.OptionalObjectSet2 = level.OptionalObjectSet3 = level.OptionalObjectSet4 = level.OptionalObjectSet5 = new GameObject[0];
		Art(Make(name + "Ground", go.transform, 0f, -3f));
		return go;
	}

	/// <summary>
	/// Levels and both fighters must already exist, since HueRandomizer is wired to them at the
	/// end; decor holds the hills and decor2 the sun.
	/// </summary>
	void BuildUI(SpriteRenderer[] decor, SpriteRenderer decor2) {
		GameObject canvas = new GameObject("Canvas");

		GameObject score = Make("ScoreUI", canvas.transform);
		Score = score.AddComponent<ScoreUI>();
		Score.ScoreTextP1 = Make("ScoreTextP1", score.transform, 100f, 620f).AddComponent<Text>();
		Score.ScoreTextP2 = Make("ScoreTextP2", score.transform, 1180f, 620f).AddComponent<Text>();
		// P1's symbols run right from 100 (100, 160, 220) and P2's run left from 1180 (1180, 1120,
		// 1060), so both rows grow toward the middle.
		Score.P1ScoreSymbolsInOrder = LifeSymbols(score, "P1Life", 100f, 60f);
		Score.P2ScoreSymbolsInOrder = LifeSymbols(score, "P2Life", 1180f, -60f);
		Score.HeadIconParticles = Make("HeadIconParticles", score.transform).AddComponent<ParticleSystem>();
		Master.ScoreUIScript = Score;

		GameObject intro = Make("IntroTexts", canvas.transform);
		DecreaseAlpha fade = intro.AddComponent<DecreaseAlpha>();
		fade.UITexts = new[] { Make("Title", intro.transform).AddComponent<Text>() };
		fade.UITexts[0].text = "FIGHT!";
		fade.UIImages = new[] { Make("Logo", intro.transform).AddComponent<Image>() };
		fade.TextMeshes = new[] { Make("Hint", intro.transform).AddComponent<tk2dTextMesh>() };

		// MainMenu must exist before MenuButton, which parents each button under it.
		MainMenu = Make("MainMenu", canvas.transform);
		MainMenu.AddComponent<KeyboardMainMenu>();
		OnePlayerButton = MenuButton("OnePlayerButton", Master.StartGameP1);
		TwoPlayerButton = MenuButton("TwoPlayerButton", Master.StartGameP2);
		Master.MainMenu = MainMenu;

		VictoryScreen = Make("VictoryScreen", canvas.transform);
		// Deactivated before its components are added, so they are not woken until GameMaster
		// shows the screen.
		VictoryScreen.SetActive(false);
		VictoryScreen.AddComponent<KeyboardVictoryScreen>();
		VictoryScreen.AddComponent<ScaleFXOnEnable>();
		GameObject victoryTitle = Make("VictoryTitle", VictoryScreen.transform, 640f, 400f);
		Text victoryText = victoryTitle.AddComponent<Text>();
		victoryText.text = "VICTORY!";
		victoryText.color = Color.red;
		VictoryScreen.AddComponent<RandomHueTint>().TextsToUse = new[] { victoryText };
		VictoryGradient = victoryTitle.AddComponent<Gradient>();
		Master.VictoryScreen = VictoryScreen;

		// BonusMessageHandler.Awake collects the four text children made below as its pool and
		// hides them. The object sits at the root, not under the canvas.
		GameObject bonus = Make("BonusMessages", null);
		Bonus = bonus.AddComponent<BonusMessageHandler>();
		Bonus.P1Color = Color.blue;
		Bonus.P2Color = Color.red;
		Bonus.CelebrationColor = Color.yellow;
		Children(bonus, 4, go => go.AddComponent<tk2dTextMesh>());

		GameObject hues = new GameObject("HueRandomizer");
		HueRandomizer hue = hues.AddComponent<HueRandomizer>();
		hue.LevelsParentScript = Levels;
		hue.Player1Parent = P1.Parent.transform;
		hue.Player2Parent = P2.Parent.transform;
		hue.SRScriptsTocolor = decor;
		hue.SRScriptsTocolor2 = new[] { decor2 };
		hue.UITextsWithComplementaryColor = new[] { Score.ScoreTextP1, Score.ScoreTextP2 };
		Master.HueRandomizerScript = hue;
	}

	/// <summary>
	/// Three symbols at y 680, the i-th at x + step × i.
	/// </summary>
	static GameObject[] LifeSymbols(GameObject score, string name, float x, float step) {
		GameObject[] symbols = new GameObject[3];
		for (int i = 0; i < symbols.Length; i++) {
			symbols[i] = Make(name + i, score.transform, x + step * i, 680f);
			symbols[i].AddComponent<Image>().sprite = BlankSprite();
			// Added disabled, so the ping-pong scaling does not run until something enables it.
			symbols[i].AddComponent<PingPongScaleWithRealTime>().enabled = false;
			symbols[i].AddComponent<ScaleUpEffect>();
			symbols[i].AddComponent<ShakeObject>();
		}
		return symbols;
	}

	PressHandler MenuButton(string name, UnityEngine.Events.UnityAction start) {
		GameObject button = Make(name, MainMenu.transform);
		button.AddComponent<Image>();
		button.AddComponent<PlayerButton>().PressedHighLight = Make(name + "HighLight", button.transform);
		PressHandler press = button.AddComponent<PressHandler>();
		press.OnPress.AddListener(start);
		return press;
	}
}
