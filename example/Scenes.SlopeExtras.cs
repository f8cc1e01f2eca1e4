// The slope's pause menu with the settings and shop it opens, the popup view, and the captions of the practice
// hints, tutorial buttons, replay button, tier choice, wind sock and debug panel, so `look` shows them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Adds the slope's popups, pause, settings, shop, login and info panels, and captions, and
	/// wires the debug panel. All of these go under the UI root taken from the view's parent.
	/// </summary>
	static void SlopeJobs(InGameView view, DebugView debug)
	{
		Transform ui = view.transform.parent;
		PopupView popup = Make("Popup", ui).AddComponent<PopupView>();
		// The progress and message popups start with empty text. Their labels are then looked up
		// among the popups' children, inactive ones included.
		popup.progressObject = Popup("ProgressPanel", popup.transform, "");
		popup.messageObject = Popup("MessagePanel", popup.transform, "");
		(popup.progressLabel, popup.messageLabel) = (popup.progressObject.GetComponentInChildren<UILabel>(true), popup.messageObject.GetComponentInChildren<UILabel>(true));

		PausePanelManager pause = view.pausePanel.GetComponent<PausePanelManager>();
		Transform p = pause.transform;
		Label("Title", p, "PAUSED");
		// The next line finds the panels these make by the names SettingPanel and ShopPanel under
		// the UI root, so those names must match.
		Settings(ui, "PausePanelManager.OnBackButtonClickAtSettingPanel");
		Shop(ui, "PausePanelManager.OnBackButtonClickAtShopPanel");
		(pause.settingPanel, pause.shopPanel) = (ui.Find("SettingPanel").gameObject, ui.Find("ShopPanel").gameObject);
		// The pause panel and the HUD share one login panel.
		pause.loginPanel = view.loginPanel = Login(ui, "LoginView.OnBackButtonClick").gameObject;
		// Here the shadow, jump-button and flip toggles also apply their choice to the HUD.
		SettingPanelManager settings = pause.settingPanel.GetComponent<SettingPanelManager>();
		foreach (var (toggle, handler) in new[] { (settings.shadowsToggle, "OnShadowToggleClickAtSettingPanel"), (settings.jumpControlToggle, "OnJumpToggleClickAtSettingPanel"),
			(settings.flipControlsToggle, "OnFlipControlToggleClickAtOption") })
		{
			List<string[]> events = toggle.GetComponent<TouchEvents>().events;
			// Each toggle's first event list keeps its own handler and has the DebugView one
			// appended, so the list must already have an entry 0.
			events[0] = events[0].Append("DebugView." + handler).ToArray();
		}
		pause.confirmOnExit = Popup("ConfirmOnExit", p, "LEAVE THIS RUN FOR THE MAIN MENU?");
		pause.confirmOnStartOver = Popup("ConfirmOnStartOver", p, "START THIS LEVEL OVER? ITS PROGRESS WILL BE LOST.");
		pause.errorConnection = Popup("ErrorConnection", p, "CHECK YOUR INTERNET CONNECTION");
		pause.postScoreMessage = Events(Popup("PostScoreMessage", p, "", false), "PausePanelManager.DisablePostScoreMessage");
		Buttons(p, "PausePanelManager", "OnResumeButtonClick OnMainMenuButtonClick OnMainMenuButtonClickDirect OnSettingButtonClick OnShopButtonClick OnStartOverButtonClick " +
			"OnShareGameButtonClick PostScoreOnAPI OnSponsorsButtonClick OnCreditsButtonClick OnLeaderboardButtonClick OnHelpButtonClick");
		Buttons(pause.confirmOnExit.transform, "PausePanelManager", "OnOKButtonClickAtConfirm OnCancelButtonClickAtConfirm");
		Buttons(pause.confirmOnStartOver.transform, "PausePanelManager", "OnYesButtonClickAtConfirmOnStartOver OnNoButtonClickAtConfirmOnStartOver");
		// For each name, a titled panel is made, stored by reflection in PausePanelManager's field
		// of that name, and wired to a back handler. For example, sponsorsPanel gets the title
		// SPONSORS and the handler OnBackButtonClickAtSponsors.
		foreach (string n in new[] { "sponsorsPanel", "helpPanel", "leaderboardPanel", "creditsPanel" })
		{
			GameObject panel = Panel(n, ui, n.Replace("Panel", "").ToUpper());
			typeof(PausePanelManager).GetField(n).SetValue(pause, panel);
			Buttons(panel.transform, "PausePanelManager", "OnBackButtonClickAt" + char.ToUpper(n[0]) + n.Substring(1).Replace("Panel", ""));
		}

		// This is the TierSelection made in Slope, found by its name.
		TierSelection tiers = ui.Find("TierSelection").GetComponent<TierSelection>();
		Label("Title", tiers.tierSelectionPopup.transform, "CHOOSE A TIER");
		// Each tier button's selected child, made in Slope, is found by name and captioned.
		foreach (GameObject b in new[] { tiers.tier1Button, tiers.tier2Button, tiers.tier3Button }) b.transform.Find("selected").gameObject.AddComponent<UILabel>().text = "SELECTED";

		// The wind sock is the one Slope added, found by type.
		foreach (var (g, text) in new[] { (view.startInstruction, "TOUCH TO START YOUR PRACTICE RUN"), (view.tiltInstruction, "TILT TO TURN LEFT OR RIGHT"),
			(view.jumpInstruction, "JUMP NOW!"), (view.joystickInstruction, "USE THE JOYSTICK IN THE AIR"), (view.aimInstruction, "AIM FOR THE LANDING ZONE"),
			(view.skipTutorialButton, "SKIP TUTORIAL"), (view.skipTutorialButtonPractice, "SKIP TUTORIAL"), (view.tapToProceedButton, "TAP TO PROCEED"),
			(view.practiceMenu, "PRACTICE"), (view.replayButton, "REPLAY"), (view.tapToProceedButtonForVideo, "TAP TO CONTINUE"), (Object.FindObjectOfType<WindSock>().windLabel, "WIND") })
			g.AddComponent<UILabel>().text = text;

		// The debug panel's buttons are their captions; the HUD's tuning sliders and buttons sit in the views the panel opens.
		foreach (var (l, text, handler) in new[] { (debug.fpsButtonLabel, "FPS On", "OnFPS"), (debug.timerButtonLabel, "Timer On", "OnTimer"), (debug.lightButtonLabel, "Light Off", "OnLight"),
			(debug.cordButtonLabel, "Cord On", "OnCord"), (debug.flyButtonLabel, "Fly On", "OnFlyView"), (debug.gravityButtonLabel, "Gravity Off", "OnGravityView"),
			(debug.jumpFactorButtonLabel, "Jump factor Off", "OnJumpFactorView"), (debug.accSensitivityButtonLabel, "AccSensitivity Off", "OnAccSensitivity"),
			(debug.joyStickSliderButtonLabel, "JoyStick Slider On", "OnJoyStickSlider"), (debug.windControllerLabel, "Wind Controller On", "OnWindController"),
			(debug.windOnOffLable, "Wind Off", "OnWindOnOffButtonClick"), (debug.jumpButtonLable, "Jump Off", "OnJumpOnOffButtonClick"), (debug.levelSelectionLabel, "", "OnLevelChange"),
			(debug.skyboxLabel, "", "OnSkybox"), (debug.shadowLabel, "", "OnShadow") })
		{
			l.text = text;
			// Each label is moved into the debug panel and wired to its DebugView handler. The
			// level, skybox and shadow labels start without text.
			l.transform.SetParent(debug.debugObject.transform, false);
			Events(l.gameObject, "DebugView." + handler);
		}
		Buttons(debug.transform, "DebugView", "OnDebug");
		Buttons(debug.debugObject.transform, "DebugView", "OnBonusLevel ResetToDefault OnFlipControlButtonClick");
		Buttons(debug.flyPanel.transform, "DebugView", "OnFlyView");
		// The fly view's buttons take NGUI's press and release, which DebugView listens to: a held direction moves the camera, the held middle turns it.
		foreach (var (g, text) in new[] { (debug.upButton, "UP"), (debug.downButton, "DOWN"), (debug.leftButton, "LEFT"), (debug.rightButton, "RIGHT"), (debug.middleButton, "TURN") })
		{
			g.transform.SetParent(debug.flyPanel.transform, false);
			// The collider is what lets NGUI deliver touches to the button.
			g.AddComponent<BoxCollider>();
			g.AddComponent<UIButton>();
			g.AddComponent<UILabel>().text = text;
		}
		debug.windController.transform.SetParent(debug.windFactorView.transform, false);
		Events(debug.windController.gameObject, "DebugView.OnWindDirectionChange");
		// The HUD's camera, tilt and joystick sliders move into the debug panel's views but still
		// call InGameView.
		foreach (var (slider, parent, handler) in new[] { (view.cameraSlider, debug.camSlider, "OnCameraSliderChange"),
			(view.sensitivitySlider, debug.accSensitivityObject, "OnAccSensitivitySliderChange"), (view.joyStickSensitivitySlider, debug.joyStickSensitivityObject, "OnJoyStickSensitivitySliderChange") })
			Events(slider.gameObject, "InGameView." + handler).transform.SetParent(parent.transform, false);
		// The plus and minus buttons in the debug views call InGameView handlers as well.
		foreach (var (parent, buttons) in new[] { (debug.camSlider, "OnPlus OnMinus"), (debug.accSensitivityObject, "OnSensitivityPlus OnSensitivityMinus"),
			(debug.gravityView, "OnGravityPlus OnGravityMinus"), (debug.jumpfactorView, "OnJumpPlus OnJumpMinus"), (debug.windFactorView, "OnWindPlus OnWindMinus") })
			Buttons(parent.transform, "InGameView", buttons);
		// The debug readouts and views start hidden.
		foreach (GameObject g in new[] { debug.fpsLabel.gameObject, debug.timerLabel.gameObject, debug.cordLabel.gameObject, debug.flyPanel, debug.windFactorView, debug.joyStickSensitivityObject })
			g.SetActive(false);
	}
}
