// The objects of each scene, built in code as the engine's editor would have saved them, with
// blank placeholder art: plain boxes and blank textures.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Scenes
{
	/// <summary>
	/// Any name not matched here is an adventure level read from its third character on, so "1-3"
	/// gives level 3. A name shorter than three characters, or with no number after that point,
	/// throws.
	/// </summary>
	public static void Build(string scene)
	{
		if (scene == "StartMenu") startMenu();
		else if (scene == "Aventura") lightRunner();
		else if (scene == "Photon") playScene(0);
		else playScene(int.Parse(scene.Substring(2)));
	}

	static GameObject obj(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		// The position is set before parenting, and SetParent with worldPositionStays false keeps
		// local values, so x, y and z end up relative to the parent.
		go.transform.localPosition = new Vector3(x, y, z);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Scale x and y give the box's size, with z fixed at 1. Pass collider false for scenery that
	/// nothing should hit.
	/// </summary>
	static GameObject box(string name, float x, float y, float sx, float sy, GameObject parent, bool collider = true)
	{
		GameObject go = obj(name, x, y, 0, parent);
		go.transform.localScale = new Vector3(sx, sy, 1);
		go.AddComponent<Renderer>();
		if (collider) go.AddComponent<Collider>();
		return go;
	}

	static GUIText text(string name, float x, float y, GameObject parent = null)
	{
		return obj(name, x, y, 0, parent).AddComponent<GUIText>();
	}

	static GUITexture texture(string name, float x, float y, bool active = true)
	{
		GUITexture t = obj(name, x, y, 0, null, active).AddComponent<GUITexture>();
		// The texture takes the object's name, which is what Show prints for it.
		t.texture = new Texture2D { name = name };
		return t;
	}

	// Skins, textures and fonts of a script get blank placeholders named after their field.
	static T art<T>(T script) where T : Component
	{
		// Only public instance fields of the static type T are read, and a field already set is
		// kept. A field of any Texture type gets a Texture2D.
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(script) != null) continue;
			if (f.FieldType == typeof(GUISkin)) f.SetValue(script, new GUISkin { name = f.Name });
			else if (typeof(Texture).IsAssignableFrom(f.FieldType)) f.SetValue(script, new Texture2D { name = f.Name });
			else if (f.FieldType == typeof(Font)) f.SetValue(script, new Font { name = f.Name });
		}
		return script;
	}

	// A section: the ground first, then the ceiling on top of the upper tube, so that falling below
	// or climbing over the course crashes in either orientation, then the tubes with their gap at
	// y 10, where the player flies.
	static GameObject section(string name, float gapBottom, float gapTop, bool start = false)
	{
		// The root sits at y 10, so a child's world y is its local y plus 10.
		GameObject root = obj(name, 0, 10);
		if (start) root.AddComponent<StartLevelEndPosition>();
		else root.AddComponent<LevelEndPosition>();
		box("Ground", 0, -10, 10, 1, root);
		box("Ceiling", 0, 11, 10, 1, root);
		// Worked for TubeSection, with its gap at 7.5..12.5. The lower tube is centred at local -6
		// with height 7, spanning world 0.5..7.5 up from the top of the ground. The upper tube is
		// centred at local 6.5 with height 8, spanning world 12.5..20.5 up to the ceiling. A
		// gapTop not above gapBottom, as in the start and nest sections, builds no tubes.
		if (gapTop > gapBottom)
		{
			box("LowerTube", 0, (gapBottom - 19.5f) / 2, 1, gapBottom - 0.5f, root);
			box("UpperTube", 0, (gapTop + 20.5f) / 2 - 10, 1, 20.5f - gapTop, root);
		}
		return EngineHost.Prefab(root);
	}

	static void startMenu()
	{
		GameObject camera = obj("Main Camera", 0, 1, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		// camera.audio reads back the AudioSource added two lines above, so that AddComponent must
		// come first.
		camera.AddComponent<StarMenuMusicManager>().loop = camera.audio;
		StarMenuCameraChill chill = camera.AddComponent<StarMenuCameraChill>();
		chill.secondsToRotate = 3;
		chill.angleSmooth = 0.5f;
		camera.AddComponent<UnityThreadEventManager>();
		camera.AddComponent<HiResScreenShots>();
		camera.AddComponent<Initializer>();

		StartMenuGuiManager menu = art(camera.AddComponent<StartMenuGuiManager>());
		menu.wProportion = menu.hProportion = 90;
		menu.meRankingColor = new Color(1, 0.8f, 0);
		// LevelIntro and Help start inactive and are reached only through the menu's fields.
		menu.LevelIntro = texture("LevelIntro", 0.5f, 0.5f, false).gameObject;
		// The nine names 1-1 .. 1-9 are the scene names that Build turns into levels 1 to 9.
		for (int i = 1; i <= 9; i++)
		{
			menu.LevelNames.Add("1-" + i);
			menu.LevelTextures.Add(new Texture2D { name = "level 1-" + i });
		}
		menu.helpTexture = texture("Help", 0.5f, 0.5f, false);
		// As a child of the inactive help texture, the text is inactive in the hierarchy too, so
		// Show lists it only while the help is active.
		GUIText help = text("HelpText", -0.4f, 0.4f, menu.helpTexture.gameObject);
		help.text = "Tap to fly through the tubes. Hold the left half of the screen to light the way.";
		help.gameObject.AddComponent<HelpGUIManager>();
		menu.chivatex = text("chivatex", 0, 0.05f);

		// The rotating Photon is scenery and gets no collider.
		GameObject photon = box("Photon", 0, 1, 1, 1, null, false);
		photon.AddComponent<MainMenuPhotonRotation>().rotateY = 30;
	}

	// Photon (level 0) and the adventure levels 1-1 .. 1-9.
	static void playScene(int level)
	{
		// Level 0 is the endless Photon mode. Levels above 0 are the adventure, which gets the F1
		// scripts below.
		bool adventure = level > 0;
		// The player starts at y 10, inside the gap of every tube section.
		GameObject player = obj("Player", 0, 10);
		player.AddComponent<Rigidbody>();
		player.AddComponent<Collider>();
		box("Model", 0, 0, 1, 1, player, false);
		GameObject playerLights = obj("PlayerLights", 0, 0, -1, player);
		playerLights.AddComponent<Light>();

		GameObject sceneryLights = obj("SceneryLights", 0, 20, -5);
		// The scenery light starts at zero intensity, so a run starts dark.
		sceneryLights.AddComponent<Light>().intensity = 0;
		GameObject crash = obj("CrashSound");
		crash.AddComponent<AudioSource>();
		GameObject lightSound = obj("LightSound");
		lightSound.AddComponent<AudioSource>();
		GameObject background = box("Background", 0, 10, 200, 25, null, false);
		// box takes no z, so the background is moved afterwards to z 20, behind the course at z 0.
		background.transform.localPosition = new Vector3(0, 10, 20);
		GameObject particles = obj("Particles");
		particles.AddComponent<ParticleSystem>();
		particles.AddComponent<PauseResumeParticles>();
		GameObject blood = obj("Blood", 0, 0, 0, null, false);
		GUIText energyText = text("EnergyText", 0.05f, 0.95f);
		GUIText distanceText = text("DistanceText", 0.5f, 0.95f);

		GameObject battery = texture("Battery", 0.9f, 0.95f).gameObject;
		GUIEnergyManager energy = battery.AddComponent<GUIEnergyManager>();
		// Bars 1 to 5 sit at x 0.87, 0.89, 0.91, 0.93 and 0.95, from left to right.
		GUITexture[] bars = Enumerable.Range(1, 5).Select(i => texture("BatteryBar" + i, 0.85f + i * 0.02f, 0.95f)).ToArray();
		energy.bb1 = bars[0]; energy.bb2 = bars[1]; energy.bb3 = bars[2]; energy.bb4 = bars[3]; energy.bb5 = bars[4];

		GameObject popup = obj("AchievementPopup", 0.5f, 0.5f);
		popup.AddComponent<HideAchievementOn3Frame>();
		// The title and description are children of the popup, placed just above and below its
		// centre.
		text("AchievementTitleText", 0, 0.05f, popup).gameObject.AddComponent<InGameGUIStyleAdjuster>();
		text("AchievementDescriptionText", 0, -0.05f, popup).gameObject.AddComponent<InGameGUIStyleAdjuster>();

		GameObject camera = obj("Main Camera", 5, 2.5f, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		// As in the menu, the AudioSource must be added before camera.audio is read.
		camera.AddComponent<MusicStarter>().music = camera.audio;
		FMainCameraFollower follower = camera.AddComponent<FMainCameraFollower>();
		follower.player = player;
		follower.zPosition = -10;
		follower.noZoomOffset = follower.lightOffset = 5;
		follower.darkOffset = 3;
		follower.lightField = 60;
		follower.darkField = 40;
		follower.lerpSmooth = 5;
		follower.zoomMode = !adventure;

		GameObject sideCamera = obj("SideCamera", 0, 10, -10);
		PlayCheep cheep = sideCamera.AddComponent<PlayCheep>();
		cheep.pio1 = sideCamera.AddComponent<AudioSource>();
		cheep.pio2 = sideCamera.AddComponent<AudioSource>();
		cheep.pio3 = sideCamera.AddComponent<AudioSource>();

		GameObject status = obj("InGameStatus");
		InGameStatus inGameStatus = status.AddComponent<InGameStatus>();
		inGameStatus.playTexture = texture("PlayTexture", 0.95f, 0.05f);
		inGameStatus.objetos.Add(player);
		inGameStatus.objetos.Add(particles);
		obj("UnityThreadEventManager").AddComponent<UnityThreadEventManager>();

		GUIText fingers = text("FingersText", 0.05f, 0.1f);
		fingers.gameObject.AddComponent<FTouchDemo>().fingersText = fingers;
		text("AxesText", 0.05f, 0.15f).gameObject.AddComponent<AxesGuiController>();
		text("LoadedText", 0.05f, 0.2f).gameObject.AddComponent<LoadedTextScript>();
		// The keyboard helper is shared: ControlAidManager gets it as aid, and the GUI manager
		// gets it as keyboardHelper.
		GameObject keyboardHelper = texture("KeyboardHelper", 0.5f, 0.2f).gameObject;
		keyboardHelper.AddComponent<DeactivateAtStart>();
		obj("ControlAid").AddComponent<ControlAidManager>().aid = keyboardHelper;

		// The conditional's type is InGameGUIManager, so T is that class. art therefore fills only
		// fields declared on it or its bases, not any declared only on F1InGameGUIManager.
		InGameGUIManager gui = art(adventure ? player.AddComponent<F1InGameGUIManager>() : player.AddComponent<InGameGUIManager>());
		gui.menuBoxWidthProportion = 80;
		gui.menuBoxHeightProportion = 60;
		gui.timeToShowAchievement = 2;
		gui.achievementGUI = popup;
		gui.keyboardHelper = keyboardHelper;
		// camera.camera reads back the Camera added to the main camera object above.
		gui.mainCamera = camera.camera;
		gui.inGameStatusGameObject = status;

		// The start section has no tubes. In world y, TubeSection's gap is 7.5..12.5 and
		// HighTubeSection's is 8..13.
		GameObject start = section("StartSection", 0, 0, true);
		List<GameObject> tubes = new List<GameObject> { section("TubeSection", 7.5f, 12.5f), section("HighTubeSection", 8, 13) };
		// The power-up box keeps its collider and sits at the gap height, y 10.
		GameObject powerUp = EngineHost.Prefab(box("PowerUp", 0, 10, 1, 1, null));

		// Photon returns here, so the player never gets both the F and the F1 movement and
		// achievement scripts.
		if (!adventure)
		{
			FPlayerHorizontalMovement h = player.AddComponent<FPlayerHorizontalMovement>();
			h.velocity = 5;
			h.acceleration = 0.05f;
			h.sounds = crash;
			h.blood = blood;
			h.startLevel = start;
			h.prefabList = tubes;
			h.levelCreationDistance = 20;
			h.distanceText = distanceText;
			h.powerUp = powerUp;
			h.powerUpProbability = 0.1f;
			h.puEnergyIncrease = 100;
			h.sideCamera = sideCamera;

			FPlayerVerticalMovement v = player.AddComponent<FPlayerVerticalMovement>();
			v.jumpVelocity = 5;
			v.sideCamera = sideCamera;
			v.rotationMultiplier = 3;
			v.angleSmooth = 5;

			FLightChanger l = player.AddComponent<FLightChanger>();
			l.playerLights = playerLights;
			l.sceneryLights = sceneryLights;
			l.sounds = lightSound;
			l.background = background;
			l.particles = particles;
			l.energyGUI = energyText.gameObject;
			l.bateryGUI = battery;
			l.lightIntensity = 1;
			l.lerpOn = l.lerpOff = 5;
			l.lightEnergy = 1000;
			l.EnergyDecreaseFactor = 200;

			player.AddComponent<AchievementManager>();
			return;
		}

		F1PlayerHorizontalMovement a = player.AddComponent<F1PlayerHorizontalMovement>();
		a.velocity = 5;
		a.acceleration = 0.02f;
		a.sounds = crash;
		a.blood = blood;
		a.startLevel = start;
		a.prefabList = tubes;
		// The specials have a narrower gap, 8..12, or one lowered to 7..12.
		a.specialPrefabList = new List<GameObject> { section("NarrowSection", 8, 12), section("InvertingSection", 7, 12) };
		// Each level is longer, with more specials; from 1-4 on the inverting piece flips the course.
		a.numObstacles = level + 2;
		// Worked: level 3 gives 5 obstacles, 2 intro and specials [1]. Level 4 gives 6, 2 and [1,
		// 2], plus the inverted entry -2. Level 9 gives 11, 3 and [1, 2, 1, 2]. Integer division
		// keeps the intro at 2 until level 5.
		a.numObstaclesIntro = 2 + level / 5;
		a.specialObstaclesDescription = Enumerable.Range(0, level / 2).Select(i => i % 2 + 1).ToArray();
		a.invertedLevels = level >= 4 ? new[] { -2 } : new int[0];
		a.levelCreationDistance = 20;
		a.distanceText = distanceText;
		a.powerUp = powerUp;
		a.birdHouse = section("Nest", 0, 0, false);
		a.victoryLerp = 0.05f;
		a.sideCamera = sideCamera;

		F1PlayerVerticalMovement b = player.AddComponent<F1PlayerVerticalMovement>();
		b.jumpVelocity = 4.9f;
		b.maxVerticalVelocity = 6;
		b.gravity = -9.8f;
		// An altitude of 19 stays below the bottom of the ceiling, which is at world 20.5.
		b.maxAltitude = 19;
		b.sideCamera = sideCamera;
		b.rotationMultiplier = 3;
		b.angleSmooth = 5;

		player.AddComponent<F1AchievementManager>();
	}

	// The light runner.
	static void lightRunner()
	{
		// Unlike the player of the tube scenes, this one has no Rigidbody, only a collider and a
		// renderer.
		GameObject player = obj("Player", 0, 5);
		player.AddComponent<Collider>();
		player.AddComponent<Renderer>();
		// The player's red light starts inactive, as do the particles below.
		GameObject playerLight = obj("PlayerLight", 0, 0, -1, player, false);
		playerLight.AddComponent<Light>().color = new Color(1, 0, 0);
		GameObject sceneryLights = obj("SceneryLights", 0, 15, -5);
		sceneryLights.AddComponent<Light>();
		GameObject crash = obj("CrashSound");
		crash.AddComponent<AudioSource>();
		GameObject lightSound = obj("LightSound");
		lightSound.AddComponent<AudioSource>();
		GameObject particles = obj("Particles", 0, 0, 0, null, false);
		particles.AddComponent<ParticleSystem>();

		// A plane ten units wide a unit of scale, far behind the player; its edge child marks the right end.
		GameObject background = obj("Background", 0, 5, 10);
		background.transform.localScale = new Vector3(4, 1.2f, 1);
		background.AddComponent<Renderer>();
		background.AddComponent<Collider>().size = new Vector3(10, 10, 0.1f);
		// Edge sits at local x 5. With the background's x scale of 4 and the parent at x 0, its
		// world x is 20, the plane's right end.
		obj("Edge", 5, 0, 0, background);

		GameObject camera = obj("Main Camera", 5, 2.5f, -10);
		camera.AddComponent<Camera>();
		MainCameraFollower follower = camera.AddComponent<MainCameraFollower>();
		follower.player = player;
		follower.noZoomOffset = follower.lightOffset = 5;
		follower.darkOffset = 2;
		follower.lightField = 60;
		follower.darkField = 40;
		follower.lerpSmooth = 5;
		follower.zoomMode = true;
		obj("Follower", 3, 0).AddComponent<PlayerXFollower>().player = player;

		// Obstacles at the top of every section, and at the bottom of the second kind, away from the
		// start x, where the player starts and restarts at its height; the ceiling out of reach.
		GameObject top = section("TopBlockSection", 0, 0, false), both = section("BlocksSection", 0, 0, false);
		// GetChild(0) and GetChild(1) are Ground and Ceiling, because section creates them in that
		// order and, with no gap, adds no tubes. Moving the root to y 0 and these children leaves
		// a ground spanning -2..-1 and a ceiling spanning 11.5..12.5.
		foreach (GameObject s in new[] { top, both })
		{
			s.transform.localPosition = new Vector3(0, 0, 0);
			s.transform.GetChild(0).localPosition = new Vector3(0, -1.5f, 0);
			s.transform.GetChild(1).localPosition = new Vector3(0, 12, 0);
		}
		// The blocks stand at x 4, clear of the start x 0. The top-only block spans y 8..11, and
		// the pair spans 9..11 and -1..2, leaving the player's height of y 5 open.
		box("TopBlock", 4, 9.5f, 1, 3, top);
		box("TopBlock", 4, 10, 1, 2, both);
		box("BottomBlock", 4, 0.5f, 1, 3, both);
		EngineHost.Prefab(top);
		EngineHost.Prefab(both);

		PlayerHorizontalMovement h = player.AddComponent<PlayerHorizontalMovement>();
		h.velocity = 5;
		h.sounds = crash;
		h.backGround = background;
		h.bgVelocityFactor = 0.5f;
		h.prefabList = new List<GameObject> { top, both };

		PlayerVerticalMovement v = player.AddComponent<PlayerVerticalMovement>();
		v.energy = 5;
		v.energyMax = 10;
		v.randomLowLimit = 0.1f;
		v.randomHighLimit = 0.9f;
		v.darkLight = playerLight;
		// The marker spheres have no collider and sit at y 11 and -1, near the ceiling and the
		// ground.
		v.topSphere = box("TopSphere", 0, 11, 1, 1, null, false);
		v.bottonSphere = box("BottomSphere", 0, -1, 1, 1, null, false);

		LightChanger l = player.AddComponent<LightChanger>();
		l.playerLights = playerLight;
		l.sceneryLights = sceneryLights;
		l.sounds = lightSound;
		l.background = background;
		l.particles = particles;
	}
}
