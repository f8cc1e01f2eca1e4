// Scene 2, the bonus round: the skier at the top of the screen, the track of rocks and wax coming up from below
// through the pool "BonusRound", the HUD, the help, pause, confirm, summary and loading panels. The persistent
// managers (SoundManager, DataManager, audio, ads) come from the menu's manager prefab.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Registered as scene 2. The static local functions declared at the end of this method
	/// (Inactive, Button, Piece) capture nothing, and inside this method the call Button resolves
	/// to the local one, which takes an active flag, rather than to the class-level Button used by
	/// the menu.
	/// </summary>
	static void Bonus()
	{
		GameObject ui = Make("UI Root", null, null, typeof(UIRoot), typeof(UIManager));
		ui.GetComponent<UIRoot>().manualHeight = 720;
		Transform hud = Make("HUD", ui.transform, null, typeof(UIPanel)).transform;

		// The skier: its body collider crashes on rocks, the wax collider child picks up wax (a trigger).
		GameObject player = Make("Player", null, null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator));
		// The skier sits above the screen's centre while the track starts at y = -7, so the rows
		// rise towards it. At scale 0.2 the 5 x 5 body collider covers 1 x 1 world units, and the
		// child's 6 x 6 wax trigger covers 1.2 x 1.2, so the wax trigger reaches a piece before
		// the body does.
		player.transform.position = new Vector3(0, 3, 0);
		player.transform.localScale = new Vector3(0.2f, 0.2f, 1);
		PlayerMovement pm = player.AddComponent<PlayerMovement>();
		pm.playerCollider = player.GetComponent<BoxCollider2D>();
		pm.playerCollider.size = new Vector2(5, 5);
		GameObject wax = Make("WaxCollider", player.transform, null, typeof(BoxCollider2D));
		pm.playerWaxCollider = wax.GetComponent<BoxCollider2D>();
		pm.playerWaxCollider.size = new Vector2(6, 6);
		pm.playerWaxCollider.isTrigger = true;
		wax.AddComponent<PlayerWaxCollider>().player = pm;
		pm.playerSprite = player.GetComponent<SpriteRenderer>();
		pm.playerAnimator = player.GetComponent<Animator>();
		// Three BonusPlayer entries, each with five named blank sprites and its own hidden
		// ExtraLife sprite child.
		pm.players = Enumerable.Range(0, 3).Select(i => new BonusPlayer {
			sprites = new[] { "Straight", "Left", "Right", "Jump", "Crash" }.Select(n => new Sprite { name = n }).ToArray(),
			playerInstanceSprite = Inactive(Make("ExtraLife" + i, player.transform, null, typeof(SpriteRenderer))) }).ToList();
		pm.yellowWaxPoints = 15; pm.blueWaxPoints = 20; pm.RedWaxPoints = 25; pm.GreenWaxPoints = 10;

		// Each field is fetched by name through reflection. A name that PlayerMovement lacks makes
		// GetField return null, and the scene build then throws at SetValue.
		foreach (string n in new[] { "blueWaxCountLable", "redWaxCountLable", "yellowWaxCountLable", "greenWaxCountLable", "timeValue", "waxPointsCount", "pointPopupLabel" })
			typeof(PlayerMovement).GetField(n).SetValue(pm, Label(n, hud));
		pm.pointPopupLabel.gameObject.SetActive(false);
		pm.pauseButton = Button("PauseButton", hud, "II", true, "PlayerMovement.OnPause");
		pm.pauseObject = Make("PauseIcon", pm.pauseButton.transform);
		pm.playObject = Inactive(Make("PlayIcon", pm.pauseButton.transform));
		pm.pauseMessage = Inactive(Label("PauseMessage", hud, "PAUSED").gameObject);
		pm.jumpButton = Button("JumpButton", hud, "JUMP", true, "PlayerMovement.OnJump").transform;
		// The arrows' press and release are two events: tap the press handler, then the release one.
		pm.leftPressedSprite = Inactive(Make("LeftPressed", Events(Button("LeftButton", hud, "<", true, "PlayerMovement.OnLeftPress"), "PlayerMovement.OnLeftRelease").transform));
		pm.rightPressedSprite = Inactive(Make("RightPressed", Events(Button("RightButton", hud, ">", true, "PlayerMovement.OnRightPress"), "PlayerMovement.OnRightRelease").transform));
		pm.powerTimerParent = Make("PowerTimer", hud);
		pm.powerTimerParentLabel = Label("Label", pm.powerTimerParent.transform);
		// An alpha of 0 keeps this label invisible although it is enabled.
		pm.powerTimerParentLabel.color = new Color(1, 1, 1, 0);
		pm.powerTimer = Label("Seconds", pm.powerTimerParent.transform);
		// Disabled, so the scale tween does not run until it is enabled.
		pm.multiplierBoxAnimation = pm.powerTimerParent.AddComponent<TweenScale>();
		pm.multiplierBoxAnimation.enabled = false;
		pm.lifeSprite = Add<UITexture>("LifeSprite", hud);

		// Help, pause and the two confirmations.
		pm.questionPanel = Panel("HelpPanel", ui.transform, "Steer with left and right, jump over the rocks. Blue wax: an extra life. Green: double points for 10 s. Red: a turbo for race mode. Yellow: more speed.");
		// One tap runs both handlers in this order. Tap resolves each handler to its own
		// component: PlayerMovement on Player and BonusGameManager on its own object.
		Button("CloseButton", pm.questionPanel.transform, "OK", true, "PlayerMovement.HideQuestionPanel", "BonusGameManager.HideHelpPanel");
		Button("HelpButton", hud, "?", true, "PlayerMovement.OnQuestionButtonClick");
		pm.pausePanel = Panel("PausePanel", ui.transform, "Paused");
		// Button name and caption come from the first element. For example, ("MainMenu",
		// "OnMainMenuButtonClick") gives MainMenuButton with the caption MAINMENU, calling
		// PlayerMovement.OnMainMenuButtonClick.
		foreach (var (b, handler) in new[] { ("Resume", "OnPause"), ("Reset", "ResetGame"), ("MainMenu", "OnMainMenuButtonClick") })
			Button(b + "Button", pm.pausePanel.transform, b.ToUpper(), true, "PlayerMovement." + handler);
		pm.confirmationPanel = Panel("QuitConfirm", ui.transform, "Quit to the main menu?");
		pm.confirmResetPanel = Panel("ResetConfirm", ui.transform, "Start over? The level's progress will be reset.");
		// Both panels get objects named YesButton and NoButton, so a lookup by name can find
		// either one. Tap goes by handler, and each handler is unique.
		foreach (var (p, yes, no) in new[] { (pm.confirmationPanel, "BackToMainLevel", "OnQuitCancelButtonClick"), (pm.confirmResetPanel, "OnConfirmReset", "OnDeclineReset") })
		{
			Button("YesButton", p.transform, "YES", true, "PlayerMovement." + yes);
			Button("NoButton", p.transform, "NO", true, "PlayerMovement." + no);
		}

		// The end of the round: the summary counts the wax and the time up, then offers next (restart at level 4).
		pm.summary = Panel("Summary", ui.transform, "Bonus round");
		GameStateView gsv = pm.summary.AddComponent<GameStateView>();
		gsv.isBonusLevel = true;
		gsv.playerMovement = pm;
		// One object serves as both nextButton and restartButton. It and the share button start
		// inactive.
		gsv.nextButton = gsv.restartButton = Button("NextButton", pm.summary.transform, "NEXT", false, "PlayerMovement.LoadNewLevel");
		gsv.shareButton = Button("ShareButton", pm.summary.transform, "REPLAY", false, "PlayerMovement.ShowLastRecordedVideo");
		// Wire runs after the hand assignments, because it fills only fields that do not yet hold
		// a live object.
		Wire(gsv);
		pm.totalScoreInSummary = Label("TotalScore", pm.summary.transform);
		pm.bonusScoreInSummary = Label("BonusScore", pm.summary.transform);
		pm.racemodeMsgInSummary = Label("RaceModeMsg", pm.summary.transform, "Your red wax is a turbo in race mode!").gameObject;
		pm.restartButton = Button("RestartButton", pm.summary.transform, "RESTART", false, "PlayerMovement.RestartLevel");
		pm.mainMenuButton = Button("MainMenuButton", pm.summary.transform, "MAIN MENU", false, "PlayerMovement.OnMainMenuButtonClick");

		// Inactive returns the GameObject it hid, so the LoaderView is added to the already hidden
		// Loading panel.
		LoaderView loader = Inactive(Make("Loading", ui.transform, null, typeof(UIPanel))).AddComponent<LoaderView>();
		loader.loadingTitle = Label("Title", loader.transform);
		loader.loadingDesc = Label("Description", loader.transform);
		loader.adTexture = Add<UITexture>("Ad", loader.transform);
		pm.loaderInstance = loader;
		pm.loadingScreen = loader.gameObject;
		pm.loadingProgress = Add<UISlider>("Progress", loader.transform);
		// Wire runs last for pm, so only the fields not set by hand get named placeholder
		// children. The next two lines rely on it having filled snowParticle and musicParticles;
		// if either stayed null, the build would throw.
		Wire(pm);
		pm.snowParticle.gameObject.AddComponent<Renderer>();
		pm.musicParticles.SetActive(false);

		BonusGameManager bgm = Make("BonusGameManager").AddComponent<BonusGameManager>();
		bgm.playerMovement = pm;
		// The help panel is shared with PlayerMovement, matching its close button, which calls
		// both components.
		bgm.questionPanel = pm.questionPanel;
		bgm.uiRoot = ui.GetComponent<UIRoot>();
		bgm.navigationInstructions = Panel("NavigationInstructions", ui.transform, "Tap left or right to steer, jump to fly over the rocks");
		bgm.tweenPos = new[] { "LeftArrow", "RightArrow" }.Select(n => Add<TweenPosition>(n, bgm.navigationInstructions.transform)).ToArray();
		bgm.tweenScale = new[] { Add<TweenScale>("JumpHint", bgm.navigationInstructions.transform) };
		Button("CloseButton", bgm.navigationInstructions.transform, "GOT IT", true, "BonusGameManager.CloseNavigationInstruction");

		// The track: rows come up from below the screen; rocks are solid, wax is a trigger.
		Make("BonusRound", null, null, typeof(SpawnPool));
		TrackMovement track = Make("Track").AddComponent<TrackMovement>();
		// The track starts below the screen, out of view of the skier at y = 3.
		track.transform.position = new Vector3(0, -7, 0);
		// Rocks are solid and tagged Obstacle. Each wax piece is a trigger tagged with its own
		// name, for example BlueWax.
		track.obstacle = Piece("Rock", "Obstacle", false);
		track.waxes = new[] { "BlueWax", "GreenWax", "RedWax", "YellowWax" }.Select(t => Piece(t, t, true)).ToArray();
		// The track's edges beside the outer lanes: solid, so steering off the track crashes as a rock does.
		foreach (int side in new[] { -1, 1 })
		{
			BoxCollider2D edge = Make(side < 0 ? "LeftEdge" : "RightEdge", null, null, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
			// With x = +/-3.6 and width 1, each edge spans 3.1 to 4.1 units from the centre, and
			// with height 20 it spans y from -10 to 10.
			edge.transform.position = new Vector3(side * 3.6f, 0, 0);
			edge.size = new Vector2(1, 20);
		}

		// Accepts a GameObject or a Component and hides the object, then returns the argument for
		// chaining. Any other Object type throws, because the Component cast gives null.
		static T Inactive<T>(T o) where T : Object { (o as GameObject ?? (o as Component).gameObject).SetActive(false); return o; }

		static GameObject Button(string name, Transform parent, string text, bool active, params string[] handlers)
		{
			// The BoxCollider is added first, so Events finds one and does not add another.
			GameObject b = Events(Make(name, parent, null, typeof(UIButton), typeof(BoxCollider)), handlers);
			Label("Label", b.transform, text);
			// Activation comes last, after the label child exists, so a hidden button also hides
			// its caption.
			b.SetActive(active);
			return b;
		}

		static Transform Piece(string name, string tag, bool trigger)
		{
			// The collider is set on the object that Engine.Prefab returns, not on the one passed
			// in.
			GameObject g = Engine.Prefab(Make(name, null, tag, typeof(SpriteRenderer), typeof(BoxCollider2D)));
			g.GetComponent<BoxCollider2D>().isTrigger = trigger;
			return g.transform;
		}
	}
}
