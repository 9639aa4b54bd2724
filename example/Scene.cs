/*
 * Builds the play scene as Unity loads one: the world is reset, each object is created under an
 * inactive root with its components attached and its fields set, and only then is the root
 * activated. AddComponent wakes nothing below an inactive parent, so every Awake runs after all
 * fields are filled, depth first in the order the objects were added. Small helpers place each
 * child relative to its parent and hide or equip it.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the play scene as Unity loads it: every object under an inactive root with its fields
/// set, then the root is activated and Awake runs. Art and sound are blank placeholders.
/// </summary>
public class Scene
{
	public GameObject root, ground, platform;
	public PlayerController player;

	/// <summary>
	/// Engine.Reset runs first, so a new Build discards the earlier scene's objects, saved prefs
	/// and files, clock and pending callbacks.
	/// </summary>
	public static Scene Build(string adUnitId = "ca-app-pub-test/1")
	{
		Engine.Reset();
		var scene = new Scene { root = new GameObject("Scene") };
		scene.root.SetActive(false);
		scene.Fill(adUnitId);
		// The player, added last, wakes after every other object; objects left inactive by Hidden
		// are skipped until they are shown.
		scene.root.SetActive(true);
		return scene;
	}

	void Fill(string adUnitId)
	{
		var camera = Add("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographicSize = 5;
		camera.AddComponent<AudioListener>();

		// The ground's top is at y 0; the one-way platform's top at y 3, from x 20 to 30.
		ground = Add("Ground", 500, -5);
		ground.tag = "Ground";
		ground.layer = LayerMask.NameToLayer("Ground");
		// Centred at x 500, the ground spans x 0 to 1000, beyond the map length of 600 set below.
		ground.AddComponent<Collider2D>().size = new Vector2(1000, 10);
		platform = Add("Platform", 25, 2.75f);
		platform.tag = "Ground";
		platform.layer = ground.layer;
		platform.AddComponent<Collider2D>().size = new Vector2(10, 0.5f);
		platform.AddComponent<PlatformEffector2D>();
		platform.AddComponent<EffectorPassThrough>();

		Add("DataManager").AddComponent<DataManager>();
		Add("Ground Controller").AddComponent<GroundController>().mapLenght = 600;
		var music = Add("Sound Controller").AddComponent<SoundController>();
		music.sourceMusic = music.gameObject.AddComponent<AudioSource>();
		music.sourceMusic.Play();
		var sounds = Add("Sounds In Game").AddComponent<SoundsInGame>();
		sounds.backClips = new[] { new AudioClip { name = "back 1" }, new AudioClip { name = "back 2" } };
		sounds.backSpecialClip = new AudioClip { name = "special" };
		Add("Facebook").AddComponent<FacebookController>();
		Add("Firebase").AddComponent<FirebaseManager>();

		var ads = Add("AdMob").AddComponent<AdMobManager>();
		ads.AppID = adUnitId;
		// Every ad format uses the one unit id; an empty id makes each load report
		// OnAdFailedToLoad on the next Engine.Step.
		ads.bannerAndroid = ads.nativeAndroid = ads.interAnroid = ads.rewardAndroid = adUnitId;
		ads.ObjectNative = Add("Native Ad");
		var banner = ads.ObjectNative.AddComponent<AdModBanner>();
		banner.IconTexture = Add("Icon", 0, 0, ads.ObjectNative).AddComponent<RawImage>();
		banner.ImageTextures = Add("Image", 0, 0, ads.ObjectNative).AddComponent<RawImage>();
		banner.LogoTexture = Add("Logo", 0, 0, ads.ObjectNative).AddComponent<RawImage>();
		banner.HeadlineText = Add("Headline", 0, 0, ads.ObjectNative).AddComponent<Text>();
		banner.ActionText = Add("Action", 0, 0, ads.ObjectNative).AddComponent<Text>();

		var page = Add("Page Play").AddComponent<PagePlay>();
		page.tutorial = Hidden("Tutorial", page.gameObject);
		page.boxSaveMe = Hidden("Box Save Me", page.gameObject);
		// The popup and its button start inactive, so the button stays off until
		// Spin.SetButtonAdsReward shows it.
		page.PopupSpin = SpinPopup(page.gameObject);
		page.boxComplete = Hidden("Box Complete", page.gameObject);
		page.boxCongrateLevel72 = Hidden("Box Congrate 72", page.gameObject);
		page.txtTimer = Add("Timer", 0, 0, page.gameObject).AddComponent<Text>();
		page.txtMetter = Add("Metter", 0, 0, page.gameObject).AddComponent<Text>();
		page.txtCoin = Add("Coin", 0, 0, page.gameObject).AddComponent<Text>();
		page.txtTimePlay = Add("Time Play", 0, 0, page.gameObject).AddComponent<Text>();
		page.imgProcess = Add("Process", 0, 0, page.gameObject).AddComponent<Image>();
		page.imgSuft = Add("Suft", 0, 0, page.gameObject).AddComponent<Image>();
		// The menu's spin popup hangs from the root, apart from the play page's own popup.
		Add("Page Menu").AddComponent<PageMenu>().Popup_LuckySpin = SpinPopup(root);

		// Starts 15 behind the player at x 0; WaveTeleport levels 0 to 3 then set 12, 9, 6 or 3
		// behind, so level 2 with the player at x 40 gives x 34.
		var wave = Add("Wave", -15, 0).AddComponent<Enemy>();
		wave.enemyType = EnemyType.Wave;
		wave.waveDistances = new float[] { 12, 9, 6, 3 };

		var body = Add("Player", 0, 0);
		body.layer = LayerMask.NameToLayer("Player");
		body.AddComponent<Rigidbody2D>();
		body.AddComponent<HingeJoint2D>().enabled = false;
		player = body.AddComponent<PlayerController>();
		player.pagePlay = page;
		player.runSpeeds = new float[] { 6, 7, 8 };
		player.jumpSpeed = 10;
		player.speedSuft = 8;
		player.groundCheck = Add("Ground Check", 0, 0, body).transform;
		player.groundedRadius = 0.2f;
		player.whatIsGround = LayerMask.GetMask("Ground", "Ground-Force");
		player.bodyCollider = Add("Body", 0, 0.5f, body).AddComponent<Collider2D>();
		// Lengths are seconds at time scale 1; AnimationControl.Play divides by the scale, so die1
		// at scale 2 lasts 0.5 s, and any name not listed has length 0.
		player.animator = Animated(Add("Skeleton", 0, 0, body), "jump_up", 0.3f, "jump_ down_2", 0.2f, "jump_down", 0.4f, "die1", 1, "die2", 1, "die3", 1, "die4", 1);
		player.animator.skeletonAnimation.gameObject.AddComponent<MeshRenderer>();
		player.parachute = Add("Parachute", 0, 1, body);
		player.fxSurt = Add("FX Surf", 0, 0, body);
		player.Rhino = Part("Rhino", body, ItemType.Rhino);
		player.skateboard = Part("Skateboard", body, ItemType.Skateboard);
		Animated(player.skateboard, "xoay1", 0.6f, "xoay2", 0.6f);
		Add("Board", 0, 0, player.skateboard);
		player.Bird = Add("Bird", 0, 1, body);
		player.flyingCarpet = Part("Flying Carpet", body, ItemType.FlyingCarpet);
		player.protect = Part("Protect", body, ItemType.Protect);
		Add("Shield", 0, 0, player.protect);
		player.magnet = Part("Magnet", body, ItemType.Magnet);
		player.soundJump = player.soundSuft = player.soundDown = player.soundReborn = new AudioClip();
		player.deadClips = new[] { new AudioClip() };
	}

	/// <summary>
	/// Parents first, then sets localPosition, so x and y count from the parent, or from the root
	/// when none is given.
	/// </summary>
	GameObject Add(string name, float x = 0, float y = 0, GameObject parent = null)
	{
		var go = new GameObject(name);
		go.transform.parent = (parent ?? root).transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// Inactive at once, so components added to it later run no Awake until it is shown.
	/// </summary>
	GameObject Hidden(string name, GameObject parent)
	{
		var go = Add(name, 0, 0, parent);
		go.SetActive(false);
		return go;
	}

	GameObject SpinPopup(GameObject parent)
	{
		var popup = Hidden("Popup Spin", parent);
		popup.AddComponent<Spin>().btnSpin = Hidden("Button Spin", popup).AddComponent<Button>();
		return popup;
	}

	GameObject Part(string name, GameObject player, ItemType itemType)
	{
		var part = Add(name, 0, 0, player);
		part.AddComponent<Sparepart>().itemType = itemType;
		return part;
	}

	/// <summary>
	/// An AnimationControl with its skeleton, and the lengths of its non-looping animations, as
	/// name and seconds pairs.
	/// </summary>
	static AnimationControl Animated(GameObject go, params object[] lengths)
	{
		var animation = go.AddComponent<AnimationControl>();
		animation.skeletonAnimation = go.AddComponent<SkeletonAnimation>();
		for (int i = 0; i < lengths.Length; i += 2)
		{
			// Names and lengths come in pairs; Convert.ToSingle takes the boxed ints such as 1 as
			// well as floats, where a cast to float would throw.
			animation.skeletonAnimation.durations[(string)lengths[i]] = System.Convert.ToSingle(lengths[i + 1]);
		}
		return animation;
	}
}
