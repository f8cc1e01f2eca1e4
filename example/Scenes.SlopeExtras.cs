// The slope's pause menu with the settings and shop it opens, the popup view, and the captions of the practice
// hints, tutorial buttons, replay button, tier choice, wind sock and debug panel, so `look` shows them.
using UnityEngine;

public static partial class Scenes
{
	static void SlopeJobs(InGameView view, DebugView debug)
	{
		Transform ui = view.transform.parent;
		PopupView popup = Make("Popup", ui).AddComponent<PopupView>();
		popup.progressObject = Popup("ProgressPanel", popup.transform, "");
		popup.messageObject = Popup("MessagePanel", popup.transform, "");
		(popup.progressLabel, popup.messageLabel) = (popup.progressObject.GetComponentInChildren<UILabel>(true), popup.messageObject.GetComponentInChildren<UILabel>(true));

		PausePanelManager pause = view.pausePanel.GetComponent<PausePanelManager>();
		Transform p = pause.transform;
		Label("Title", p, "PAUSED");
		Wire(Panel("SettingPanel", ui, "SETTINGS").AddComponent<SettingPanelManager>());
		Shop(ui);
		(pause.settingPanel, pause.shopPanel) = (ui.Find("SettingPanel").gameObject, ui.Find("ShopPanel").gameObject);
		pause.loginPanel = view.loginPanel = Panel("LoginPanel", ui, "LOG IN FROM THE MAIN MENU TO POST SCORES, SHARE AND WATCH REPLAYS");
		pause.confirmOnExit = Popup("ConfirmOnExit", p, "LEAVE THIS RUN FOR THE MAIN MENU?");
		pause.confirmOnStartOver = Popup("ConfirmOnStartOver", p, "START THIS LEVEL OVER? ITS PROGRESS WILL BE LOST.");
		pause.errorConnection = Popup("ErrorConnection", p, "CHECK YOUR INTERNET CONNECTION");
		pause.postScoreMessage = Popup("PostScoreMessage", p, "", false);
		foreach (string n in new[] { "sponsorsPanel", "helpPanel", "leaderboardPanel", "creditsPanel" })
			typeof(PausePanelManager).GetField(n).SetValue(pause, Panel(n, ui, n.Replace("Panel", "").ToUpper()));

		TierSelection tiers = ui.Find("TierSelection").GetComponent<TierSelection>();
		Label("Title", tiers.tierSelectionPopup.transform, "CHOOSE A TIER");
		foreach (GameObject b in new[] { tiers.tier1Button, tiers.tier2Button, tiers.tier3Button }) b.transform.Find("selected").gameObject.AddComponent<UILabel>().text = "SELECTED";

		foreach (var (g, text) in new[] { (view.startInstruction, "TOUCH TO START YOUR PRACTICE RUN"), (view.tiltInstruction, "TILT TO TURN LEFT OR RIGHT"),
			(view.jumpInstruction, "JUMP NOW!"), (view.joystickInstruction, "USE THE JOYSTICK IN THE AIR"), (view.aimInstruction, "AIM FOR THE LANDING ZONE"),
			(view.skipTutorialButton, "SKIP TUTORIAL"), (view.skipTutorialButtonPractice, "SKIP TUTORIAL"), (view.tapToProceedButton, "TAP TO PROCEED"),
			(view.practiceMenu, "PRACTICE"), (view.replayButton, "REPLAY"), (view.tapToProceedButtonForVideo, "TAP TO CONTINUE"), (Object.FindObjectOfType<WindSock>().windLabel, "WIND") })
			g.AddComponent<UILabel>().text = text;

		foreach (var (l, text) in new[] { (debug.fpsButtonLabel, "FPS On"), (debug.timerButtonLabel, "Timer On"), (debug.lightButtonLabel, "Light Off"),
			(debug.cordButtonLabel, "Cord On"), (debug.flyButtonLabel, "Fly On"), (debug.gravityButtonLabel, "Gravity Off"), (debug.jumpFactorButtonLabel, "Jump factor Off"),
			(debug.accSensitivityButtonLabel, "AccSensitivity Off"), (debug.joyStickSliderButtonLabel, "JoyStick Slider On"), (debug.windControllerLabel, "Wind Controller On"),
			(debug.windOnOffLable, "Wind Off"), (debug.jumpButtonLable, "Jump Off"), (debug.levelSelectionLabel, ""), (debug.skyboxLabel, ""), (debug.shadowLabel, "") })
		{
			l.text = text;
			l.transform.SetParent(debug.debugObject.transform, false);
		}
		foreach (GameObject g in new[] { debug.fpsLabel.gameObject, debug.timerLabel.gameObject, debug.cordLabel.gameObject, debug.flyPanel, debug.windFactorView })
			g.SetActive(false);
	}
}
