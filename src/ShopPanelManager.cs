/*
 * Runs the shop screen's three tabs: character, clothing and upgrades. It drives the ski and
 * outfit carousels, puts their textures on the male and female preview models, and starts ski and
 * ski-tune store purchases. Choices are written straight into GlobalUtility, which holds the
 * player type, ski name, ski performance values and cloth combination, while ski ownership flags
 * persist in PlayerPrefs. OnEnable restores the stored ski and clothes, hooks the carousel events
 * and then calls Initialize to hook the store callbacks; OnDisable removes both, so store results
 * reach this panel only while it is enabled. The arrow buttons move a per-tab index that wraps at
 * both ends, and the first character change while GameManager.Instance exists asks for
 * confirmation before the scene is reloaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopPanelManager: MonoBehaviour
{
	// For UI
	public GameObject	characterOnUI;
	public GameObject	femaleCharacter;
	public GameObject	maleCharacter;
	public GameObject	leftSkiInPlayer;
	public GameObject	rightSkiInPlayer;
	public GameObject	leftSkiInFemale;
	public GameObject	rightSkiInFemale;
	/// <summary>
	/// player takes pants in material slot 0 and the jacket in slot 4, so its renderer needs at
	/// least five materials; femalePlayer takes a whole outfit on its single main material.
	/// </summary>
	public GameObject	player;
	public GameObject	femalePlayer;
	public UILabel		selectedItemsTitleLabel;

	/// <summary>
	/// Carousels whose centered child's name (Ski1 to Ski5, Cloth1 to Cloth3) decides the
	/// selection; their events are hooked only between OnEnable and OnDisable.
	/// </summary>
	public UICenterOnChild 	selectedSki;
	public UICenterOnChild 	selectedCloth;
	public UICenterOnChild 	selectedClothFemale;
	public GameObject 	purchaseButtonAtSkiDiscription;
	public UILabel 		skiTunesAttemptsValue;
	public UILabel 		skiCostLabel;
	public UILabel 		skiTunesCostLabel;

	/// <summary>
	/// Popups switched on and off by the purchase and player-change flows; each is a separate
	/// object, so hiding one never hides another.
	/// </summary>
	public GameObject 	purchaseFailedMessage;
	public GameObject 	skiPackMessage;
	public GameObject 	skiPurchaseConfirmMessage;
	public GameObject 	manClothes;
	public GameObject 	womanClothes;
	public GameObject 	confirmationOfPlayerChange;
	public GameObject 	errorConnection;

	/// <summary>
	/// Update keeps this sprite's width at 950 whenever it grows past 900.
	/// </summary>
	public UISprite 	selectionPanel;

	/// <summary>
	/// Set by the first character change while GameManager.Instance exists, so the confirmation
	/// popup opens once; only the cancel handler clears it again.
	/// </summary>
	private bool isPlayerChanged;
	/// <summary>
	/// Player type captured in Awake, before any change on this screen, so cancel can restore it.
	/// </summary>
	private PlayerType playerTypeInPlay;
	
            /// <summary>
            /// Optional camera; every use checks it for null, and it is on only while the character
            /// or clothing tab is open.
            /// </summary>
            public GameObject mainScreenCharacterOnlyCamera;

		
		/// <summary>
		/// By the arrow logic, index 0 of characterItems is the man and any other index is the
		/// woman; index 1 of upgradeItems is the ski-tune page.
		/// </summary>
		public List<GameObject>	characterItems = new List<GameObject>();
		public List<GameObject> clothingItems = new List<GameObject>();
		public List<GameObject> upgradeItems = new List<GameObject>();
		/// <summary>
		/// skiTexture and skiesInUI share one order: 0 All Mountain, 1 Free Ride, 2 Slalom, 3 Giant
		/// Slalom, 4 Down Hill, so both need at least five entries.
		/// </summary>
		public List<Texture>	skiTexture = new List<Texture>();
		public List<Transform>	skiesInUI = new List<Transform>();

		/// <summary>
		/// These lists and the two cloth carousels are indexed by the cloth combination 0 to 2, so
		/// each needs three entries.
		/// </summary>
		public List<Texture>	femaleClothes = new List<Texture>();
        public List<Texture>	jackets = new List<Texture>();
		public List<Texture>	pants = new List<Texture>();
		public List<Transform>	clothsInUI = new List<Transform>();
		public List<Transform>	clothsInUIFemale = new List<Transform>();
	
	/// <summary>
	/// Current index on each tab; each arrow handler moves only the index of the open tab.
	/// </summary>
	private int		_currentCharacterItem = 0;
	private int 	_currentClothingItem = 0;
	private int 	_currentUpgradeItem = 0;
	/// <summary>
	/// Tab codes are 0 character, 1 clothing and 2 upgrades; it starts on upgrades, which is why
	/// OnEnable turns the character camera off the first time.
	/// </summary>
	private int		_currentTab = 2;
	
	/// <summary>
	/// Sprite names placed on child 1 of a carousel item to mark it chosen or not chosen.
	/// </summary>
	private string 	selectedItemBgName = "Player_-select_box_1";
	private string 	nonSelectedItemBgName = "Player_-select_box_2";

	/// <summary>
	/// Static, so the ski pack prompt appears at most once across every enable and every instance
	/// while the class stays loaded.
	/// </summary>
	private static int _ShowSkiMsgCount = 0;
	
		private bool isCharacterChange;


		/// <summary>
		/// With a woman stored, the character index steps forward once with wrap-around: with two
		/// items 0 becomes 1; with one item 0+1 equals Count, so it goes to -1 and back to 0.
		/// </summary>
		void Awake ()
		{
			playerTypeInPlay = GlobalUtility.playerType;
			if (GlobalUtility.playerType == PlayerType.Woman) {
					if (_currentCharacterItem + 1 == characterItems.Count) {
							_currentCharacterItem = -1;
					}
						
					_currentCharacterItem++;
					HighlightSelectedCharacter();
					manClothes.SetActive(false);
					womanClothes.SetActive(true);
				}
				else {                           
						womanClothes.SetActive(false);
						manClothes.SetActive(true);
			
						HighlightSelectedCharacter();
				}
		}
		
		
		void Update ()
		{
			// The null check lets the panel work without a selection sprite assigned.
			if (selectionPanel && selectionPanel.width > 900) {
					selectionPanel.width = 950;
			}
		}
		
		/// <summary>
		/// Reads the attempt count from GlobalUtility on each get; nothing is stored here.
		/// </summary>
		public string skiTunes {
				get {
						return GlobalUtility.SkiTuneAttempts.ToString ();
				}
				set { }
		}

		/// <summary>
		/// Static flag raised by PurchaseSkiTuneAttempts; a SkiTune success adds attempts only
		/// while it is set, and clearing it makes a repeated success event add nothing.
		/// </summary>
		private static bool _skiTunesRequested;

		/// <summary>
		/// Subscribes here and unsubscribes in OnDisable; without that pairing, re-enabling the
		/// panel would run each handler once more per enable.
		/// </summary>
		void OnEnable()
		{
			skiTunesAttemptsValue.text = GlobalUtility.SkiTuneAttempts.ToString();

			selectedSki.onCenterFinished += SkiSelected;
			selectedSki.onCenterManually += OnCenterSelectedSki;
			
			selectedCloth.onCenterFinished += ClothSelected;
			selectedCloth.onCenterManually += OnCenterSelectedCloth;
				
			selectedClothFemale.onCenterFinished += ClothSelected;
			selectedClothFemale.onCenterManually += OnCenterSelectedCloth;
			
				// Any stored value outside 0 to 2 matches no case and leaves the current clothing
				// textures as they are.
				switch (GlobalUtility.SelectedClothCombination) {
				case 0:
					Cloth1Selected ();
					break;

				case 1:
					Cloth2Selected ();
					break;

				case 2:
					Cloth3Selected ();
					break;
				}
			
			// Practice mode keeps its own ski name, so a practice choice never overwrites the
			// normal-mode ski.
			string skiName = string.Empty;
			if (GlobalUtility.gameMode == GameModes.Practice) {
				skiName = GlobalUtility.PracticeModeSkiName;
			}
			else {
				skiName = GlobalUtility.SkiName;

				// The prompt needs three things: a non-practice mode, a missing FreeRidePurchased
				// flag, and no earlier display while the static counter lives.
				if (PlayerPrefs.GetInt ("FreeRidePurchased", 0) == 0
                        && _ShowSkiMsgCount < 1
						)
                {
					skiPackMessage.SetActive(true);
                    _ShowSkiMsgCount++;
				}
			}
			
			// Applies the stored ski's texture and stats and highlights its card; an unknown name
			// matches no case and changes nothing.
			switch (skiName) {
				case "All Mountain":
				AllMountainSkiSelected();
				HighlightSelectedSki(skiesInUI[0]);
				break;

				case "Free Ride":
				FreeRideSkiSelected();
				HighlightSelectedSki(skiesInUI[1]);
				break;

				case "Slalom":
				SlalomSkiSelected();
				HighlightSelectedSki(skiesInUI[2]);
				break;

				case "Giant Slalom":
				GiangtSlalomSkiSelected();
				HighlightSelectedSki(skiesInUI[3]);
				break;

				case "Down Hill":
				DownHillSkiSelected ();
				HighlightSelectedSki(skiesInUI[4]);
				break;

			}

                if (mainScreenCharacterOnlyCamera != null) {
                        if (_currentTab == 2) {
                                mainScreenCharacterOnlyCamera.SetActive (false);
                        } else {
                                mainScreenCharacterOnlyCamera.SetActive (true);
                        }
                }
			// Initialize runs last, so store callbacks arrive only after the ski and clothes state
			// is restored.
			Initialize ();
		}
		
		void OnDisable()
		{
                // Turning the camera off here keeps the preview from staying visible after the
                // shop closes.
                if (mainScreenCharacterOnlyCamera != null) {
                        mainScreenCharacterOnlyCamera.SetActive (false);
                }
			// Store callbacks are removed first, so a late purchase result no longer touches this
			// panel.
			DeInitialize ();
			selectedSki.onCenterFinished -= SkiSelected;
			selectedSki.onCenterManually -= OnCenterSelectedSki;
			selectedCloth.onCenterFinished -= ClothSelected;
			selectedCloth.onCenterManually -= OnCenterSelectedCloth;
			selectedClothFemale.onCenterFinished -= ClothSelected;
			selectedClothFemale.onCenterManually -= OnCenterSelectedCloth;
		}

		public void Initialize()
		{
			// Removing handlers first means repeated calls leave exactly one subscription each,
			// because removing a delegate that was never added does nothing.
			DeInitialize ();
			InAppPurchaseManager.onInAppPurchaseSuccess += PurchaseSkiFromShop;
			InAppPurchaseManager.onManagedItemRestore += RestorePurchaseFromShop;
			InAppPurchaseManager.onInAppPurchaseFail += FailPurchseFromShop;
		}
		
		public void DeInitialize()
		{
			InAppPurchaseManager.onInAppPurchaseSuccess -= PurchaseSkiFromShop;
			InAppPurchaseManager.onManagedItemRestore -=  RestorePurchaseFromShop;
			InAppPurchaseManager.onInAppPurchaseFail -= FailPurchseFromShop;
		}
		
		
		/// <summary>
		/// Plays the slider sound and centers the ski carousel on the card of the stored ski,
		/// chosen by mode as in OnEnable; an unknown name leaves it where it is.
		/// </summary>
		void OnCenterSelectedSki()
		{
			SoundManager.instance.SliderSFXPlay();
		        
			string skiName = string.Empty;
			if (GlobalUtility.gameMode == GameModes.Practice) {
				skiName = GlobalUtility.PracticeModeSkiName;
			}
			else {
				skiName = GlobalUtility.SkiName;
			}
			switch (skiName) {
				case "All Mountain":
				selectedSki.CenterOn(skiesInUI[0]);
				break;

				case "Free Ride":
				selectedSki.CenterOn(skiesInUI[1]);

				break;

				case "Slalom":
				selectedSki.CenterOn(skiesInUI[2]);

				break;

				case "Giant Slalom":
				selectedSki.CenterOn(skiesInUI[3]);

				break;

				case "Down Hill":
				selectedSki.CenterOn(skiesInUI[4]);

				break;

			}
		}

		void OnCenterSelectedCloth()
		{
			SoundManager.instance.SliderSFXPlay();

			// Both carousels are moved to the same stored combination, so the hidden gender's
			// carousel stays in step; values outside 0 to 2 move neither.
			switch (GlobalUtility.SelectedClothCombination) {
				case 0:
					selectedCloth.CenterOn(clothsInUI[0]);
					selectedClothFemale.CenterOn(clothsInUIFemale[0]);
				break;
				
				case 1:
					selectedCloth.CenterOn(clothsInUI[1]);	
					selectedClothFemale.CenterOn(clothsInUIFemale[1]);
				break;
				
				case 2:
					selectedCloth.CenterOn(clothsInUI[2]);	
					selectedClothFemale.CenterOn(clothsInUIFemale[2]);
				break;
			}

		}

		
		/// <summary>
		/// Each ski method paints all four ski objects with its texture, stores its name under the
		/// current mode, and then overwrites the shared description and performance values.
		/// </summary>
		private void AllMountainSkiSelected ()
		{
			leftSkiInPlayer.GetComponent<Renderer>().material.mainTexture = skiTexture [0];
			rightSkiInPlayer.GetComponent<Renderer>().material.mainTexture = skiTexture [0];
			leftSkiInFemale.GetComponent<Renderer>().material.mainTexture = skiTexture [0];
			rightSkiInFemale.GetComponent<Renderer>().material.mainTexture = skiTexture [0];
			if (GlobalUtility.gameMode == GameModes.Practice) {
				GlobalUtility.PracticeModeSkiName = "All Mountain";
			}
			else {
				GlobalUtility.SkiName = "All Mountain";
			}
				// The description and performance values are written for both modes alike, so
				// whichever ski was applied last sets the handling.
				GlobalUtility.SkiDescription = "Good For All Conditions.";

				//Performance
				GlobalUtility.Gravity = 108f;
				GlobalUtility.JumpFactor = 9f;
				GlobalUtility.AccFactor = 85f;
				GlobalUtility.JoystickSensitivity = 0.7f;
				
		}
		
		
		/// <summary>
		/// Same steps as All Mountain, with texture 1 and the Free Ride values.
		/// </summary>
		private void FreeRideSkiSelected ()
		{
			leftSkiInPlayer.GetComponent<Renderer>().material.mainTexture = skiTexture [1];
			rightSkiInPlayer.GetComponent<Renderer>().material.mainTexture = skiTexture [1];
			leftSkiInFemale.GetComponent<Renderer>().material.mainTexture = skiTexture [1];
			rightSkiInFemale.GetComponent<Renderer>().material.mainTexture = skiTexture [1];
			if (GlobalUtility.gameMode == GameModes.Practice) {
				GlobalUtility.PracticeModeSkiName = "Free Ride";
			}
			else {
				GlobalUtility.SkiName = "Free Ride";
			}
				GlobalUtility.SkiDescription = "Great maneuverability in the air, bigger jumps, best ski for pulling tricks.";

				//Performance
				GlobalUtility.Gravity = 100f;
				GlobalUtility.JumpFactor = 9.6f;
				GlobalUtility.AccFactor = 80f;
				GlobalUtility.JoystickSensitivity = 0.97f;
				
		}
		
		
		/// <summary>
		/// Same steps as All Mountain, with texture 2 and the Slalom values.
		/// </summary>
		private void SlalomSkiSelected ()
		{
			leftSkiInPlayer.GetComponent<Renderer>().material.mainTexture = skiTexture [2];
			rightSkiInPlayer.GetComponent<Renderer>().material.mainTexture = skiTexture [2];
			leftSkiInFemale.GetComponent<Renderer>().material.mainTexture = skiTexture [2];
			rightSkiInFemale.GetComponent<Renderer>().material.mainTexture = skiTexture [2];
			if (GlobalUtility.gameMode == GameModes.Practice) {
				GlobalUtility.PracticeModeSkiName = "Slalom";
			}
			else {
				GlobalUtility.SkiName = "Slalom";
			}
				GlobalUtility.SkiDescription = "Good maneuverability in the air, bigger jumps.";

				//Performance
				GlobalUtility.Gravity = 104f;
				GlobalUtility.JumpFactor = 9.3f;
				GlobalUtility.AccFactor = 75f;
				GlobalUtility.JoystickSensitivity = 0.93f;
		}
		
		
		/// <summary>
		/// Same steps as All Mountain, with texture 3 and the Giant Slalom values.
		/// </summary>
		private void GiangtSlalomSkiSelected ()
		{
			leftSkiInPlayer.GetComponent<Renderer>().material.mainTexture = skiTexture [3];
			rightSkiInPlayer.GetComponent<Renderer>().material.mainTexture = skiTexture [3];
			leftSkiInFemale.GetComponent<Renderer>().material.mainTexture = skiTexture [3];
			rightSkiInFemale.GetComponent<Renderer>().material.mainTexture = skiTexture [3];
			if (GlobalUtility.gameMode == GameModes.Practice) {
				GlobalUtility.PracticeModeSkiName = "Giant Slalom";
			}
			else {
				GlobalUtility.SkiName = "Giant Slalom";
			}
				GlobalUtility.SkiDescription = "Bigger turns, faster speeds, designed for race mode.";
				
				//Performance
				GlobalUtility.Gravity = 112f;
				GlobalUtility.JumpFactor = 9.5f;
				GlobalUtility.AccFactor = 90f;
				GlobalUtility.JoystickSensitivity = 0.6f;
		}
		
		
		/// <summary>
		/// Same steps as All Mountain, with texture 4 and the Down Hill values.
		/// </summary>
		private void DownHillSkiSelected ()
		{
			leftSkiInPlayer.GetComponent<Renderer>().material.mainTexture = skiTexture [4];
			rightSkiInPlayer.GetComponent<Renderer>().material.mainTexture = skiTexture [4];
			leftSkiInFemale.GetComponent<Renderer>().material.mainTexture = skiTexture [4];
			rightSkiInFemale.GetComponent<Renderer>().material.mainTexture = skiTexture [4];
			if (GlobalUtility.gameMode == GameModes.Practice) {
				GlobalUtility.PracticeModeSkiName = "Down Hill";
			}
			else {
				GlobalUtility.SkiName = "Down Hill";
			}

				GlobalUtility.SkiDescription = "Harder to turn, fastest ski, designed for race mode.";

				//Performance
				GlobalUtility.Gravity = 116f;
				GlobalUtility.JumpFactor = 10f;
				GlobalUtility.AccFactor = 100f;
				GlobalUtility.JoystickSensitivity = 0.15f;
		}
		
		
		/// <summary>
		/// Called when the ski carousel finishes centering, and again after a purchase or restore;
		/// it reads the centered child's name, so a name outside Ski1 to Ski5 does nothing.
		/// </summary>
		private void SkiSelected ()
		{
			SoundManager.instance.SliderSFXPlay();

			switch (selectedSki.centeredObject.name) {
				case "Ski1":

				// Ski1 needs no purchase flag, so it is applied at once and the purchase button is
				// hidden.
				purchaseButtonAtSkiDiscription.SetActive(false);
				AllMountainSkiSelected ();
				UpgradesDescription.instance.ShowDiscription();
				HighlightSelectedSki(skiesInUI[0]);
				break;
				
				case "Ski2":

				// A ski is applied only when its own PlayerPrefs flag is 1 or the game is in
				// practice mode; otherwise the GlobalUtility ski stays as it was and only a
				// preview is shown.
				if (PlayerPrefs.GetInt("FreeRidePurchased", 0)== 1 || GlobalUtility.gameMode == GameModes.Practice) {
					purchaseButtonAtSkiDiscription.SetActive(false);
					FreeRideSkiSelected ();
					UpgradesDescription.instance.ShowDiscription();

				}
				else {
                    // The label gets a store price only while connected; otherwise it keeps its
                    // previous text. Every locked ski is priced with the AllSki product.
                    if (InAppPurchaseManager.Instance.IsConnectedToStore) {
						skiCostLabel.text = InAppPurchaseManager.Instance.GetProductPrice(InAppPurchaseManager.InAppProducts.AllSki);
					}
					purchaseButtonAtSkiDiscription.SetActive(true);
					// Preview values for a locked ski; the last three numbers match Free Ride's
					// JumpFactor×10 (96), AccFactor (80) and JoystickSensitivity×100 (97).
					UpgradesDescription.instance.ShowDiscription("Freeride", "Great maneuverability in the air, bigger jumps, best ski for pulling tricks.", 75, 96, 80, 97);
				}
				// The card is highlighted whether or not the ski was applied, so a locked ski can
				// look chosen while another ski's stats are still active.
				HighlightSelectedSki(skiesInUI[1]);
				break;
				
				case "Ski3":
				if (PlayerPrefs.GetInt("SlalomPurchased", 0) == 1 || GlobalUtility.gameMode == GameModes.Practice) {
					purchaseButtonAtSkiDiscription.SetActive(false);
					SlalomSkiSelected ();
					UpgradesDescription.instance.ShowDiscription();

				}
				else {
                    if (InAppPurchaseManager.Instance.IsConnectedToStore) {
						skiCostLabel.text = InAppPurchaseManager.Instance.GetProductPrice(InAppPurchaseManager.InAppProducts.AllSki);
					}
					purchaseButtonAtSkiDiscription.SetActive(true);
					UpgradesDescription.instance.ShowDiscription("Slalom", "Good maneuverability in the air, bigger jumps.", 80, 93, 75, 93);
				}
				HighlightSelectedSki(skiesInUI[2]);
				break;
				
				case "Ski4":
				if (PlayerPrefs.GetInt("GiantSlalomPurchased", 0) == 1 || GlobalUtility.gameMode == GameModes.Practice) {
					purchaseButtonAtSkiDiscription.SetActive(false);
					GiangtSlalomSkiSelected ();
					UpgradesDescription.instance.ShowDiscription();

				}
				else {
                    if (InAppPurchaseManager.Instance.IsConnectedToStore) {
						skiCostLabel.text = InAppPurchaseManager.Instance.GetProductPrice(InAppPurchaseManager.InAppProducts.AllSki);
					}
					purchaseButtonAtSkiDiscription.SetActive(true);
					UpgradesDescription.instance.ShowDiscription("Giant Slalom", "Bigger turns, faster speeds, designed for race mode.", 90, 95, 90, 60);
				}
				HighlightSelectedSki(skiesInUI[3]);
				break;
				
				case "Ski5":
				if (PlayerPrefs.GetInt("DownHillPurchased", 0) == 1 || GlobalUtility.gameMode == GameModes.Practice) {
					purchaseButtonAtSkiDiscription.SetActive(false);
					DownHillSkiSelected ();
					UpgradesDescription.instance.ShowDiscription();

				}
				else {
                    if (InAppPurchaseManager.Instance.IsConnectedToStore) {
						skiCostLabel.text = InAppPurchaseManager.Instance.GetProductPrice(InAppPurchaseManager.InAppProducts.AllSki);
					}
					purchaseButtonAtSkiDiscription.SetActive(true);
					UpgradesDescription.instance.ShowDiscription("Down Hill", "Harder to turn, fastest ski, designed for race mode.", 95, 100, 100, 15);
				}
				HighlightSelectedSki(skiesInUI[4]);
				break;				
			}
		}
		
		/// <summary>
		/// Hides the ski pack prompt so the two popups never show together, then opens the
		/// confirmation.
		/// </summary>
		public void OnSkiPurchaseButtonClick ()
		{
			skiPackMessage.SetActive(false);
			skiPurchaseConfirmMessage.SetActive(true);
			SoundManager.instance.MainMenuForwardButtonSFXPlay();
		}
		
		public void OnSkiPurchaseButtonClickAtConfirm()
		{
                    // Without a store connection the confirmation is swapped for the connection
                    // error and nothing is requested.
                    if (InAppPurchaseManager.Instance.IsConnectedToStore) {
					switch (selectedSki.centeredObject.name) {
							// Ski1 applies All Mountain directly; Ski2 to Ski5 all request the
							// single AllSki product.
							case "Ski1":
									AllMountainSkiSelected ();
									break;
				
							case "Ski2":
						InAppPurchaseManager.Instance.PurchaseProduct(InAppPurchaseManager.InAppProducts.AllSki);
									break;
				
							case "Ski3":
						InAppPurchaseManager.Instance.PurchaseProduct(InAppPurchaseManager.InAppProducts.AllSki);
									break;
				
							case "Ski4":
						InAppPurchaseManager.Instance.PurchaseProduct(InAppPurchaseManager.InAppProducts.AllSki);
									break;
				
							case "Ski5":
						InAppPurchaseManager.Instance.PurchaseProduct(InAppPurchaseManager.InAppProducts.AllSki);
									break;
							}
					} else {
						skiPurchaseConfirmMessage.SetActive(false);
						errorConnection.SetActive(true);
					}
		}
		
		public void OnCancelButtonClickAtSkiPurchaseConfirm()
		{
			// Only closes the confirmation; the centered locked ski stays unapplied.
			skiPurchaseConfirmMessage.SetActive(false);
			SoundManager.instance.MainMenuBackButtonSFXPlay();
		}

		
		/// <summary>
		/// Store success callback. AllSki raises every ski's flag; SkiTune adds three attempts only
		/// if this panel asked for them.
		/// </summary>
		public void PurchaseSkiFromShop (InAppPurchaseManager.InAppProducts product, InAppPurchaseManager.InAppProductsTypes type)
		{
			switch (product)
			{
				case InAppPurchaseManager.InAppProducts.AllSki:
                        PlayerPrefs.GetInt("FreeRidePurchased", 0);
                        PlayerPrefs.GetInt("SlalomPurchased", 0);
                        PlayerPrefs.GetInt("GiantSlalomPurchased", 0);
                        PlayerPrefs.GetInt("DownHillPurchased", 0);
                    
                        // All four flags are set together because one AllSki purchase unlocks
                        // every paid ski.
                        PlayerPrefs.SetInt("FreeRidePurchased", 1);
                        PlayerPrefs.SetInt("SlalomPurchased", 1);
                        PlayerPrefs.SetInt("GiantSlalomPurchased", 1);
                        PlayerPrefs.SetInt("DownHillPurchased", 1);

						try {
							// The UI refresh runs only while the panel is active; SkiSelected then
							// finds the flag at 1 and applies the centered ski. Any exception in
							// the refresh is swallowed, and the flags stay saved.
							if (gameObject.activeSelf) {
								purchaseButtonAtSkiDiscription.SetActive(false);
								
								SkiSelected();
								skiPurchaseConfirmMessage.SetActive(false);
							}
						}
						catch {
						}
					
                        break;
			
			case InAppPurchaseManager.InAppProducts.SkiTune:
								try {
										if (_skiTunesRequested) {
											_skiTunesRequested = false;
												// Example: 2 attempts before a successful purchase
												// become 5, and the label updates only if it still
												// exists.
												GlobalUtility.SkiTuneAttempts += 3;
                                                if(skiTunesAttemptsValue)
												    skiTunesAttemptsValue.text = GlobalUtility.SkiTuneAttempts.ToString ();
										}
								} catch {
								}

				break;

		    }
		}
		
		/// <summary>
		/// Store restore callback. AllSki is handled like a purchase; FullGameUnlock also raises
		/// the level flags and every ski flag, but it does not refresh the UI.
		/// </summary>
		public void RestorePurchaseFromShop(InAppPurchaseManager.InAppProducts product)
		{
            Debug.Log("**************** Restore Item : " + product);
			switch (product)
			{
			case InAppPurchaseManager.InAppProducts.AllSki:
                    PlayerPrefs.GetInt("FreeRidePurchased", 0); 
                    PlayerPrefs.GetInt("SlalomPurchased", 0); 
                    PlayerPrefs.GetInt("GiantSlalomPurchased", 0);
                    PlayerPrefs.GetInt("DownHillPurchased", 0);
				
                    PlayerPrefs.SetInt("FreeRidePurchased", 1);
                    PlayerPrefs.SetInt("SlalomPurchased", 1);
                    PlayerPrefs.SetInt("GiantSlalomPurchased", 1);
                    PlayerPrefs.SetInt("DownHillPurchased", 1);
					
					try {
						if (gameObject.activeSelf) {
							purchaseButtonAtSkiDiscription.SetActive(false);
							
							SkiSelected();
							skiPurchaseConfirmMessage.SetActive(false);
						}
					}
					catch {
					}
                    break;

				case InAppPurchaseManager.InAppProducts.FullGameUnlock:
                        PlayerPrefs.GetInt("IsLevel2Purchased", 0);
                        PlayerPrefs.SetInt("IsLevel2Purchased", 1);
				
                        PlayerPrefs.GetInt("IsBonusLevelUnlocked", 0);
                        PlayerPrefs.SetInt("IsBonusLevelUnlocked", 1);
                        
						PlayerPrefs.GetInt("FreeRidePurchased", 0);
                        PlayerPrefs.GetInt("SlalomPurchased", 0);
                        PlayerPrefs.GetInt("GiantSlalomPurchased", 0);
						PlayerPrefs.GetInt("DownHillPurchased", 0);
                        
                        PlayerPrefs.SetInt("FreeRidePurchased", 1);
                        PlayerPrefs.SetInt("SlalomPurchased", 1);
                        PlayerPrefs.SetInt("GiantSlalomPurchased", 1);
                        PlayerPrefs.SetInt("DownHillPurchased", 1);
				
				break;

			}
		}
		
		public void FailPurchseFromShop(string error)
		{
			// The message is shown only while scene index 0 is loaded; the error text goes on the
			// UILabel component of the message object itself.
			if (Application.loadedLevel == 0) {
				try {
					if (Application.loadedLevel == 0) {
	
						purchaseFailedMessage.GetComponent<UILabel>().text = error;
						purchaseFailedMessage.SetActive(true);
					}
				} catch {
				}
			}
		}

		/// <summary>
		/// Each cloth method saves its combination index and gives the male pants, the male jacket
		/// and the female outfit the texture at that same index.
		/// </summary>
		private void Cloth1Selected ()
		{
			GlobalUtility.SelectedClothCombination = 0;
				player.GetComponent<Renderer>().materials [0].mainTexture = pants [0];  //player
				player.GetComponent<Renderer>().materials [4].mainTexture = jackets [0];
				femalePlayer.GetComponent<Renderer>().material.mainTexture = femaleClothes [0];
		}
		
		private void Cloth2Selected ()
		{
			GlobalUtility.SelectedClothCombination = 1;
			player.GetComponent<Renderer>().materials [0].mainTexture = pants [1]; //players
			player.GetComponent<Renderer>().materials [4].mainTexture = jackets [1];
			femalePlayer.GetComponent<Renderer>().material.mainTexture = femaleClothes [1];
		}
		
		
		private void Cloth3Selected ()
		{
			GlobalUtility.SelectedClothCombination = 2;
			player.GetComponent<Renderer>().materials [0].mainTexture = pants [2];
			player.GetComponent<Renderer>().materials [4].mainTexture = jackets [2];
			femalePlayer.GetComponent<Renderer>().material.mainTexture = femaleClothes [2];
		}
		
		/// <summary>
		/// The centered name is read from the male carousel when the character index is 0 and from
		/// the female carousel otherwise, so only the visible carousel decides.
		/// </summary>
		private void ClothSelected ()
		{
			SoundManager.instance.SliderSFXPlay();

			string clothName = string.Empty;
			if (_currentCharacterItem == 0) {
			        clothName = selectedCloth.centeredObject.name;
			}
			else {
			        clothName = selectedClothFemale.centeredObject.name;
			}
			switch (clothName) {
			        case "Cloth1":

			        Cloth1Selected ();
			        // Both highlight lists are updated so the hidden gender's carousel marks the
			        // same combination.
			        HighlightSelectedMaleCloth (clothsInUI[0]);
			        HighlightSelectedFemaleCloth (clothsInUIFemale[0]);

			        break;
			        case "Cloth2":

			        Cloth2Selected ();
			        HighlightSelectedMaleCloth (clothsInUI[1]);
			        HighlightSelectedFemaleCloth (clothsInUIFemale[1]);
					break;
					
					case "Cloth3":
				
					Cloth3Selected ();
			        HighlightSelectedMaleCloth (clothsInUI[2]);
			        HighlightSelectedFemaleCloth (clothsInUIFemale[2]);


					break;
					
			}
				

		}
	
	/// <summary>
	/// The character tab shows the model that matches the stored player type and refreshes the
	/// character highlight.
	/// </summary>
	public void OnSelectCharacterTab ()
	{
		_currentTab = 0;

		characterOnUI.SetActive(true);
		if (GlobalUtility.playerType == PlayerType.Woman) {
			maleCharacter.SetActive(false);
			femaleCharacter.SetActive(true);

		}
		else {
			femaleCharacter.SetActive(false);
			maleCharacter.SetActive(true);
		}
		HighlightSelectedCharacter();
		
		SoundManager.instance.MainMenuForwardButtonSFXPlay();

                if (mainScreenCharacterOnlyCamera != null) {
                        mainScreenCharacterOnlyCamera.SetActive (true);
                }
	}
	
	/// <summary>
	/// Same as the character tab, but without refreshing the character highlight.
	/// </summary>
	public void OnSelectClothingTab ()
	{
		_currentTab = 1;
		
		characterOnUI.SetActive(true);
		if (GlobalUtility.playerType == PlayerType.Woman) {
			maleCharacter.SetActive(false);
			femaleCharacter.SetActive(true);
		}
		else {
			femaleCharacter.SetActive(false);
			maleCharacter.SetActive(true);
		}
		SoundManager.instance.MainMenuForwardButtonSFXPlay();
                if (mainScreenCharacterOnlyCamera != null) {
                        mainScreenCharacterOnlyCamera.SetActive (true);
                }
	}
	
	/// <summary>
	/// The upgrades tab hides the preview and its camera.
	/// </summary>
	public void OnSelectUpgradesTab ()
	{
		_currentTab = 2;
				
		characterOnUI.SetActive(false);
		SoundManager.instance.MainMenuForwardButtonSFXPlay();
                if (mainScreenCharacterOnlyCamera != null) {
                        mainScreenCharacterOnlyCamera.SetActive (false);
                }
	}
	
	public void PurchaseSkiTuneAttempts ()
	{
		// The flag is raised even when the store is unreachable, and it stays raised until a
		// SkiTune success clears it.
		_skiTunesRequested = true;
        if (InAppPurchaseManager.Instance.IsConnectedToStore) {
			InAppPurchaseManager.Instance.PurchaseProduct(InAppPurchaseManager.InAppProducts.SkiTune);
		}
		else {
			errorConnection.SetActive(true);
		}
		SoundManager.instance.MainMenuForwardButtonSFXPlay();
	}
	
	/// <summary>
	/// Moves the open tab's index forward and wraps to 0 after the last item; for example, with two
	/// characters, index 1 goes to -1 and then to 0.
	/// </summary>
	public void OnRightArrowClick ()
	{
		if (_currentTab == 0) { // Character Selection

				if (_currentCharacterItem+1 == characterItems.Count) {
						_currentCharacterItem = -1;
				}
				
				_currentCharacterItem++;
				HighlightSelectedCharacter();
				// Index 0 means man and any other index means woman; the models and clothing
				// carousels switch to match at once.
				if (_currentCharacterItem == 0) {
					GlobalUtility.playerType = PlayerType.Man;
					femaleCharacter.SetActive(false);
					maleCharacter.SetActive(true);
					womanClothes.SetActive(false);
					manClothes.SetActive(true);

				}
				else {
					GlobalUtility.playerType = PlayerType.Woman;
					maleCharacter.SetActive(false);
					femaleCharacter.SetActive(true);
					manClothes.SetActive(false);
					womanClothes.SetActive(true);
				}
				
				// Only the first change in a running game opens the confirmation, because
				// isPlayerChanged blocks every later one.
				if (GameManager.Instance && !isPlayerChanged) {
					confirmationOfPlayerChange.SetActive(true);
					isPlayerChanged = true;
				}
		} else if (_currentTab == 1) { // Clothing Selection
		        if (_currentClothingItem+1 == clothingItems.Count) {
		                _currentClothingItem = -1;
		        }
				
		        // The clothing index wraps like the others, but nothing on screen reads it.
		        _currentClothingItem++;
		}
		else if (_currentTab == 2) { // Upgrade Selection
		        if (_currentUpgradeItem+1 == upgradeItems.Count) {
		                _currentUpgradeItem = -1;
		        }
		
		        _currentUpgradeItem++;

                        // Only the upgrade page at the new index stays active.
                        foreach (var item in upgradeItems) {
                                item.SetActive(false);
                        }
		        upgradeItems[_currentUpgradeItem].SetActive(true);
                        // On the ski-tune page the price is refreshed when the store is connected,
                        // and the ski pack prompt is closed.
                        if (_currentUpgradeItem == 1) {
                                if (InAppPurchaseManager.Instance.IsConnectedToStore) {
                                        skiTunesCostLabel.text = InAppPurchaseManager.Instance.GetProductPrice(InAppPurchaseManager.InAppProducts.SkiTune);
				}
				skiPackMessage.SetActive(false);
			}
		}
		
		SoundManager.instance.MainMenuForwardButtonSFXPlay();
	}
	
	
	/// <summary>
	/// The character index is fixed at 0 here, so the man branch always runs; the confirmation
	/// follows the same once-only rule as the arrows.
	/// </summary>
	public void SelectMan ()
	{
		_currentCharacterItem = 0;
					HighlightSelectedCharacter();
				if (_currentCharacterItem == 0) {
					GlobalUtility.playerType = PlayerType.Man;
					femaleCharacter.SetActive(false);
					maleCharacter.SetActive(true);
					womanClothes.SetActive(false);
					manClothes.SetActive(true);

				}
				else {
					GlobalUtility.playerType = PlayerType.Woman;
					maleCharacter.SetActive(false);
					femaleCharacter.SetActive(true);
					manClothes.SetActive(false);
					womanClothes.SetActive(true);
				}
				
				if (GameManager.Instance && !isPlayerChanged) {
					confirmationOfPlayerChange.SetActive(true);
					isPlayerChanged = true;
				}
		
		
	}
	
	
		/// <summary>
		/// Mirror of SelectMan with index 1, so the woman branch always runs.
		/// </summary>
		public void SelectWoman ()
		{
				_currentCharacterItem = 1;
				HighlightSelectedCharacter ();
				if (_currentCharacterItem == 0) {
						GlobalUtility.playerType = PlayerType.Man;
						femaleCharacter.SetActive (false);
						maleCharacter.SetActive (true);
						womanClothes.SetActive (false);
						manClothes.SetActive (true);

				} else {
						GlobalUtility.playerType = PlayerType.Woman;
						maleCharacter.SetActive (false);
						femaleCharacter.SetActive (true);
						manClothes.SetActive (false);
						womanClothes.SetActive (true);
				}

				if (GameManager.Instance && !isPlayerChanged) {
						confirmationOfPlayerChange.SetActive (true);
						isPlayerChanged = true;
				}
	
		
	}

	/// <summary>
	/// Moves backward with wrap-around: index 0 is set to Count and then decremented, so with two
	/// characters 0 becomes 1.
	/// </summary>
	public void OnLeftArrowClick ()
	{
		if (_currentTab == 0) {


		        if (_currentCharacterItem - 1 < 0 ) {
					_currentCharacterItem = characterItems.Count;
		        }
		        _currentCharacterItem--;
		        HighlightSelectedCharacter();
				if (_currentCharacterItem == 0) {
					GlobalUtility.playerType = PlayerType.Man;
					femaleCharacter.SetActive(false);
					maleCharacter.SetActive(true);
					womanClothes.SetActive(false);
					manClothes.SetActive(true);
				}
				else {
					GlobalUtility.playerType = PlayerType.Woman;
					maleCharacter.SetActive(false);
					femaleCharacter.SetActive(true);
					manClothes.SetActive(false);
					womanClothes.SetActive(true);
				}
				
				
				if (GameManager.Instance && !isPlayerChanged) {
					isPlayerChanged = true;
					confirmationOfPlayerChange.SetActive(true);
				}
	}
	else if (_currentTab == 1) {
		
		// The clothing index wraps like the others, but nothing on screen reads it.
		if (_currentClothingItem - 1 < 0) {
					_currentClothingItem = clothingItems.Count;
		}
		_currentClothingItem--;
		
	}
	else if (_currentTab == 2) { //Upgrades
		if (_currentUpgradeItem - 1 < 0) {
		        _currentUpgradeItem = upgradeItems.Count;
		}
		// As with the right arrow, only the upgrade page at the new index stays active, and page 1
		// refreshes the ski-tune price.
		_currentUpgradeItem--;
                        foreach (var item in upgradeItems) {
                                item.SetActive(false);
                        }
		        upgradeItems[_currentUpgradeItem].SetActive(true);

                        if (_currentUpgradeItem == 1) {
                                        if (InAppPurchaseManager.Instance.IsConnectedToStore) {
						skiTunesCostLabel.text = InAppPurchaseManager.Instance.GetProductPrice(InAppPurchaseManager.InAppProducts.SkiTune);
					}
					skiPackMessage.SetActive(false);
                        }
	}
	
	SoundManager.instance.MainMenuForwardButtonSFXPlay();
}

		public void DisableFailedMessage()
		{
			purchaseFailedMessage.SetActive(false);
		}
		
		public void OnOkButtonClickAtConfirmPlayerChange()
		{
			// Stops recording and then reloads the current scene, which now starts with the player
			// type already written to GlobalUtility.
			KamCordManager.Instance.StopRecording();
			Application.LoadLevel(Application.loadedLevel);
		}

		public void OnCancelButtonClickAtConfirmPlayerChange()
		{
			confirmationOfPlayerChange.SetActive(false);
			
				// Restores the type captured in Awake; isPlayerChanged is still true here, so the
				// Select call does not reopen the confirmation.
				if (playerTypeInPlay == PlayerType.Man) SelectMan (); else SelectWoman ();
			// Cleared only after the restore, so the next change asks for confirmation again.
			isPlayerChanged = false;
			
		}
		
		
		public void DisableErrorConnection()
		{
			errorConnection.SetActive(false);
		}
		
		//Ski Selection
		private void HighlightSelectedSki (Transform transform)
		{
		        // Child 1 of each card carries the background sprite; every card is reset first,
		        // so exactly one card ends up marked.
		        foreach (var ski in skiesInUI) {
		                ski.GetChild(1).GetComponent<UISprite>().spriteName = nonSelectedItemBgName;
		        }
		
		transform.GetChild(1).GetComponent<UISprite>().spriteName = selectedItemBgName;		
		}

		
		//Cloth Selection For Male
		private void HighlightSelectedMaleCloth (Transform transform)
		{
		        // Same reset-then-mark pattern for the male cloth cards.
		        foreach (var cloth in clothsInUI) {
		                cloth.GetChild(1).GetComponent<UISprite>().spriteName = nonSelectedItemBgName;
		        }
		
		transform.GetChild(1).GetComponent<UISprite>().spriteName = selectedItemBgName;
		
		}
		
		//Cloth Selection For Female
		private void HighlightSelectedFemaleCloth (Transform transform)
		{
		        // Same reset-then-mark pattern for the female cloth cards.
		        foreach (var cloth in clothsInUIFemale) {
			        cloth.GetChild(1).GetComponent<UISprite>().spriteName = nonSelectedItemBgName;
		        }
		
		transform.GetChild(1).GetComponent<UISprite>().spriteName = selectedItemBgName;
		
		}
		
		/// <summary>
		/// Marks the current character card; this needs _currentCharacterItem to be a valid index,
		/// which the wrap logic and the Select methods keep.
		/// </summary>
		private void HighlightSelectedCharacter ()
		{
		        foreach (var character in characterItems) {
		        // Re-enables every card's button and hides each card's child 0.
		        character.transform.GetChild(1).GetComponent<UIButton>().enabled = true;
		        character.transform.GetChild(1).GetComponent<UISprite>().spriteName = nonSelectedItemBgName;
		
		        // The current card's child 1 is hidden on every pass, so it is shown again only by
		        // the last line after the loop.
		        characterItems[_currentCharacterItem].transform.GetChild(1).gameObject.SetActive(false);
		        character.transform.GetChild(0).gameObject.SetActive(false);
		}
		
		characterItems[_currentCharacterItem].transform.GetChild(1).GetComponent<UISprite>().spriteName = selectedItemBgName;
		// Disabling the chosen card's button keeps the active character from being picked again.
		characterItems[_currentCharacterItem].transform.GetChild(1).GetComponent<UIButton>().enabled = false;
		characterItems[_currentCharacterItem].transform.GetChild(1).gameObject.SetActive(true);
	}
}
