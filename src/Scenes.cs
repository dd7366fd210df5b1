/*
 * Program registers Login and Game as levels 0 and 1. Game builds in order of need: inactive
 * templates and the three platform pools first, then the platform manager, audio, cat, scenery and
 * cameras, then one screen-sized canvas holding every screen. It stores each main object in a
 * GameStats field that the scripts read at run time. The helpers at the end build on each other:
 * Make creates and parents an object, Ui gives it a RectTransform and a size, Picture adds a
 * RawImage, and Btn adds a Button. Label, MenuScreen and Toggle specialise these, and Art makes an
 * empty asset that carries only a name.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Builds the game's two scenes as Unity loads them from its scene files: level 0, the login scene,
/// and level 1, the game scene, with blank placeholder art and the objects, components and links
/// that the scripts look up or are wired to.
/// </summary>
public class Scenes
{
	/// <summary>
	/// Distance between two lanes.
	/// </summary>
	const float LaneWidth = 3f;

	public static void Login()
	{
		new GameObject("FBLogin", typeof(FBLoginSceneScript));
	}

	/// <summary>
	/// Order matters wherever a later object needs an earlier one: the mouse template comes before
	/// the invokers that copy it, the audio before the volume button, the cat before the camera and
	/// tree log that follow it, and the pause screen before the HUD that points to it.
	/// </summary>
	public static void Game()
	{
		// Prefabs are kept under an inactive object, out of play until they are instantiated.
		Transform prefabs = new GameObject("Prefabs").transform;
		// Children of an inactive object are inactive too, so the templates run no Start or
		// Update; a copy made with Instantiate is placed at the root and keeps the template's own
		// active flag, so the copy comes to life.
		prefabs.gameObject.SetActive(false);

		// The mouse that waits beside the track, with the arrows that mark it near the cat.
		GameObject runner = Make("MouseRunner", prefabs, Vector3.zero, typeof(CharacterController), typeof(Animator));
		runner.tag = "Mouse";
		Make("MouseRunnerMesh", runner.transform, Vector3.zero, typeof(MeshRenderer));
		MouseRunnerScript mousePrefab = runner.AddComponent<MouseRunnerScript>();
		// The template starts off the track; each MouseInvoker copy is then given a target point
		// on it.
		mousePrefab.isOnTrack = false;
		ArrowsScript arrows = runner.AddComponent<ArrowsScript>();
		arrows.ArrowImage = Ui("Arrow", prefabs, 0, 0, 40, 40, typeof(Image)).GetComponent<Image>();
		arrows.ArrowTexture = Art<Texture>("Arrow");

		// Three pools of platforms: basic ones with bubbles, bridges seen from the side, and
		// advanced ones with mice and hazards.
		PlatformScript[] basic = { Platform(prefabs, "Basic1", 8, 0), Platform(prefabs, "Basic2", 8, 0), Platform(prefabs, "Basic3", 8, 0) };
		for (int lane = 0; lane < 3; lane++)
		{
			// The three basic platforms get their bubbles in lanes 1, 2 and 0 in turn, so no two
			// share a lane; lane 0 is x -3, lane 1 x 0 and lane 2 x 3.
			Bubbles(basic[lane], (lane + 1) % 3, 15);
		}
		// Leaves over the track that are hidden while a runner passes under them.
		DisableObjects leavesTrigger = Piece<DisableObjects>(basic[0], "LeavesTrigger", 0, 25, 0, new Vector3(LaneWidth * 3, 4, 10));
		// The leaves hang 5 up at z 25, above the trigger box, which is 9 wide, 4 tall and 10 long
		// and sits on the ground; theObject is the object handed to the trigger's script.
		leavesTrigger.theObject = Make("Leaves", basic[0].transform, new Vector3(0, 5, 25));
		Part("Leaf0", leavesTrigger.theObject.transform);
		Part("Leaf1", leavesTrigger.theObject.transform);
		// Six points with lastSideView 4 give side-view points 1 to 4 on every bridge and a ground
		// 30 long.
		PlatformScript[] bridge = { Platform(prefabs, "Bridge1", 6, 4), Platform(prefabs, "Bridge2", 6, 4), Platform(prefabs, "Bridge3", 6, 4) };
		Bubbles(bridge[0], 1, 8);
		Piece<SpringScript>(bridge[1], "Spring", 0, 12, 0, new Vector3(LaneWidth * 3, 1, 1)).LaneIndex = 1;
		Piece<JumpInvokerScript>(bridge[2], "JumpInvoker", 0, 10, 0, new Vector3(LaneWidth * 3, 4, 1));
		Bubbles(bridge[2], 1, 14);
		PlatformScript[] advanced = { Platform(prefabs, "Advanced1", 8, 0), Platform(prefabs, "Advanced2", 8, 0), Platform(prefabs, "Advanced3", 8, 0) };
		foreach (PlatformScript platform in advanced)
		{
			// The invoker stands at x 6, two lanes right of the middle and beyond the lane at x 3;
			// its target is placed relative to it at (-6, 0, 6), which puts the target at x 0, z
			// 10 of the platform, in the middle lane.
			MouseInvokerScript invoker = Make("MouseInvoker", platform.transform, new Vector3(2 * LaneWidth, 1, 4)).AddComponent<MouseInvokerScript>();
			invoker.MousePrefab = mousePrefab;
			invoker.Target = Make("MouseTarget", invoker.transform, new Vector3(-2 * LaneWidth, 0, 6)).transform;
		}
		// Each steering trigger comes before an obstacle on the same platform: here lane 1 is
		// steered away from at z 18, ahead of the lane 1 obstacle at z 24.
		Steer(advanced[0], 18, 1);
		Obstacle(advanced[0], 24, 1, false, false);
		Bubbles(advanced[0], 0, 30);
		Piece<SpringScript>(advanced[1], "Spring", 0, 16, 0, new Vector3(LaneWidth * 3, 1, 1)).LaneIndex = 0;
		Steer(advanced[1], 22, 0, 2);
		Obstacle(advanced[1], 28, 1, true, false);
		Obstacle(advanced[2], 18, -1, false, true);
		Steer(advanced[2], 26, 0, 1, 2);
		Obstacle(advanced[2], 32, -1, false, false);

		// The manager keeps five platforms at a time; usedPlatforms starts empty, and each pool
		// keeps the prefab order given above.
		PlatformsManager platforms = new GameObject("PlatformsManager").AddComponent<PlatformsManager>();
		platforms.totalPlatforms = 5;
		platforms.usedPlatforms = new List<Transform>();
		platforms.platfromPrefabs = basic.Select(p => p.transform).ToList();
		platforms.bridgePlatfromPrefabs = bridge.Select(p => p.transform).ToList();
		platforms.advancePlatfromPrefabs = advanced.Select(p => p.transform).ToList();
		GameStats.PlatformMgr = platforms;

		GameObject manager = new GameObject("GameManager", typeof(BestScore));
		GameStats.resetScript = manager.AddComponent<ResetScript>();

		// The two AudioSources are made with the object, before AudioScript is added; Look reads
		// index 0 as the music and index 1 as the effects.
		AudioScript audio = new GameObject("Audio", typeof(AudioSource), typeof(AudioSource)).AddComponent<AudioScript>();
		audio.IntroMusicClip = Art<AudioClip>("IntroMusic");
		audio.BGMusicClip = Art<AudioClip>("GameMusic");
		audio.CoinClip = Art<AudioClip>("Coin");
		audio.BoxClip = Art<AudioClip>("Box");
		GameStats.Audio = audio;

		// The cat, the mouse that steals the bag in the intro, and the mouse that runs with it.
		GameObject cat = new GameObject("Cat", typeof(CharacterController), typeof(Animator));
		cat.tag = "Cat";
		CatScript catScript = cat.AddComponent<CatScript>();
		catScript.CatMeshRenderer = Make("CatMesh", cat.transform, Vector3.zero, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
		catScript.Bag = Make("Bag", cat.transform, new Vector3(0, 0.5f, -0.5f), typeof(MeshRenderer)).transform;
		// The bag thief stands at the root, 2 units ahead of the cat's start, and not under the
		// cat.
		GameObject stealer = Make("MouseWithBag", null, new Vector3(0.5f, 1, 2), typeof(Animation));
		Make("MouseWithBagMesh", stealer.transform, Vector3.zero, typeof(MeshRenderer));
		stealer.GetComponent<Animation>().AddClip(new AnimationClip { name = "MouseWithBagStole", length = 1.5f }, "MouseWithBagStole");
		catScript.MouseWithBag = stealer.transform;
		GameStats.Cat = catScript;

		GameObject mouse = new GameObject("Mouse", typeof(CharacterController), typeof(Animation));
		mouse.tag = "Mouse";
		Make("MouseMesh", mouse.transform, Vector3.zero, typeof(MeshRenderer));
		// A clip is registered under the name it is played by; both mice get a MouseWithBagStole
		// clip 1.5 s long, and the run clip loops every 0.5 s.
		mouse.GetComponent<Animation>().AddClip(new AnimationClip { name = "MouseWithBagRun", length = 0.5f, wrapMode = WrapMode.Loop }, "MouseWithBagRun");
		mouse.GetComponent<Animation>().AddClip(new AnimationClip { name = "MouseWithBagStole", length = 1.5f }, "MouseWithBagStole");
		mouse.AddComponent<Mouse1Script>();

		Make("BlobShadow", cat.transform, Vector3.zero, typeof(MeshRenderer)).AddComponent<BlobShadowController>();

		// Scenery: water whose texture scrolls, a swinging tree log, and rocks merged into one mesh
		// per material.
		GameObject water = Make("Water", null, new Vector3(0, -4, 100), typeof(MeshRenderer), typeof(MeshCollider), typeof(WaterScript));
		water.GetComponent<MeshRenderer>().sharedMaterial = Art<Material>("Water");
		Make("TreeLog", null, new Vector3(-9, 3, 30), typeof(MeshRenderer)).AddComponent<TreeLog>().TargetCharacter = cat.transform;
		Transform rocks = Make("Rocks", null, new Vector3(10, 0, 20), typeof(CombineChildren)).transform;
		// Through i % 2, Rock0 and Rock2 take the Rock material and Rock1 takes Moss, so the merge
		// yields one mesh for each of the two materials.
		Material[] rockMaterials = { Art<Material>("Rock"), Art<Material>("Moss") };
		for (int i = 0; i < 3; i++)
		{
			Transform rock = Make("Rock" + i, rocks, new Vector3(i * 2, 0, i * 3), typeof(MeshFilter), typeof(MeshRenderer)).transform;
			rock.GetComponent<MeshFilter>().sharedMesh = new Mesh { name = "Rock", vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } };
			rock.GetComponent<MeshRenderer>().sharedMaterial = rockMaterials[i % 2];
		}

		Camera mainCamera = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
		mainCamera.tag = "MainCamera";
		mainCamera.fieldOfView = 80;
		CameraScript cameraScript = mainCamera.gameObject.AddComponent<CameraScript>();
		cameraScript.target = catScript;
		GameStats.CamScript = cameraScript;

		// A second camera, away from the track, shows the HUD's 3D bubble and the caught-mouse pose.
		Camera hudCamera = Make("HUD Camera", null, new Vector3(0, -100, 0), typeof(Camera)).GetComponent<Camera>();
		// The pose is a child 3 units in front of the HUD camera; Look reports it as shown while
		// its renderer is enabled.
		DeathPoseScript deathPose = hudCamera.gameObject.AddComponent<DeathPoseScript>();
		deathPose.Poses = new List<Transform> { Make("MouseDeathPose", hudCamera.transform, new Vector3(0, 0, 3), typeof(MeshRenderer)).transform };
		GameStats.DeathPose = deathPose;

		// The canvas is centred on the screen and as large as the screen, so a child at local (0,
		// 120) sits 120 pixels above the centre.
		Canvas canvas = Ui("Canvas", null, Screen.width / 2, Screen.height / 2, Screen.width, Screen.height, typeof(Canvas)).GetComponent<Canvas>();
		GameStats.canvas = canvas;
		Transform ui = canvas.transform;

		// Main menu.
		SplashScript splash = Ui("Splash", ui, 0, 0, 400, 720).AddComponent<SplashScript>();
		UIButtonsScript menu = splash.gameObject.AddComponent<UIButtonsScript>();
		splash.canvas = canvas;
		splash.StartBtn = Label("StartBtn", splash.transform, 0, 120, "START", menu.OnButtonTouched);
		splash.HowToPlayBtn = Label("HowToPlayBtn", splash.transform, 0, 40, "HOW TO PLAY", menu.OnHowToPlayBtnTouched);
		splash.LeaderBoardBtn = Label("LeaderboardBtn", splash.transform, 0, -40, "LEADERBOARD", menu.OnLeaderboardBtnTouched);
		splash.HandCursor = Picture("HandCursor", splash.transform, -170, 0);
		Btn("LikeBtn", splash.transform, 120, -200, splash.OnLikeButtonClicked);
		// The button is made without a handler because its handler belongs to VolumeButtonScript,
		// which can only be added once the button exists; the listener is added afterwards.
		VolumeButtonScript volume = Btn("VolumeBtn", splash.transform, -120, -200, null).gameObject.AddComponent<VolumeButtonScript>();
		volume.VolumeBtn = volume.transform;
		volume.audio = audio;
		// One chained assignment shows the VolumeOn texture and also keeps it as VolumeOnTexture,
		// replacing the texture that Picture named after the button.
		volume.VolumeOnTexture = volume.GetComponent<RawImage>().texture = Art<Texture>("VolumeOn");
		volume.VolumeOffTexture = Art<Texture>("VolumeOff");
		volume.GetComponent<Button>().onClick.AddListener(volume.OnVolumeOnBtnPressed);
		GameStats.Splash = splash;

		// The pause screen and its 3, 2, 1 counter.
		PauseScript pause = MenuScreen<PauseScript>("Pause", ui);
		Label("Paused", pause.transform, 0, 100, "PAUSED");
		Btn("ResumeBtn", pause.transform, 0, 0, pause.Resume);
		Btn("MainMenuBtn", pause.transform, 0, -80, pause.OnMainMenu);
		// The counter is a sibling of the pause screen under the canvas, not its child, so the
		// pause screen's CanvasGroup alpha does not fade it.
		pause.Counter = MenuScreen<CounterScript>("Counter", ui);
		pause.Counter.gameObject.AddComponent<RawImage>();
		pause.Counter.CounterTextures = new[] { Art<Texture>("Counter3"), Art<Texture>("Counter2"), Art<Texture>("Counter1"), Art<Texture>("CounterGo") };
		GameStats.pause = pause;

		// In-game HUD.
		HUDScript hud = Ui("HUD", ui, 0, 320, 1280, 80, typeof(CanvasGroup)).AddComponent<HUDScript>();
		hud.DistanceTxt = Label("Distance", hud.transform, -450, 0, "0 M");
		hud.BubblesTxt = Label("Bubbles", hud.transform, 0, 0, "0");
		hud.KillsTxt = Label("Kills", hud.transform, 400, 0, "0");
		hud.PauseScreen = pause.gameObject;
		Btn("PauseBtn", hud.transform, 580, 0, pause.Pause);
		GameStats.HUD = hud;

		// The 3D bubble sits at the HUD camera and is pointed at the bubbles label; BubbleScript
		// calls its MoveFast when a bubble is taken.
		HUD3D bubble = Make("BubbleIcon", hudCamera.transform, Vector3.zero).AddComponent<HUD3D>();
		bubble.TargetObj = hud.BubblesTxt.rectTransform;
		bubble.BaseCamera = hudCamera;
		bubble.Materials = new[] { Art<Material>("BubbleBlue"), Art<Material>("BubblePink"), Art<Material>("BubbleGreen") };
		bubble.SideMaterials = new[] { Art<Material>("BubbleBlueSide"), Art<Material>("BubblePinkSide"), Art<Material>("BubbleGreenSide") };
		bubble.Faces = new[] { Part("Face0", bubble.transform), Part("Face1", bubble.transform) };
		bubble.Sides = new[] { Part("Side0", bubble.transform), Part("Side1", bubble.transform) };
		GameStats.Hud3D = bubble;

		HowToPlayScript howToPlay = MenuScreen<HowToPlayScript>("HowToPlay", ui);
		Picture("HowToPlayImage", howToPlay.transform, 0, 40);
		Label("Instructions", howToPlay.transform, 0, -120, "SWIPE LEFT OR RIGHT TO CHANGE LANE, UP TO JUMP, DOWN TO SLIDE");
		Btn("BackBtn", howToPlay.transform, -500, -300, howToPlay.OnBackBtnTouched);
		GameStats.HowToPlay = howToPlay;

		// The leaderboard, its row prefab and its three boards' buttons.
		LeaderboardParentScript leaderboard = MenuScreen<LeaderboardParentScript>("Leaderboard", ui);
		Label("LeaderboardTitle", leaderboard.transform, 0, 300, "LEADERBOARD");
		Btn("BackBtn", leaderboard.transform, -500, -300, leaderboard.OnBackBtnTouched);
		LeaderboardScript board = Ui("Board", leaderboard.transform, 100, 0, 600, 560, typeof(VerticalLayoutGroup)).AddComponent<LeaderboardScript>();
		// Each element is an assignment, so the board's fields and this array hold the same three
		// toggles.
		ToggleBtnScript[] toggles =
		{
			board.AllTimeBtn = Toggle("AllTimeBtn", leaderboard.transform, 200),
			board.MonthlyBtn = Toggle("MonthlyBtn", leaderboard.transform, 100),
			board.WeeklyBtn = Toggle("WeeklyBtn", leaderboard.transform, 0),
		};
		foreach (ToggleBtnScript toggle in toggles)
		{
			// A foreach variable is new in each pass, so each lambda compares against its own
			// toggle: AllTimeBtn gets MonthlyBtn and WeeklyBtn.
			toggle.OtherButtons = System.Array.FindAll(toggles, t => t != toggle);
		}
		board.AllTimeBtn.DefaultButton = true;
		LeaderboardFieldScript row = Ui("LeaderboardBar", prefabs, 0, 0, 600, 40, typeof(LayoutElement)).AddComponent<LeaderboardFieldScript>();
		row.NameText = Label("RowName", row.transform, -150, 0, "");
		row.ScoreText = Label("RowScore", row.transform, 200, 0, "");
		row.ScoreTextShadow = Label("RowScoreShadow", row.transform, 202, -2, "");
		board.LeaderboardBar = row;
		leaderboard.Leaderboard = board;
		GameStats.Leaderboard = leaderboard;

		LeaderboardFBScript facebook = MenuScreen<LeaderboardFBScript>("LeaderboardFB", ui);
		Label("ConnectMessage", facebook.transform, 0, 100, "CONNECT WITH FACEBOOK TO SEE THE LEADERBOARD");
		Btn("ConnectBtn", facebook.transform, 0, 0, facebook.FBConnect);
		Btn("BackBtn", facebook.transform, -500, -300, facebook.OnBackBtnTouched);
		GameStats.LeaderboardFB = facebook;

		// Game over: the score counting up, the best score, and the black fade in front.
		EndScreenScript end = MenuScreen<EndScreenScript>("EndScreen", ui);
		RestartBtnScript restart = end.gameObject.AddComponent<RestartBtnScript>();
		end.ScoreTxt = Label("Score", end.transform, 0, 100, "");
		end.ScoreShadowTxt = Label("ScoreShadow", end.transform, 2, 98, "");
		end.BubbleTxt = Label("BubblesCount", end.transform, 0, 40, "");
		end.BubbleShadowTxt = Label("BubblesCountShadow", end.transform, 2, 38, "");
		BestScoreUI best = end.gameObject.AddComponent<BestScoreUI>();
		best.ScoreText = Label("BestScore", end.transform, 0, -20, "");
		best.ShadowText = Label("BestScoreShadow", end.transform, 2, -22, "");
		Btn("RestartBtn", end.transform, -100, -120, restart.OnResetButtonTouched);
		Btn("MainMenuBtn", end.transform, 100, -120, restart.OnMainMenuButtonTouched);
		// The black screen is added to the canvas after every screen before it, so as the later
		// sibling it is drawn in front; because it lies outside the end screen, the end screen's
		// CanvasGroup does not fade it.
		end.BlackScreen = Picture("BlackScreen", ui, 0, 0);
		end.BlackScreen.gameObject.AddComponent<CanvasGroup>();
		GameStats.EndScreen = end;

		ExitScreenScript exit = Ui("ExitScreen", ui, 0, 0, 600, 300).AddComponent<ExitScreenScript>();
		Picture("ExitDialog", exit.transform, 0, 0);
		Btn("YesBtn", exit.transform, -100, -80, exit.OnYesBtnCLicked);
		Btn("NoBtn", exit.transform, 100, -80, exit.OnNoBtnCLicked);
	}

	/// <summary>
	/// A platform prefab, its centre lane and the lanes on each side built with AddPoint, on a solid
	/// box; its track points from the second to lastSideView look from the side.
	/// </summary>
	static PlatformScript Platform(Transform prefabs, string name, int points, int lastSideView)
	{
		PlatformScript platform = Make(name, prefabs, Vector3.zero).AddComponent<PlatformScript>();
		for (int i = 0; i < points; i++)
		{
			platform.AddPoint();
		}
		// After AddPoint has built the points, only the first right and first left side points are
		// placed, one lane to each side and 1 up.
		platform.track.SpheresR[0].transform.localPosition = new Vector3(LaneWidth, 1, 0);
		platform.track.SpheresL[0].transform.localPosition = new Vector3(-LaneWidth, 1, 0);
		// The loop runs from index 1 to lastSideView inclusive, so a lastSideView of 0 leaves
		// every point as it was.
		for (int i = 1; i <= lastSideView; i++)
		{
			platform.track.Spheres[i].GetComponent<TrackPointer>().view = TrackPointer.SIDE_VIEW;
		}
		// The length comes from the point count: 8 points give 40, and 6 give 30.
		float length = 10 + (points - 2) * 5;
		BoxCollider ground = Make("Ground", platform.transform, Vector3.zero, typeof(BoxCollider), typeof(MeshRenderer)).GetComponent<BoxCollider>();
		// Centred half a unit down and half the length along, the box has its top at y 0; it is 5
		// lanes wide and 2 longer than the length, so 8 points give a box from z -1 to 41.
		ground.center = new Vector3(0, -0.5f, length / 2);
		ground.size = new Vector3(LaneWidth * 5, 1, length + 2);
		return platform;
	}

	/// <summary>
	/// A piece of a platform at x across it and z along it: a trigger box of that size from bottom
	/// up, a blank mesh, and the piece's script.
	/// </summary>
	static T Piece<T>(PlatformScript platform, string name, float x, float z, float bottom, Vector3 size) where T : Component
	{
		GameObject piece = Make(name, platform.transform, new Vector3(x, bottom, z), typeof(BoxCollider), typeof(MeshRenderer));
		BoxCollider box = piece.GetComponent<BoxCollider>();
		// A trigger lets runners pass through while OnTriggerEnter still fires, which BubbleScript
		// needs.
		box.isTrigger = true;
		// The centre is raised by half the height so the box runs upward from bottom: a bottom of
		// 1.9 and a height of 1.2 fill 1.9 to 3.1.
		box.center = new Vector3(0, size.y / 2, 0);
		box.size = size;
		return piece.AddComponent<T>();
	}

	/// <summary>
	/// Four bubbles in a lane, from z on, 5 apart.
	/// </summary>
	static void Bubbles(PlatformScript platform, int lane, float z)
	{
		for (int i = 0; i < 4; i++)
		{
			// Lane 0 starting at z 15 gives bubbles at x -3 and z 15, 20, 25 and 30, each half a
			// unit up.
			Piece<BubbleScript>(platform, "Bubble", (lane - 1) * LaneWidth, z + i * 5, 0.5f, Vector3.one);
		}
	}

	/// <summary>
	/// An obstacle across the lanes, whose lane rule and slide rule its script applies; one to slide
	/// under hangs above the ground.
	/// </summary>
	static void Obstacle(PlatformScript platform, float z, int lane, bool laneForEscape, bool glideable)
	{
		// Nine units wide covers all three lanes; a glideable obstacle is 1.2 tall from 1.9 up,
		// and any other is 2 tall from the ground.
		ObstacleScript obstacle = Piece<ObstacleScript>(platform, "Obstacle", 0, z, glideable ? 1.9f : 0, new Vector3(LaneWidth * 3, glideable ? 1.2f : 2, 1));
		obstacle.LaneIndex = lane;
		obstacle.LaneIndexForEscape = laneForEscape;
		obstacle.isGlideable = glideable;
	}

	/// <summary>
	/// An obstacle invoker that steers the computer runners away from the blocked lanes.
	/// </summary>
	static void Steer(PlatformScript platform, float z, params int[] blockedLanes)
	{
		Piece<ObstacleInvoker>(platform, "ObstacleInvoker", 0, z, 0, new Vector3(LaneWidth * 3, 4, 1)).ObstacleIndices = new List<int>(blockedLanes);
	}

	static T Art<T>(string name) where T : Object, new()
	{
		// Only the name is set; Look prints it, and Picture gives a texture its object's name.
		return new T { name = name };
	}

	static GameObject Make(string name, Transform parent, Vector3 localPosition, params System.Type[] components)
	{
		GameObject g = new GameObject(name, components);
		// Passing false keeps the local values, and a null parent leaves the object at the root;
		// the local position is set after parenting.
		g.transform.SetParent(parent, false);
		g.transform.localPosition = localPosition;
		return g;
	}

	static Transform Part(string name, Transform parent)
	{
		return Make(name, parent, Vector3.zero, typeof(MeshRenderer)).transform;
	}

	static GameObject Ui(string name, Transform parent, float x, float y, float width, float height, params System.Type[] components)
	{
		System.Type[] types = new System.Type[components.Length + 1];
		// RectTransform goes first so the object is made with a RectTransform instead of a plain
		// Transform, which the cast below needs.
		types[0] = typeof(RectTransform);
		components.CopyTo(types, 1);
		GameObject g = Make(name, parent, new Vector3(x, y, 0), types);
		((RectTransform)g.transform).sizeDelta = new Vector2(width, height);
		return g;
	}

	static T MenuScreen<T>(string name, Transform parent) where T : Component
	{
		// Every menu screen is 1280 by 720, centred, with a CanvasGroup, and its script is added
		// last.
		return Ui(name, parent, 0, 0, 1280, 720, typeof(CanvasGroup)).AddComponent<T>();
	}

	static Text Label(string name, Transform parent, float x, float y, string text, UnityAction onClick = null)
	{
		Text label = Ui(name, parent, x, y, 300, 50, typeof(Text)).GetComponent<Text>();
		label.text = text;
		if (onClick != null)
		{
			label.gameObject.AddComponent<Button>().onClick.AddListener(onClick);
		}
		return label;
	}

	static RawImage Picture(string name, Transform parent, float x, float y)
	{
		RawImage image = Ui(name, parent, x, y, 80, 80, typeof(RawImage)).GetComponent<RawImage>();
		// Because the texture takes the object's name, Look prints no bracket for it until another
		// texture replaces it.
		image.texture = Art<Texture>(name);
		return image;
	}

	static Button Btn(string name, Transform parent, float x, float y, UnityAction onClick)
	{
		Button button = Picture(name, parent, x, y).gameObject.AddComponent<Button>();
		if (onClick != null)
		{
			button.onClick.AddListener(onClick);
		}
		return button;
	}

	static ToggleBtnScript Toggle(string name, Transform parent, float y)
	{
		// Toggles sit in a column at x -450; as with the volume button, OnTouch is added only once
		// the component exists.
		ToggleBtnScript toggle = Btn(name, parent, -450, y, null).gameObject.AddComponent<ToggleBtnScript>();
		toggle.DefaultTexture = Art<Texture>(name + "Off");
		toggle.SelectedTexture = Art<Texture>(name + "On");
		toggle.GetComponent<Button>().onClick.AddListener(toggle.OnTouch);
		return toggle;
	}
}
