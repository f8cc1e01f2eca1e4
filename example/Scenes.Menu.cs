// Scene 0, the main menu: UiEventManager on the UI root with its panels (play, difficulty, settings, shop,
// leaderboard, login, user details, sponsor/credits/help, loading), the popup view, the skier on show and the
// persistent manager prefab (sound, data, audio library, ads, store).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Marker child name mapped to its label text. Button looks each marker up here, so a name that
	/// is not listed throws KeyNotFoundException while the scene is built.
	/// </summary>
	static readonly Dictionary<string, string> marks = new Dictionary<string, string> {
		{ "LevelSelected", "SELECTED" }, { "CompletedMark", "DONE" }, { "Lock", "LOCKED" }, { "disable", "DISABLED" } };

	/// <summary>
	/// n blank 4 x 4 textures named Texture0, Texture1 and so on, typed as Texture so that they fit
	/// List&lt;Texture&gt; fields.
	/// </summary>
	static List<Texture> Tex(int n) => Enumerable.Range(0, n).Select(i => (Texture)new Texture2D(4, 4) { name = "Texture" + i }).ToList();

	static Renderer Model(string name, Transform parent, int materials = 1)
	{
		Renderer r = Make(name, parent, null, typeof(MeshRenderer)).GetComponent<Renderer>();
		// One new material per slot. For example, materials = 5 gives a renderer with five
		// materials.
		r.materials = Enumerable.Range(0, materials).Select(i => new Material()).ToArray();
		return r;
	}

	/// <summary>An object shown on demand: a panel with its message, or (panel false) the message label itself.</summary>
	static GameObject Popup(string name, Transform parent, string text, bool panel = true)
	{
		// With panel false, the hidden object is the label itself. Otherwise a Label child carries
		// the text and the UIPanel is the object that gets hidden.
		GameObject g = panel ? Make(name, parent, null, typeof(UIPanel)) : Label(name, parent, text).gameObject;
		if (panel) Label("Label", g.transform, text);
		g.SetActive(false);
		return g;
	}

	/// <summary>A button with its caption and the named marker children (a "$/Lock" pair for "$").</summary>
	static GameObject Button(string name, Transform parent, string text, params string[] kids)
	{
		GameObject b = Make(name, parent, null, typeof(UIButton), typeof(BoxCollider), typeof(UISprite));
		Label("Label", b.transform, text);
		foreach (string k in kids)
			if (k == "$") Label("Lock", Label("$", b.transform, "$").transform, "LOCKED");
			else Popup(k, b.transform, marks[k], false);
		return b;
	}

	/// <summary>
	/// Registered as scene 0, the scene the host loads first.
	/// </summary>
	static void Menu()
	{
		Transform root = Make("UI Root", null, null, typeof(UIRoot), typeof(UIManager)).transform;
		root.GetComponent<UIRoot>().manualHeight = 720;
		UiEventManager ui = root.gameObject.AddComponent<UiEventManager>();
		GameObject main = Make("MainScreen", root, null, typeof(UIPanel));
		Label("Title", main.transform, "MAIN MENU");
		// Events gives the hidden restore label a BoxCollider, so that a tap on it can call
		// HideRestoreMessage.
		ui.restoreMessage = Events(Popup("RestoreMessage", main.transform, "", false), "UiEventManager.HideRestoreMessage");
		// Buttons splits on single spaces, so the trailing space before the concatenation is
		// required. Without it, two handler names would merge into one button.
		Buttons(main.transform, "UiEventManager", "OnPlayButtonClickAtMain OnPracticeButtonClick OnSettingButtonClickAtMain OnShopButtonClickAtMain " +
			"OnLeaderBoardButtonClickAtMain OnAccountButtonClick OnSponsorButtonClick OnCreditsButtonClick OnHelpButtonClick RestorePurchasesButtonClick");

		// The manager prefab, made persistent by UiEventManager on the first menu load.
		GameObject managers = Make("Managers", null, null, typeof(AudioController), typeof(SoundManager), typeof(DataManager),
			typeof(AdvertiseView), typeof(CustomAdView), typeof(AdMobMangerNew), typeof(InAppPurchaseManager));
		// The scene object is handed to Engine.Prefab, and the result is what UiEventManager
		// keeps.
		ui.managerPrefab = Engine.Prefab(managers);
		Make("AssetSweeper", null, null, typeof(AssetSweeper));
		Wire(Make("SnowDrift", root, null, typeof(OffsetAnimation)).GetComponent<OffsetAnimation>());

		// The skier on show, each model dressed by its outfits script.
		Transform skier = Make("Skier").transform;
		ui.skierCharacterTransform = skier;
		CharacterOutfits man = Make("MaleSkier", skier).AddComponent<CharacterOutfits>();
		// The male body gets five materials and the female body one.
		man.body = Model("Body", man.transform, 5);
		(man.pants, man.jackets, man.skiTextures) = (Tex(3), Tex(3), Tex(5));
		FemaleCharacterOutfits woman = Make("FemaleSkier", skier).AddComponent<FemaleCharacterOutfits>();
		woman.body = Model("Body", woman.transform);
		(woman.clothes, woman.skiTextures) = (Tex(3), Tex(5));
		// Wire runs after the hand-set lists, so only the remaining unset fields get placeholders.
		foreach (Component c in new Component[] { man, woman }) Wire(c);
		(ui.maleSkier, ui.femaleSkier) = (man.gameObject, woman.gameObject);

		// Level choice.
		PlayPanelManager play = Panel("PlayPanel", root, "CHOOSE A LEVEL").AddComponent<PlayPanelManager>();
		// Level buttons sit in a Grid inside a ScrollView inside the play panel.
		Transform grid = Make("Grid", Make("ScrollView", play.transform).transform, null, typeof(UIGrid), typeof(UICenterOnChild)).transform;
		play.level1Button = Button("Level1", grid, "LEVEL 1", "LevelSelected", "CompletedMark");
		play.level2Button = Button("Level2", grid, "LEVEL 2", "LevelSelected", "CompletedMark", "$");
		play.bonusLevelButton = Button("Level Bonus", grid, "BONUS ROUND", "LevelSelected", "CompletedMark", "$");
		(play.grid, play.gridCenterChild) = (grid.GetComponent<UIGrid>(), grid.GetComponent<UICenterOnChild>());
		// The second set of pairs puts a purchase handler on each "$" label found under its level
		// button. Events gives that label its own collider, so the lock and the button are
		// separate tap targets.
		foreach (var (b, handler) in new[] { (play.level1Button, "OnLevel1ButtonClick"), (play.level2Button, "OnLevel2ButtonClick"), (play.bonusLevelButton, "OnBonusLevelButtonClick"),
			(play.level2Button.transform.Find("$").gameObject, "PurchaseLevel2"), (play.bonusLevelButton.transform.Find("$").gameObject, "PurchaseBonusLevel") })
			Events(b, "PlayPanelManager." + handler);
		// The next button runs the click handler and then the sound handler, in that order. Its
		// DISABLED marker starts hidden.
		play.nextButton = Events(Button("NextButton", play.transform, "NEXT", "disable"), "PlayPanelManager.OnNextButtonClick", "PlayPanelManager.OnNextButtonSound");
		Buttons(play.transform, "UiEventManager", "OnBackButtonClickAtPlay");
		play.purchaseLevel = Popup("PurchaseLevel", play.transform, "BUY THIS LEVEL?");
		play.costOfLevel = Label("Cost", play.purchaseLevel.transform, "$0.99");
		play.purchaseFailedMessage = Popup("PurchaseFailed", play.transform, "", false);
		play.resetConfirmation = Popup("ResetConfirmation", play.transform, "LEVEL CLEARED. RESET ITS PROGRESS AND PLAY AGAIN?");
		play.errorConnection = Popup("ErrorConnection", play.transform, "NO CONNECTION TO THE STORE");
		play.tryBonusRoundPopup = Popup("TryBonusRound", play.transform, "TRY THE BONUS ROUND?");
		// Each popup gets one button per handler, named after the handler and placed under the
		// popup.
		Buttons(play.purchaseLevel.transform, "PlayPanelManager", "OnPurchaseButtonClick CancellingPurchaseLevel");
		Buttons(play.resetConfirmation.transform, "PlayPanelManager", "OnOKClickAtResetConfirm OnCancelButtonCliclAtResetConfirm");
		Buttons(play.errorConnection.transform, "PlayPanelManager", "DisableConnectionError");
		Buttons(play.tryBonusRoundPopup.transform, "PlayPanelManager", "OnTryBonusRound HideTryBonusRoundPopup");

		// Difficulty choice.
		DifficultyPanelManager diff = Panel("DifficultyPanel", root, "CHOOSE A DIFFICULTY").AddComponent<DifficultyPanelManager>();
		diff.scrollView = Make("ScrollView", diff.transform, null, typeof(UIPanel)).transform;
		grid = Make("Grid", diff.scrollView, null, typeof(UIGrid), typeof(UICenterOnChild)).transform;
		string[] kids = { "LevelSelected", "Lock", "CompletedMark" };
		diff.difficultyBegButton = Button("DiffBeg", grid, "BEGINNER", kids);
		diff.difficultyIntButton = Button("DiffInt", grid, "INTERMEDIATE", kids);
		diff.difficulty1Button = Button("Diff1", grid, "DIAMOND 1", kids);
		diff.difficulty2Button = Button("Diff2", grid, "DIAMOND 2", kids);
		diff.difficulty3Button = Button("Diff3", grid, "DIAMOND 3", kids);
		(diff.grid, diff.gridCenterChild) = (grid.GetComponent<UIGrid>(), grid.GetComponent<UICenterOnChild>());
		// Handler names are built from the second element. For example, "1" gives
		// DifficultyPanelManager.OnDifficulty1ButtonClick.
		foreach (var (b, handler) in new[] { (diff.difficultyBegButton, "Beginner"), (diff.difficultyIntButton, "Intermediate"), (diff.difficulty1Button, "1"),
			(diff.difficulty2Button, "2"), (diff.difficulty3Button, "3") })
			Events(b, "DifficultyPanelManager.OnDifficulty" + handler + "ButtonClick");
		// Play is handled first by UiEventManager and then by the difficulty panel's sound
		// handler.
		diff.playButton = Events(Button("PlayButton", diff.transform, "PLAY", "disable"), "UiEventManager.OnPlayButtonClickAtDifficulty", "DifficultyPanelManager.OnPlayButtonSound");
		Buttons(diff.transform, "UiEventManager", "OnBackButtonClickAtDifficulty");
		diff.msg = Popup("LockedMessage", diff.transform, "THIS DIFFICULTY IS LOCKED: CLEAR THE ONE BEFORE IT FIRST.");
		Buttons(diff.msg.transform, "DifficultyPanelManager", "OnOkButtonClickAtMSG");
		diff.purchaseFailedMessage = Popup("PurchaseFailed", diff.transform, "", false);

		// The full-game offer both panels carry.
		foreach (GameObject p in new[] { play.gameObject, diff.gameObject })
		{
			GameObject offer = Popup("PurchasePopup", p.transform, "");
			// includeInactive is needed because Popup has already hidden the offer panel. The
			// label found is its Label child.
			UILabel price = offer.GetComponentInChildren<UILabel>(true);
			GameObject unlock = Button("UnlockFullGame", p.transform, "UNLOCK FULL GAME");
			// The panel's own manager type, chosen by whether PlayPanelManager is present,
			// prefixes every handler wired in this pass.
			string type = p.GetComponent<PlayPanelManager>() ? "PlayPanelManager" : "DifficultyPanelManager";
			Events(unlock, type + ".ShowPurchasePopup");
			Buttons(offer.transform, type, "OnUnlockFullGame HidePurchasePopup");
			GameObject check = Popup("CheckConnection", p.transform, "CHECK YOUR INTERNET CONNECTION");
			if (p == play.gameObject) (play.purchasePopup, play.price, play.unlockFullGameButton, play.checkInterConnectionObj) = (offer, price, unlock, check);
			else (diff.purchasePopup, diff.price, diff.unlockFullGameButton, diff.checkInterConnectionObj) = (offer, price, unlock, check);
		}
		// Both managers are wired only after the loop has set their offer fields, so those fields
		// keep their hand-set objects.
		Wire(play);
		Wire(diff);

		// These build the SettingPanel and ShopPanel under root, which are found again by name
		// further down.
		Settings(root, "UiEventManager.OnBackButtonClickAtSetting");
		Shop(root, "UiEventManager.OnBackButtonClickAtShop");

		// Leaderboard with its row prefab.
		LeaderboardManager board = Panel("LeaderboardPanel", root, "LEADERBOARD").AddComponent<LeaderboardManager>();
		board.gridOfLeaderboard = Make("Grid", board.transform, null, typeof(UIGrid)).GetComponent<UIGrid>();
		board.gridOfLeaderboard.cellHeight = 60f;
		// The row prefab holds four column children, each with a Label child.
		board.item = Engine.Prefab(Make("Row"));
		foreach (string column in new[] { "PositionNumber", "PlayerName", "Score", "Time" }) Label("Label", Make(column, board.item.transform).transform);
		// The LeaderboardManager field called name receives a child object also called name, with
		// a Value label under it.
		board.name = Make("name", board.transform);
		board.nameValue = Label("Value", board.name.transform);
		board.msg = Popup("Message", board.transform, "", false);
		board.noOfRecordsWantToRetrieve = 50;
		Buttons(board.transform, "UiEventManager", "OnBackButtonClickAtLeadeboard");
		// Each arrow gets two events, press then release. The down arrow's release handler is
		// OnBottomButtonRelease.
		foreach (var (arrow, press, release) in new[] { ("UpArrow", "OnUpButtonClick", "OnUpButtonRelease"), ("DownArrow", "OnDownButtonClick", "OnBottomButtonRelease") })
			Events(Events(Make(arrow, board.transform, null, typeof(UIButton)), "LeaderboardManager." + press), "LeaderboardManager." + release);
		Wire(board);

		// Account, and the signed-in user's details.
		LoginView login = Login(root, "UiEventManager.OnBackButtonClickAtLoginPanel");
		login.mainScreenPanel = main;
		ui.loginPanel = login.gameObject;
		ui.userDetails = Panel("UserDetails", root, "YOUR ACCOUNT");
		ui.userName = Label("UserName", ui.userDetails.transform);
		Buttons(ui.userDetails.transform, "UiEventManager", "OnEditButtonClick UserDetailsDisable");
		// The logout object has no UIButton, so Touchable judges it by the BoxCollider that Events
		// adds. One tap calls UiEventManager first and LoginView second.
		Events(Make("LogoutButton", ui.userDetails.transform), "UiEventManager.OnLogoutButtonClick", "LoginView.OnLogOutButtonClick");

		// Loading screen shown while the next scene loads.
		LoaderView loader = Panel("Loading", root, "LOADING").AddComponent<LoaderView>();
		loader.gameObject.AddComponent<LoadingView>();
		loader.gameObject.AddComponent<ShowLoaderAD>();
		loader.gameObject.AddComponent<HideLoaderAD>();
		// LoadingView is wired before LoaderView, so each component's own unset fields get
		// separate placeholder children.
		Wire(loader.GetComponent<LoadingView>());
		ui.loading = loader.gameObject;
		ui.progresSlider = Add<UISlider>("Progress", loader.transform);
		Wire(loader);

		PopupView popup = Make("Popup", root).AddComponent<PopupView>();
		popup.progressObject = Popup("ProgressPanel", popup.transform, "");
		// Both popups start hidden. Their labels are therefore fetched with includeInactive on the
		// next line.
		popup.messageObject = Popup("MessagePanel", popup.transform, "");
		(popup.progressLabel, popup.messageLabel) = (popup.progressObject.GetComponentInChildren<UILabel>(true), popup.messageObject.GetComponentInChildren<UILabel>(true));
		ui.popupView = popup;

		ui.playPanel = play.gameObject;
		ui.difficultyPanel = diff.gameObject;
		// root.Find expects the panels that Settings and Shop made directly under root. A
		// different name gives null, and the build throws here.
		ui.settingPanel = root.Find("SettingPanel").gameObject;
		ui.shopPanel = root.Find("ShopPanel").gameObject;
		ui.leaderboardPanel = board.gameObject;
		ui.sponsorPanel = Panel("SponsorPanel", root, "OUR SPONSORS");
		ui.creditPanel = Panel("CreditPanel", root, "CREDITS");
		ui.helpPanel = Panel("HelpPanel", root, "HOW TO PLAY: TILT TO STEER, TAP TO JUMP, LAND IN THE ZONES");
		// For example, "Sponsor" gives a button named OnBackButtonClickAtSponsorPanel under
		// SponsorPanel.
		foreach (string p in new[] { "Sponsor", "Credit", "Help" }) Buttons(root.Find(p + "Panel"), "UiEventManager", "OnBackButtonClickAt" + p + "Panel");
		// Wired last, so that every field set by hand above is kept.
		Wire(ui);
	}

	/// <summary>The account panel: login, register/edit and forgot-password sections; back calls the given handler.</summary>
	static LoginView Login(Transform root, string back)
	{
		// The login, register and forgot-password sections are hidden panels under the account
		// panel.
		LoginView login = Panel("LoginPanel", root, "ACCOUNT").AddComponent<LoginView>();
		Transform t = login.transform;
		login.login = Panel("Login", t, "LOG IN");
		(login.usernameAtLogin, login.passwordAtLogin) = (Add<UIInput>("Email", login.login.transform), Add<UIInput>("Password", login.login.transform));
		login.register = Panel("Register", t, "REGISTER");
		Transform r = login.register.transform;
		(login.usernameAtRegister, login.emailAtRegister) = (Add<UIInput>("RegisterName", r), Add<UIInput>("RegisterEmail", r));
		(login.passwordAtRegister, login.confirmPassAtRegister) = (Add<UIInput>("RegisterPassword", r), Add<UIInput>("RegisterConfirm", r));
		login.subscriptionToggle = Add<UIToggle>("Subscription", r);
		// Events adds the collider that the toggle needs in order to be tapped.
		Events(login.subscriptionToggle.gameObject, "LoginView.OnSubscriptionToggleClick");
		login.registerButton = Events(Button("RegisterButton", r, "REGISTER"), "LoginView.OnRegisterButtonClick");
		login.updateButton = Events(Button("UpdateButton", r, "UPDATE"), "LoginView.OnUpdateButtonClick");
		Buttons(r, "LoginView", "OnCancelButtonClickAtRegister");
		Buttons(login.login.transform, "LoginView", "OnLoginButtonClick OnRegisterButtonClickAtLogin OnForgotPasswordButtonClick OnFacebookLoginButtonClick");
		login.forgotPassword = Panel("ForgotPassword", t, "FORGOT PASSWORD");
		login.emailAtForgotPassword = Add<UIInput>("ForgotEmail", login.forgotPassword.transform);
		Buttons(login.forgotPassword.transform, "LoginView", "OnSendPasswordButtonClick OnCancelButtonClickAtForgotPass");
		login.messageBox = Events(Popup("MessageBox", t, "", false), "LoginView.DisableMessageBox");
		login.loadingScreen = Popup("LoadingScreen", t, "PLEASE WAIT...");
		login.panelResponse = Popup("FacebookResponse", t, "FACEBOOK LOGIN DID NOT COMPLETE");
		Buttons(login.panelResponse.transform, "LoginView", "OnCloseResponsePanel");
		// The back object has no UIButton, so its collider alone makes it touchable. The handler
		// comes from the caller.
		Events(Make("BackButton", t), back);
		// loginPanel refers to this panel's own object.
		login.loginPanel = login.gameObject;
		return login;
	}

	/// <summary>Settings: toggles and volume sliders named after their fields, and the back button's handler.</summary>
	static void Settings(Transform root, string back)
	{
		// Wire must run first: the loop below reads the toggle and scrollbar fields, and if Wire
		// had left any of them null the build would throw.
		SettingPanelManager s = Wire(Panel("SettingPanel", root, "SETTINGS").AddComponent<SettingPanelManager>());
		foreach (var (c, handler) in new (Component, string)[] { (s.flipControlsToggle, "FlipControlsToggleClick"), (s.jumpControlToggle, "JumpControlToggleClick"),
			(s.shadowsToggle, "ShadowsToggleClick"), (s.fxToggle, "FXToggleClick"), (s.facebookToggle, "FacebookToggleClick"), (s.instagramToggle, "InstagramToggleClick"),
			(s.googleToggle, "GoogleToggleClick"), (s.yellowArrowToggle, "YelloArrowToggleClick"), (s.musicScrollBar, "MusicVolumeChanges"), (s.soundScrollBar, "SoundFXVolumeChanges") })
			Events(c.gameObject, "SettingPanelManager.On" + handler);
		Events(Make("BackButton", s.transform), back);
	}

	/// <summary>The shop: ski list with its card, ski tunes, outfits for man and woman, character choice; back calls the given handler.</summary>
	static void Shop(Transform root, string back)
	{
		ShopPanelManager shop = Panel("ShopPanel", root, "SHOP").AddComponent<ShopPanelManager>();
		Transform s = shop.transform;
		// Builds n items named item + i, for example Ski1 to Ski5. Each item's tap calls
		// UICenterOnChild.CenterOn with its own name. Tap passes the touched object when its name
		// matches, and picks the UICenterOnChild above it. Both ClothLists have items Cloth1 to
		// Cloth3, so the touched list is the one centred.
		UICenterOnChild List(string name, Transform parent, string item, int n, List<Transform> items)
		{
			UICenterOnChild list = Make(name, parent, null, typeof(UIGrid), typeof(UICenterOnChild)).GetComponent<UICenterOnChild>();
			for (int i = 1; i <= n; i++)
			{
				Transform x = Make(item + i, list.transform).transform;
				Label("Label", x, item.ToUpper() + " " + i);
				// Events already added a BoxCollider. The UIButton added after it makes Touchable
				// depend on the button's enabled state.
				Events(x.gameObject, "UICenterOnChild.CenterOn " + x.name).AddComponent<UIButton>();
				Make("Bg", x, null, typeof(UISprite));
				items.Add(x);
			}
			return list;
		}
		GameObject skis = Make("Skis", s), tunes = Make("SkiTunes", s);
		shop.upgradeItems = new List<GameObject> { skis, tunes };
		Wire(Make("SkiCard", skis.transform).AddComponent<UpgradesDescription>());
		shop.selectedSki = List("SkiList", skis.transform, "Ski", 5, shop.skiesInUI);
		shop.purchaseButtonAtSkiDiscription = Button("BuySkis", skis.transform, "BUY ALL SKIS");
		// The cost label sits under the buy button, on which Events has just wired the purchase
		// handler.
		shop.skiCostLabel = Label("SkiCost", Events(shop.purchaseButtonAtSkiDiscription, "ShopPanelManager.OnSkiPurchaseButtonClick").transform, "$0.99");
		Buttons(tunes.transform, "ShopPanelManager", "PurchaseSkiTuneAttempts");
		shop.skiTunesAttemptsValue = Label("SkiTunesAttempts", tunes.transform);
		shop.skiTunesCostLabel = Label("SkiTunesCost", tunes.transform, "$0.99");
		// The ski-tune section starts hidden, while the skis section stays shown.
		tunes.SetActive(false);
		shop.manClothes = Make("ManClothes", s);
		shop.womanClothes = Make("WomanClothes", s);
		shop.selectedCloth = List("ClothList", shop.manClothes.transform, "Cloth", 3, shop.clothsInUI);
		shop.selectedClothFemale = List("ClothList", shop.womanClothes.transform, "Cloth", 3, shop.clothsInUIFemale);
		shop.characterOnUI = Make("characterOnUI", s);
		shop.maleCharacter = Make("maleCharacter", shop.characterOnUI.transform);
		shop.femaleCharacter = Make("femaleCharacter", shop.characterOnUI.transform);
		shop.player = Model("player", shop.maleCharacter.transform, 5).gameObject;
		shop.femalePlayer = Model("femalePlayer", shop.femaleCharacter.transform).gameObject;
		shop.leftSkiInPlayer = Model("leftSkiInPlayer", shop.maleCharacter.transform).gameObject;
		shop.rightSkiInPlayer = Model("rightSkiInPlayer", shop.maleCharacter.transform).gameObject;
		shop.leftSkiInFemale = Model("leftSkiInFemale", shop.femaleCharacter.transform).gameObject;
		shop.rightSkiInFemale = Model("rightSkiInFemale", shop.femaleCharacter.transform).gameObject;
		foreach (string who in new[] { "Man", "Woman" })
		{
			GameObject c = Make(who, s);
			Make("Mark", c.transform);
			// The tap target is the Bg child, not the tab object itself.
			Label("Label", Events(Make("Bg", c.transform, null, typeof(UISprite), typeof(UIButton)), "ShopPanelManager.Select" + who).transform, who.ToUpper());
			shop.characterItems.Add(c);
		}
		// clothingItems is built only from the male clothing list.
		shop.clothingItems = shop.clothsInUI.Select(c => c.gameObject).ToList();
		(shop.skiTexture, shop.femaleClothes, shop.jackets, shop.pants) = (Tex(5), Tex(3), Tex(3), Tex(3));
		shop.purchaseFailedMessage = Events(Popup("PurchaseFailed", s, "", false), "ShopPanelManager.DisableFailedMessage");
		shop.skiPackMessage = Popup("SkiPackMessage", s, "GET EVERY SKI WITH THE SKI PACK!");
		shop.skiPurchaseConfirmMessage = Popup("SkiPurchaseConfirm", s, "BUY THE SKI PACK?");
		shop.confirmationOfPlayerChange = Popup("ConfirmPlayerChange", s, "CHANGE SKIER AND RESTART THE RUN?");
		shop.errorConnection = Popup("ErrorConnection", s, "NO CONNECTION TO THE STORE");
		Buttons(s, "ShopPanelManager", "OnSelectCharacterTab OnSelectClothingTab OnSelectUpgradesTab OnLeftArrowClick OnRightArrowClick");
		Buttons(shop.skiPurchaseConfirmMessage.transform, "ShopPanelManager", "OnSkiPurchaseButtonClickAtConfirm OnCancelButtonClickAtSkiPurchaseConfirm");
		Buttons(shop.confirmationOfPlayerChange.transform, "ShopPanelManager", "OnOkButtonClickAtConfirmPlayerChange OnCancelButtonClickAtConfirmPlayerChange");
		Buttons(shop.errorConnection.transform, "ShopPanelManager", "DisableErrorConnection");
		Events(Make("BackButton", s), back);
		// Wired last, so that every field set by hand above is kept.
		Wire(shop);
	}
}
