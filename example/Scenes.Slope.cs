// Scene 1, the slope: a snow slope ending at a 110 m cliff (edge y 40, flat snow y -70) with the jump trigger before the edge, the landing zones,
// race checkpoint and practice zone on the flat snow below, trees, the skier, its camera and the HUD.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	static void Slope()
	{
		// DataManager.instance being null is the test for a slope opened without the menu. In that
		// case the persistent managers are built here. When they already exist, none are added a
		// second time.
		if (DataManager.instance == null) SlopeManagers();
		Transform world = Make("World").transform;
		// The 20° tilt about x lowers the +z end. Half the 117.1 length is 58.55, so the low end
		// sits 58.55 × sin 20° ≈ 20 below y 60, at y 40 and z ≈ -150 (the edge). The high end is
		// at y 80, z ≈ -260.
		Box("Slope", world, "SnowTerrain", new Vector3(0, 60, -205), new Vector3(80, 2, 117.1f), false, 20);
		// Solid boxes hang below their pivot, so this one's top is the snow at y -70, spanning x
		// ±150 and z -300 to 100.
		Box("Flat", world, "SnowTerrain", new Vector3(0, -70, -100), new Vector3(300, 2, 400), false);
		// The jump zone starts just after the live tutorial's tilt hint, long enough that its jump hint shows before the edge.
		Box("DirectionTrigger", world, null, new Vector3(0, 38, -177.5f), new Vector3(55, 28, 80), true).gameObject.AddComponent<DirectionTrigger>().transform.rotation = Quaternion.Euler(0, 90, 0);
		LandingPad[] pads = new LandingPad[3];
		// The pads are off until GameManager switches on those of the current difficulty and tier.
		for (int i = 0; i < 3; i++)
		{
			// LandingZone.D1 + i needs D2 and D3 to follow D1 in the enum. Pad i goes to x 0, -24
			// and 24 in turn, at z -75 on the flat, 10 wide and 36 long.
			pads[i] = Pad("D" + (i + 1), world, LandingPad.LandingZone.D1 + i, new Vector3(new[] { 0, -24, 24 }[i], -70, -75), new Vector3(10, 6, 36));
			pads[i].gameObject.SetActive(false);
		}
		LandingPad race = Pad("RaceCheckPoint", world, LandingPad.LandingZone.Race, new Vector3(0, -70, 100), new Vector3(200, 10, 140));
		// The checkpoint starts with its collider off, so it registers nothing on contact until
		// that collider is enabled again.
		race.GetComponent<BoxCollider>().enabled = false;
		// The practice zone takes D1's place and size but, unlike the pads, stays active.
		LandingPad practice = Pad("PracticeZone", world, LandingPad.LandingZone.Practice, new Vector3(0, -70, -75), new Vector3(10, 6, 36));
		TreeManager trees = Add<TreeManager>("TreeManager", world);
		trees.level1Trees = Make("Level1Trees", trees.transform);
		trees.level2Trees = Make("Level2Trees", trees.transform);
		trees.level2Trees.SetActive(false);
		trees.raceTrees = Make("RaceTrees", trees.transform);
		// Four rows (z -235, -215, -195, -175) on both sides at x ±24 give eight trees. The
		// formula 74 - (205 + z) × 0.364 follows the slope's drop (tan 20° ≈ 0.364). At z -205 a
		// tree's top is y 74 where the surface is at 60, so a solid box 16 tall reaches 2 below
		// the snow and 14 above.
		for (int z = -235; z < -160; z += 20)
			foreach (int x in new[] { -24, 24 }) Box("Tree", trees.level1Trees.transform, "Trees", new Vector3(x, 74 - (205 + z) * 0.364f, z), new Vector3(3, 16, 3), false);

		HuckItCamera cam = Add<HuckItCamera>("Main Camera");
		cam.gameObject.AddComponent<Camera>();
		Add<HuckItAnimationController>("AnimationController");

		Transform ui = Make("UI Root", null, null, typeof(UIRoot)).transform;
		// Moving the UI root to y -1000 puts its objects far below the world, whose lowest surface
		// is the flat at y -70.
		ui.position = new Vector3(0, -1000, 0);
		TierSelection tiers = Wire(Add<TierSelection>("TierSelection", ui));
		// Button n gets the handler TierSelection.OnTier{n}ButtonClick, e.g. OnTier2ButtonClick
		// for the second.
		foreach (var (b, n) in new[] { (tiers.tier1Button, 1), (tiers.tier2Button, 2), (tiers.tier3Button, 3) })
		{
			// SlopeJobs finds this hidden child by the name selected when it adds the tier
			// captions, so the two names must stay equal.
			Make("selected", b.transform).SetActive(false);
			// Reparenting each button under the popup means that hiding the popup below hides all
			// three buttons too.
			Events(b, "TierSelection.OnTier" + n + "ButtonClick").transform.SetParent(tiers.tierSelectionPopup.transform, false);
		}
		Buttons(tiers.transform, "TierSelection", "OnCurrentTierButtonClick");
		tiers.tierSelectionPopup.SetActive(false);
		// One loading screen is shared by GameManager, InGameView and the pause panel.
		GameObject loading = Make("LoadingScreen", ui, null, typeof(UIPanel));
		loading.SetActive(false);
		Wire(Add<FakeLoader>("FakeLoader", ui)).gameObject.AddComponent<UIPanel>();
		Make("NetGlow", world, null, typeof(MeshRenderer), typeof(NetGlowMovement)).GetComponent<NetGlowMovement>().aniamtionCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

		GameManager gm = Add<GameManager>("GameManager");
		gm.environmentPrefab = Engine.Prefab(Make("Environment"));
		gm.level1DirectionalLinesPrefab = gm.level2DirectionalLinesPrefab = gm.raceModeDirectionalLinesPrefab = Engine.Prefab(Make("DirectionalLines"));
		gm.fogColors = new List<Color> { Color.white, Color.gray, Color.black };
		gm.raceCheckPoint = race.gameObject;
		gm.practiceLandingZone = practice.gameObject;
		gm.loadingScreen = loading;
		Tiers.LandingZones all = new Tiers.LandingZones { landingZone = new[] { pads[0].transform, pads[1].transform, pads[2].transform } };
		// Two levels are added to each list. In Levels every tier may use all three pads. In
		// Level1, level 0's tiers use only D1 and level 1's use D1 and D2.
		for (int level = 0; level < 2; level++)
		{
			gm.Levels.Add(new Tiers { tiers = new List<Tiers.LandingZones> { all, all, all } });
			Tiers.LandingZones some = new Tiers.LandingZones { landingZone = level == 0 ? new[] { pads[0].transform } : new[] { pads[0].transform, pads[1].transform } };
			gm.Level1.Add(new Tiers { tiers = new List<Tiers.LandingZones> { some, some, some } });
		}
		Wire(gm);

		InGameView view = Add<InGameView>("InGameView", ui);
		view.gameObject.AddComponent<UIPanel>();
		Transform t = view.transform;
		view.loadingScreen = loading;
		view.jumpTimer = Label("jumpTimer", t);
		// Of the jump timer's six children only bg stays active, and only banner carries text,
		// NICE LANDING!
		foreach (string n in new[] { "banner", "bg", "TempBG", "racebanner", "Circle", "Square" }) Label(n, view.jumpTimer.transform, n == "banner" ? "NICE LANDING!" : "").gameObject.SetActive(n == "bg");
		// This linear 0-to-1 curve is also handed to the skier's speedIncreaseCurve below, so it
		// must be set first.
		view.jumpButtonGlowCurve = new Curve { curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)) };
		view.levelDetails = Make("levelDetails", t);
		Transform frame = Make("Frame", view.levelDetails.transform).transform;
		for (int i = 0; i < 3; i++) Make("Row" + i, frame);
		Transform zones = Make("Zones", frame).transform;
		// Each of the three zones shows its diamond, with circle and square hidden.
		for (int i = 1; i <= 3; i++)
		{
			Transform z = Make("Zone " + i, zones).transform;
			Make("Diamond", z);
			Make("Circle", z).SetActive(false);
			Make("Square", z).SetActive(false);
		}
		view.boostButton = Make("boostButton", t, null, typeof(UIButton), typeof(UISprite), typeof(BoxCollider));
		Add<UISprite>("progress", view.boostButton.transform, false);
		view.touchToStart = Make("touchToStart", t);
		Label("msg", view.touchToStart.transform, "TOUCH TO START");
		view.touchToReset = Make("touchToReset", t);
		Label("msg", view.touchToReset.transform, "TOUCH TO RESET");
		view.countDown = Make("countDown", t, null, typeof(CountDown));
		Label("count", view.countDown.transform);
		view.tutorialInstruction = Label("tutorialInstruction", t).gameObject;
		Make("tiltDevice", view.tutorialInstruction.transform).SetActive(false);
		Make("jumpDevice", view.tutorialInstruction.transform).SetActive(false);
		view.jumpButton = Make("jumpButton", t, null, typeof(UIButton), typeof(BoxCollider));
		view.trickLabel = Label("trickLabel", t);
		view.trickLabel.gameObject.AddComponent<TweenScale>();
		view.trickLabel.gameObject.AddComponent<TweenAlpha>();
		view.jumpBlinkAnimation = Make("jumpBlink", t, null, typeof(Animation), typeof(UILabel)).GetComponent<Animation>();
		view.diamondObjects = new[] { Make("Diamond1", t), Make("Diamond2", t), Make("Diamond3", t) };
		GameStateView results = Wire(Add<GameStateView>("gameStatePanel", t, false));
		results.gameObject.AddComponent<UIPanel>();
		results.difficultySprites = new[] { Make("Beginner", results.transform), Make("Intermediate", results.transform), Make("Other", results.transform) };
		foreach (GameObject g in results.difficultySprites) g.SetActive(false);
		foreach (GameObject g in new[] { results.nextButton, results.restartButton, results.nextButtonRacemode, results.shareButton }) g.SetActive(false);
		view.gameStatePanel = results.gameObject;
		view.pausePanel = Wire(Add<PausePanelManager>("pausePanel", t, false)).gameObject;
		view.pausePanel.AddComponent<UIPanel>();
		view.pausePanel.GetComponent<PausePanelManager>().loadingScreen = loading;
		view.postScoreMessage = Label("postScoreMessage", t).gameObject;
		Wire(view);
		// Off looks up each name as a public field of InGameView by reflection, so every name here
		// must match a field exactly. A field holding nothing is passed over.
		Off(view, "touchToReset", "countDown", "tutorialInstruction", "jumpButton", "jumpTimer", "boostButton", "failureMessage", "tapToProceedButton",
			"popupBgPanel", "videoModel", "joystickVideo", "directionHelper", "loginPanel", "questionPanel", "fakeLoading", "message",
			"tierMessage", "postScoreMessage", "tapToProceedButtonForVideo", "skipTutorialButton", "skipTutorialButtonPractice", "practiceMenu", "helpButton",
			"aimInstruction", "startInstruction", "tiltInstruction", "joystickInstruction", "jumpInstruction", "redWax", "raceModeMsg", "cliffModeMsg",
			"diffMessage", "playObject", "statisticsRightArrow", "postScoreOnAPIinTierMsg", "postFeedOnFBinTierMsg");
		// The failure message shows its popup, and the video its own continue button.
		view.TryBonusRoundPopup.transform.SetParent(view.failureMessage.transform, false);
		view.tapToProceedButtonForVideo.transform.SetParent(view.videoModel.transform, false);
		Label("msg", view.TryBonusRoundPopup.transform, "HAVING TROUBLE? TRY THE BONUS ROUND OR WATCH THE TUTORIAL");
		Label("title", view.videoModel.transform, "JOYSTICK TUTORIAL - WATCH & LEARN");
		Buttons(t, "InGameView", "OnPause");
		// Each control calls the InGameView method named after the dot, so the strings must keep
		// the methods' spellings (such as OnSkipTutorialButtonCliked). The result panel's next,
		// restart and share buttons call InGameView too, and Reset and ShowReplayScreen each serve
		// two buttons.
		foreach (var (g, handler) in new[] { (view.touchToStart, "OnTouchToStart"), (view.touchToReset, "Reset"), (view.jumpButton, "Jump"), (view.boostButton, "OnBoostButtonClick"),
			(view.skipTutorialButton, "OnSkipTutorialButtonCliked"), (view.skipTutorialButtonPractice, "OnSkipTutorialButtonCliked"), (view.tapToProceedButton, "HideTutorialInstructions"),
			(view.tapToProceedButtonForVideo, "HideVideo"), (view.replayButton, "ShowReplayScreen"), (view.helpButton, "OnHelpButtonClick"),
			(view.statisticsLeftArrow, "StatisticsArrowRotationToggle"), (view.statisticsRightArrow, "StatisticsArrowRotationToggle"), (view.postScoreOnAPIinTierMsg, "PostScoreOnAPI"),
			(view.postFeedOnFBinTierMsg, "OnPostFeedOnFBButtonClick"), (results.nextButton, "OnNextTierButtonCick"), (results.nextButtonRacemode, "OnNextTierButtonCickRacemode"),
			(results.restartButton, "Reset"), (results.shareButton, "ShowReplayScreen") })
			Events(g, "InGameView." + handler);
		// The handler names are passed as one space-separated string.
		Buttons(view.TryBonusRoundPopup.transform, "InGameView", "PlayVideoTutorialForLandingFailure OnPlayBonusRound OnEnhancePerformaceButtonClick HideFailureMessage");
		Buttons(view.startInstruction.transform, "InGameView", "OnQuestionHelpButtonClick");
		Buttons(view.questionPanel.transform, "InGameView", "OnCloseButtonClickAtTutorial");
		ui.gameObject.AddComponent<UIManager>().inGameView = view;
		ui.GetComponent<UIRoot>().manualHeight = 720;
		Add<VCAnalogJoystickBase>("stick", ui).vcName = "stick";

		GameObject skier = Make("Skier", null, null, typeof(CharacterController));
		// At z -255 the slope surface is about y 78.2: 50 / cos 20° ≈ 53.2 along the slope from y
		// 60 gives 60 + 53.2 × sin 20°. So the skier starts on the snow near its upper end.
		skier.transform.position = new Vector3(0, 78.3f, -255);
		CharacterController cc = skier.GetComponent<CharacterController>();
		cc.center = new Vector3(0, 0.95f, 0);
		HuckItCharacterControllerNew hc = skier.AddComponent<HuckItCharacterControllerNew>();
		hc.controller = cc;
		hc.slowMotionTime = 0.5f;
		// As a layer mask, 1 selects layer 0 (Default) alone.
		hc.ignoreRayCastMask = 1;
		// A new Curve wraps the same AnimationCurve object as the jump button glow.
		hc.speedIncreaseCurve = new Curve { curve = view.jumpButtonGlowCurve.curve };
		foreach (string n in new[] { "TempTest", "rotRef", "flipRef" }) Make(n, skier.transform);
		// Male and female bodies are both built, and each starts hidden along with its ragdoll.
		foreach (bool female in new[] { false, true })
		{
			string s = female ? "Female" : "Male";
			Transform body = Make(s, skier.transform, null, typeof(Animator)).transform;
			body.gameObject.SetActive(false);
			GameObject ragdoll = Make(s + "Ragdoll", skier.transform);
			Make("Bip001 Pelvis", Make("Bip001", ragdoll.transform).transform, null, typeof(Rigidbody));
			ragdoll.SetActive(false);
			// Fx makes two particle systems under the body, such as MaleSpray0 and MaleSpray1.
			ParticleSystem[] Fx(string n) => new[] { 0, 1 }.Select(i => Make(s + n + i, body, null, typeof(ParticleSystem)).GetComponent<ParticleSystem>()).ToArray();
			// Set writes by reflection to the field named for the male body, or to that name with
			// Female appended for the female one (leftFoot, then leftFootFemale). The controller
			// therefore needs both fields for every name set below.
			void Set(string field, object value) => typeof(HuckItCharacterControllerNew).GetField(field + (female ? "Female" : "")).SetValue(hc, value);
			Set("innerHuckItCharacter", body);
			Set("huckItCharacterRagdoll", ragdoll);
			Set("initialCamPosition", Make("CamPosition", body).transform);
			Set("leftFoot", Make("LeftFoot", body).transform);
			Set("rightFoot", Make("RightFoot", body).transform);
			Set("skiParticles", Fx("Spray"));
			Set("snowFlowers", Fx("Flowers"));
			Set("landSnowFlowers", Fx("LandFlowers"));
		}
		hc.localRotationBasePoint = Make("RotationBase", skier.transform).transform;
		hc.crashParticlePrefab = Make("CrashParticles", null, null, typeof(ParticleSystem));
		hc.skiStripePrefab = Engine.Prefab(Make("SkiStripe"));

		DebugView debug = Add<DebugView>("DebugView", ui);
		debug.player = skier.transform;
		debug.huckItCam = cam;
		debug.skyboxMaterials = Blank<Material>(3);
		debug.levelsTransforms = new[] { Make("Level1Start", world).transform, Make("Level2Start", world).transform, Make("RaceStart", world).transform };
		// All three level starts sit at the skier's start position.
		foreach (Transform s in debug.levelsTransforms) s.position = skier.transform.position;
		debug.snowParticles = new[] { "Snow1", "Snow2" }.Select(n => Make(n, world, null, typeof(ParticleSystem)).GetComponent<ParticleSystem>()).ToArray();
		debug.jumpButtonInGameView = view.jumpButton;
		debug.boostButtonInGameView = view.boostButton;
		// joyStickInGameView is assigned inside the array. A UIAnchor is added only where one is
		// missing, so none gets two.
		foreach (GameObject g in new[] { view.jumpButton, view.boostButton, debug.joyStickInGameView = view.stuntJoystick }) if (!g.GetComponent<UIAnchor>()) g.AddComponent<UIAnchor>();
		Wire(debug).debugObject.SetActive(false);
		Wire(Add<WindSock>("WindSock", world));
		StartCinematics cine = Wire(Add<StartCinematics>("StartCinematics"));
		cine.envPrefab = gm.environmentPrefab;
		// SlopeJobs runs last because it reads objects made above: the pause panel, the debug
		// view's fields, the TierSelection found by name and the wind sock found by type.
		SlopeJobs(view, debug);
	}

	/// <summary>The persistent managers the menu's prefab brings (same components), for a slope loaded without the menu.</summary>
	static void SlopeManagers()
	{
		GameObject m = Make("Managers", null, null, typeof(AudioController), typeof(SoundManager), typeof(DataManager), typeof(AdvertiseView), typeof(CustomAdView), typeof(AdMobMangerNew), typeof(InAppPurchaseManager));
		// The managers are kept across scene loads, so a later slope load finds
		// DataManager.instance already set, provided DataManager sets it.
		Object.DontDestroyOnLoad(m);
	}

	static BoxCollider Box(string name, Transform parent, string tag, Vector3 pos, Vector3 size, bool trigger, float tilt = 0)
	{
		BoxCollider b = Make(name, parent, tag, typeof(BoxCollider)).GetComponent<BoxCollider>();
		b.transform.position = pos;
		// The rotation is set outright, so only the tilt about x remains. A caller turning the box
		// afterwards, as the direction trigger does, replaces that tilt.
		b.transform.rotation = Quaternion.Euler(tilt, 0, 0);
		b.size = size;
		// A solid box hangs below its pivot, so the pivot is its top surface. A trigger sits
		// above, reaching 2 below the pivot: a 28-tall trigger is centred at 12 and spans -2 to
		// 26, and a 6-tall pad spans -2 to 4.
		b.center = trigger ? new Vector3(0, size.y / 2 - 2, 0) : new Vector3(0, -size.y / 2, 0);
		b.isTrigger = trigger;
		return b;
	}

	static LandingPad Pad(string name, Transform parent, LandingPad.LandingZone zone, Vector3 pos, Vector3 size)
	{
		// Pads are always triggers with no tag, each with a Mark child.
		LandingPad p = Box(name, parent, null, pos, size, true).gameObject.AddComponent<LandingPad>();
		p.landingZone = zone;
		Make("Mark", p.transform);
		return p;
	}

	static void Off(object component, params string[] fields)
	{
		// GetField returns null for a name the type lacks, which throws here. Unity's bool test
		// skips unassigned or destroyed objects. A GameObject is hidden itself; any other object
		// is cast to Component and its GameObject is hidden.
		foreach (string f in fields) if (component.GetType().GetField(f).GetValue(component) is Object o && o) (o as GameObject ?? ((Component)o).gameObject).SetActive(false);
	}
}
