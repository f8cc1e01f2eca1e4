/*
 * Drives a level-select panel: it tracks which level is chosen, highlights its button, and enables
 * or disables the next button from unlock flags kept in PlayerPrefs. It also opens purchase
 * dialogs and turns in-app purchase success, restore and failure events into PlayerPrefs flags and
 * UI unlocks. OnEnable rebuilds the panel from saved state and subscribes to grid-centering and
 * purchase events; OnDisable removes those subscriptions. The player proceeds through
 * OnNextButtonClick, which may first show a reset confirmation or a one-time bonus-round prompt
 * before raising the static next event.
 */
using UnityEngine;

public class PlayPanelManager : MonoBehaviour
{
    public delegate void OnNextButtonClickDelegate();

    /// <summary>
    /// Static, so listeners do not need a reference to the panel; it is raised from
    /// OnNextButtonClick and OnOKClickAtResetConfirm.
    /// </summary>
    public static event OnNextButtonClickDelegate onNextButtonClickDelegate;

    enum Levels
    {
        Level1,
        Level2,
        Level3,
        BonusLevel
    }
    /// <summary>
    /// Names of child objects found with FindChild under each level button: the selection
    /// highlight, the price tag (with the lock nested inside it) and the completed tick.
    /// </summary>
    private const string LEVEL_SELECTED = "LevelSelected";
    private const string DOLLOR = "$";
    private const string LOCK = "Lock";
    private const string COMPLETED = "CompletedMark";

    /// <summary>
    /// Scene references assigned in the Inspector; each FindChild call below expects the named
    /// children to exist under these objects.
    /// </summary>
    public GameObject level1Button;
    public GameObject level2Button;
    public GameObject bonusLevelButton;
    public GameObject purchaseLevel;
    public GameObject nextButton;
    public GameObject purchaseFailedMessage;

    public GameObject resetConfirmation;
    public GameObject errorConnection;
    public UILabel costOfLevel;

    public UIGrid grid;
    public UICenterOnChild gridCenterChild;
    public GameObject outLineGameObject;

    public GameObject purchasePopup;
	public GameObject tryBonusRoundPopup;
	public UILabel price;
    public GameObject unlockFullGameButton;
	public GameObject checkInterConnectionObj;

    /// <summary>
    /// Current choice; it drives the highlight, GlobalUtility.currentLevel, the next-button flow
    /// and which product OnPurchaseButtonClick buys. OnEnable resets it to Level1.
    /// </summary>
    private Levels _selectedLevel;

    void OnEnable()
    {
        CheckFullGamePurchased();

        // Whenever the key exists, the Level 2 unlock flag is cleared on each enable, so Level 2
        // is only re-unlocked below by the purchased flag or by TickTheCompletedLevels finding
        // Level 1 cleared.
        if (PlayerPrefs.HasKey("IsLevel2Unlocked"))
        {
            PlayerPrefs.SetInt("IsLevel2Unlocked", 0);
        }

        _selectedLevel = Levels.Level1;
        nextButton.GetComponent<Collider>().enabled = true;
        nextButton.transform.FindChild("disable").gameObject.SetActive(false);

        if (PlayerPrefs.GetInt("IsBonusLevelUnlocked", 0) == 1)
        {
            UnlockBonusLevel();
        }

        if (PlayerPrefs.GetInt("IsLevel2Unlocked", 0) == 1 || PlayerPrefs.GetInt("IsLevel2Purchased", 0) == 1)
        {
            // UnlockLevel2 ends by calling OnLevel2ButtonClick, so after this call the selection
            // is Level2 even though it was set to Level1 above.
            UnlockLevel2();
        }

        HighlightSelectedLevelButton();
        ShowImageOfSelectedLevel();
        TickTheCompletedLevels();
        // Centering calls from UnlockLevel2 happen earlier, so this later request for Level 1 is
        // the one issued last.
        grid.GetComponent<UICenterOnChild>().CenterOn(level1Button.transform);

        gridCenterChild.onCenterFinished += HighlightSelectedLevelOnCenterFinished;
        outLineGameObject.SetActive(false);
        // Deactivating and reactivating the grid's parent and the outline runs their components'
        // OnDisable and OnEnable again.
        grid.transform.parent.gameObject.SetActive(false);
        grid.transform.parent.gameObject.SetActive(true);
        outLineGameObject.SetActive(true);
        // Paired with DeInitialize in OnDisable; calling Initialize again without DeInitialize
        // would add each purchase handler a second time.
        Initialize();
    }

    void OnDisable()
    {
        gridCenterChild.onCenterFinished -= HighlightSelectedLevelOnCenterFinished;
        DeInitialize();
    }

    /// <summary>
    /// Reloads completion data, then sets each tick to match it. A cleared Level 1 also unlocks
    /// Level 2, which selects Level 2 and recenters the grid.
    /// </summary>
    void TickTheCompletedLevels()
    {
        DataManager.instance.LoadLevelsCompletion();

        if (DataManager.instance.levelWiseCleared["LEVEL1"])
        {
            level1Button.transform.FindChild(COMPLETED).gameObject.SetActive(true);
            UnlockLevel2();
        }
        else
        {
            level1Button.transform.FindChild(COMPLETED).gameObject.SetActive(false);
        }
        
        if (DataManager.instance.levelWiseCleared["LEVEL2"])
        {
            level2Button.transform.FindChild(COMPLETED).gameObject.SetActive(true);
        }
        else
        {
            level2Button.transform.FindChild(COMPLETED).gameObject.SetActive(false);
        }
    }

    public void Initialize()
    {
        InAppPurchaseManager.onInAppPurchaseSuccess += PurchaseLevelFromShop;
        InAppPurchaseManager.onManagedItemRestore += RestorePurchaseFromShop;
        InAppPurchaseManager.onInAppPurchaseFail += FailPurchseFromShop;
    }

    public void DeInitialize()
    {
        InAppPurchaseManager.onInAppPurchaseSuccess -= PurchaseLevelFromShop;
        InAppPurchaseManager.onManagedItemRestore -= RestorePurchaseFromShop;
        InAppPurchaseManager.onInAppPurchaseFail -= FailPurchseFromShop;
    }

    /// <summary>
    /// Level 1 needs no unlock check, so the next button is always enabled here.
    /// </summary>
    public void OnLevel1ButtonClick()
    {
        _selectedLevel = Levels.Level1;
        HighlightSelectedLevelButton();
        ShowImageOfSelectedLevel();
        nextButton.GetComponent<Collider>().enabled = true;
        nextButton.transform.FindChild("disable").gameObject.SetActive(false);
        SoundManager.instance.MainMenuForwardButtonSFXPlay();
    }

    /// <summary>
    /// Only the unlocked flag is checked; the purchase paths reach it through UnlockLevel2, which
    /// sets it to 1. When locked, the locked sound plays and then the forward sound as well.
    /// </summary>
    public void OnLevel2ButtonClick()
    {
        _selectedLevel = Levels.Level2;
        HighlightSelectedLevelButton();
        ShowImageOfSelectedLevel();

        //Check Level 2 is unlocked or not
        if (PlayerPrefs.GetInt("IsLevel2Unlocked", 0) == 0)
        {
            nextButton.GetComponent<Collider>().enabled = false;
            nextButton.transform.FindChild("disable").gameObject.SetActive(true);
            SoundManager.instance.LockedSFXPlay();

        }   
        else
        {
            nextButton.GetComponent<Collider>().enabled = true;
            nextButton.transform.FindChild("disable").gameObject.SetActive(false);
        }
            
        SoundManager.instance.MainMenuForwardButtonSFXPlay();
    }

    public void OnLevel3ButtonClick()
    {

    }

    /// <summary>
    /// Same pattern as OnLevel2ButtonClick, using the bonus unlock flag.
    /// </summary>
    public void OnBonusLevelButtonClick()
    {
        _selectedLevel = Levels.BonusLevel;
        HighlightSelectedLevelButton();
        ShowImageOfSelectedLevel();

        //Check Bonus Level is unlocked or not
        if (PlayerPrefs.GetInt("IsBonusLevelUnlocked", 0) == 0)
        {
            nextButton.GetComponent<Collider>().enabled = false;
            nextButton.transform.FindChild("disable").gameObject.SetActive(true);
            SoundManager.instance.LockedSFXPlay();
        }
        else
        {
            nextButton.GetComponent<Collider>().enabled = true;
            nextButton.transform.FindChild("disable").gameObject.SetActive(false);
        }

        SoundManager.instance.MainMenuForwardButtonSFXPlay();
    }

    /// <summary>
    /// Lock state is not checked here; AutoNext and the disabled next-button collider check it
    /// first. Example: first run, Level 1 not cleared, flag 0, so the try-bonus popup opens; either
    /// popup button sets the flag to 1 and calls back here, and this second pass raises the event.
    /// </summary>
    public void OnNextButtonClick()
    {
        bool isReset = false;
        switch (_selectedLevel)
        {
            // A cleared Level 1 or Level 2 goes to the reset confirmation instead;
            // OnOKClickAtResetConfirm then raises the event. BonusLevel never takes this path.
            case Levels.Level1:
                if (DataManager.instance.levelWiseCleared["LEVEL1"])
                {
                    resetConfirmation.SetActive(true);
                    isReset = true;
                }
                break;
            case Levels.Level2:
                if (DataManager.instance.levelWiseCleared["LEVEL2"])
                {
                    resetConfirmation.SetActive(true);
                    isReset = true;
                }
                break;
        }
        if (!isReset)
        {
            if(PlayerPrefs.GetInt("BONUS_ROUND_FOR_FIRST_TIME", 0) == 0)
            {
                tryBonusRoundPopup.SetActive(true);
            }
            else if (onNextButtonClickDelegate != null)
            {
                onNextButtonClickDelegate();
            }
            
        }
    }

    public void OnNextButtonSound()
    {
        SoundManager.instance.MainMenuForwardButtonSFXPlay();
    }

    /// <summary>
    /// Opens the dialog only while Level 2 is neither unlocked nor purchased; otherwise the call
    /// does nothing.
    /// </summary>
    public void PurchaseLevel2()
    {
        if (PlayerPrefs.GetInt("IsLevel2Unlocked", 0) == 0 && PlayerPrefs.GetInt("IsLevel2Purchased", 0) == 0)
        {
            ShowPurchaseMessage();
        }
    }
    
    public void PurchaseBonusLevel()
    {
        if (PlayerPrefs.GetInt("IsBonusLevelUnlocked", 0) == 0)
        {
            ShowPurchaseMessage();
        }
    }

#region Purchase Calbacks
    

    /// <summary>
    /// Buys the product for the current selection; the outcome comes back through the handlers
    /// subscribed in Initialize. With Level1 selected, only the sound plays.
    /// </summary>
    public void OnPurchaseButtonClick()
    {
        if(_selectedLevel == Levels.Level2)
        {
            if (InAppPurchaseManager.Instance.IsConnectedToStore)
            {
                InAppPurchaseManager.Instance.PurchaseProduct(InAppPurchaseManager.InAppProducts.Level2);
            }
            else
            {
                // Without a store connection the purchase dialog is swapped for the connection
                // error.
                purchaseLevel.SetActive(false);
                errorConnection.SetActive(true);
            }

        }
        else if(_selectedLevel == Levels.BonusLevel)
        {
            if (InAppPurchaseManager.Instance.IsConnectedToStore)
            {
                InAppPurchaseManager.Instance.PurchaseProduct(InAppPurchaseManager.InAppProducts.BounusLevel);
            }
            else
            {
                purchaseLevel.SetActive(false);
                errorConnection.SetActive(true);
            }
        }

        SoundManager.instance.MainMenuForwardButtonSFXPlay();
    }

    public void CancellingPurchaseLevel()
    {
        purchaseLevel.SetActive(false);
        SoundManager.instance.MainMenuBackButtonSFXPlay();
    }

    public void OnCancelButtonCliclAtResetConfirm()
    {
        resetConfirmation.SetActive(false);
    }

    public void DisableConnectionError()
    {
        errorConnection.SetActive(false);
    }

    /// <summary>
    /// Resets progress by level number (1 or 2), then re-selects that level to refresh the next
    /// button before the ticks are recomputed.
    /// </summary>
    public void OnOKClickAtResetConfirm()
    {
        switch (_selectedLevel)
        {
            case Levels.Level1:
                DataManager.instance.ResetLevelProgress(1);
                OnLevel1ButtonClick();
                break;
            case Levels.Level2:
                DataManager.instance.ResetLevelProgress(2);
                OnLevel2ButtonClick();
                break;
        }

        TickTheCompletedLevels();
        resetConfirmation.SetActive(false);
        // Raised directly, so a confirmed reset skips the first-time bonus prompt in
        // OnNextButtonClick.
        if (onNextButtonClickDelegate != null)
        {
            onNextButtonClickDelegate();
        }
    }

    /// <summary>
    /// Proceeds only when the selected level is playable. For the bonus level it sets the
    /// first-time flag first, so OnNextButtonClick raises the event instead of opening the
    /// try-bonus popup.
    /// </summary>
    public void AutoNext()
    {
        switch (_selectedLevel)
        {
            case Levels.Level1:
                OnNextButtonClick();
                break;
            case Levels.Level2:
                if (PlayerPrefs.GetInt("IsLevel2Unlocked", 0) == 1)
                {
                    OnNextButtonClick();
                }
                break;
            case Levels.BonusLevel:
                if (PlayerPrefs.GetInt("IsBonusLevelUnlocked", 0) == 1)
                {
                    PlayerPrefs.SetInt("BONUS_ROUND_FOR_FIRST_TIME", 1);
                    OnNextButtonClick();
                }
                break;
        }
    }

#endregion

#region In-App Purchase Callbacks

    /// <summary>
    /// Runs on a successful purchase. The bonus branch writes no flag itself; UnlockBonusLevel sets
    /// it. The Level 2 branch selects Level 2 twice, because UnlockLevel2 already calls
    /// OnLevel2ButtonClick.
    /// </summary>
    void PurchaseLevelFromShop(InAppPurchaseManager.InAppProducts product, InAppPurchaseManager.InAppProductsTypes type) {
        switch (product) {    
            case InAppPurchaseManager.InAppProducts.Level2:
                PlayerPrefs.GetInt("IsLevel2Purchased", 0);
                PlayerPrefs.SetInt("IsLevel2Purchased", 1);
                UnlockLevel2();
                OnLevel2ButtonClick();
                break;
            case InAppPurchaseManager.InAppProducts.BounusLevel:
                PlayerPrefs.GetInt("IsBonusLevelUnlocked", 0);
                UnlockBonusLevel();
                OnBonusLevelButtonClick();
                break;
            // Sets every flag that CheckFullGamePurchased reads; that check runs in OnEnable,
            // which is what hides the unlock-full-game button.
            case InAppPurchaseManager.InAppProducts.FullGameUnlock:
                PlayerPrefs.GetInt("IsLevel2Purchased", 0);
                PlayerPrefs.SetInt("IsLevel2Purchased", 1);
                PlayerPrefs.GetInt("IsBonusLevelUnlocked", 0);
                PlayerPrefs.SetInt("IsBonusLevelUnlocked", 1);
                UnlockLevel2();
                UnlockBonusLevel();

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

    /// <summary>
    /// Flags are written before any UI work. The UI unlock runs only while the panel's object is
    /// active, and any exception it throws is swallowed so the saved flags still stand.
    /// </summary>
    void RestorePurchaseFromShop(InAppPurchaseManager.InAppProducts product) {
        switch (product) {
            case InAppPurchaseManager.InAppProducts.Level2:
                PlayerPrefs.GetInt("IsLevel2Unlocked", 0);
                PlayerPrefs.GetInt("IsLevel2Purchased", 0);
                PlayerPrefs.SetInt("IsLevel2Unlocked", 1);
                PlayerPrefs.SetInt("IsLevel2Purchased", 1);
                try {
                    if (this.gameObject.activeSelf) {
                        UnlockLevel2();
                    }
                }
                catch { }
                break;
            
            case InAppPurchaseManager.InAppProducts.BounusLevel:
                PlayerPrefs.GetInt("IsBonusLevelUnlocked", 0);
                PlayerPrefs.SetInt("IsBonusLevelUnlocked", 1);
                try {
                    if (this.gameObject.activeSelf) {
                        UnlockBonusLevel();
                    }
                }
                catch { }
                break;

            case InAppPurchaseManager.InAppProducts.FullGameUnlock:
                // Here flags and UI calls share one try, so a throw from UnlockLevel2 or
                // UnlockBonusLevel skips every flag write after it.
                try
                {
                    PlayerPrefs.GetInt("IsLevel2Purchased", 0);
                    PlayerPrefs.SetInt("IsLevel2Purchased", 1);
                    PlayerPrefs.GetInt("IsBonusLevelUnlocked", 0);
                    PlayerPrefs.SetInt("IsBonusLevelUnlocked", 1);
                    UnlockLevel2();
                    UnlockBonusLevel();

                    PlayerPrefs.GetInt("FreeRidePurchased", 0);
                    PlayerPrefs.GetInt("SlalomPurchased", 0);
                    PlayerPrefs.GetInt("GiantSlalomPurchased", 0);
                    PlayerPrefs.GetInt("DownHillPurchased", 0);

                    PlayerPrefs.SetInt("FreeRidePurchased", 1);
                    PlayerPrefs.SetInt("SlalomPurchased", 1);
                    PlayerPrefs.SetInt("GiantSlalomPurchased", 1);
                    PlayerPrefs.SetInt("DownHillPurchased", 1);

                }
                catch { }
                break;
        }
    }

    /// <summary>
    /// Acts only while scene index 0 is loaded. It closes the full-game popup and, if the panel is
    /// active, shows the store's error text in the failure label.
    /// </summary>
    void FailPurchseFromShop(string error) {
        if (Application.loadedLevel == 0) {
            HidePurchasePopup();
            try {
                if (this.gameObject.activeSelf) {
                    purchaseFailedMessage.GetComponent<UILabel>().text = error;
                    purchaseFailedMessage.SetActive(true);
                }
            }
            catch { }
        }
    }

#endregion


    

    /// <summary>
    /// Persists the unlock, hides the price tag and its lock, closes the purchase dialog and
    /// enables next. Every caller ends with Level2 selected and the grid recentered on it.
    /// </summary>
    void UnlockLevel2()
    {
        grid.GetComponent<UICenterOnChild>().CenterOn(level2Button.transform);
        PlayerPrefs.SetInt("IsLevel2Unlocked", 1);
        level2Button.transform.FindChild(DOLLOR).gameObject.SetActive(false);
        level2Button.transform.FindChild(DOLLOR).FindChild(LOCK).gameObject.SetActive(false);
        purchaseLevel.SetActive(false);

        nextButton.GetComponent<Collider>().enabled = true;
        nextButton.transform.FindChild("disable").gameObject.SetActive(false);
        OnLevel2ButtonClick();
    }


    /// <summary>
    /// Unlike UnlockLevel2, this leaves the selection unchanged, yet it still enables the next
    /// button whatever level is selected.
    /// </summary>
    void UnlockBonusLevel()
    {
        PlayerPrefs.SetInt("IsBonusLevelUnlocked", 1);
        bonusLevelButton.transform.FindChild(DOLLOR).gameObject.SetActive(false);
        bonusLevelButton.transform.FindChild(DOLLOR).FindChild(LOCK).gameObject.SetActive(false);
        purchaseLevel.SetActive(false);

        nextButton.GetComponent<Collider>().enabled = true;
        nextButton.transform.FindChild("disable").gameObject.SetActive(false);
    }


    /// <summary>
    /// Sets only the numeric level id that GlobalUtility.currentLevel shares: Level1 gives 1,
    /// Level2 gives 2 and BonusLevel gives 4.
    /// </summary>
    void ShowImageOfSelectedLevel()
    {
        switch (_selectedLevel)
        {
            case Levels.Level1:
                GlobalUtility.currentLevel = 1;
                break;
            case Levels.Level2:
                GlobalUtility.currentLevel = 2;
                break;
            case Levels.BonusLevel:
                GlobalUtility.currentLevel = 4;
                break;
        }
    }

    /// <summary>
    /// Clears all three highlights before setting one, so a previous selection never stays lit.
    /// </summary>
    void HighlightSelectedLevelButton()
    {
        level1Button.transform.FindChild(LEVEL_SELECTED).gameObject.SetActive(false);
        level2Button.transform.FindChild(LEVEL_SELECTED).gameObject.SetActive(false);
        bonusLevelButton.transform.FindChild(LEVEL_SELECTED).gameObject.SetActive(false);

        switch (_selectedLevel)
        {
            case Levels.Level1:
                level1Button.transform.FindChild(LEVEL_SELECTED).gameObject.SetActive(true);
                break;
            case Levels.Level2:
                level2Button.transform.FindChild(LEVEL_SELECTED).gameObject.SetActive(true);
                break;
            case Levels.BonusLevel:
                bonusLevelButton.transform.FindChild(LEVEL_SELECTED).gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Fills the price only when connected; otherwise the label keeps whatever text it last had.
    /// </summary>
    void ShowPurchaseMessage()
    {
        purchaseLevel.SetActive(true);
        if(InAppPurchaseManager.Instance.IsConnectedToStore)
        {
            if (_selectedLevel == Levels.Level2)
            {
                costOfLevel.text = InAppPurchaseManager.Instance.GetProductPrice(InAppPurchaseManager.InAppProducts.Level2);
            }
            else if (_selectedLevel == Levels.BonusLevel)
            {
                costOfLevel.text = InAppPurchaseManager.Instance.GetProductPrice(InAppPurchaseManager.InAppProducts.BounusLevel);
            }
        }
    }

    /// <summary>
    /// Treats swiping the grid as a click. The object names must match the scene exactly, including
    /// the space in "Level Bonus"; any other name is ignored.
    /// </summary>
    private void HighlightSelectedLevelOnCenterFinished()
    {
        switch (gridCenterChild.centeredObject.name)
        {
            case "Level1":
                OnLevel1ButtonClick();
                break;
            case "Level2":
                OnLevel2ButtonClick();
                break;
            case "Level Bonus":
                OnBonusLevelButtonClick();
                break;
        }
    }

    /// <summary>
    /// Uses the store price string for the full-game unlock inside the popup label.
    /// </summary>
    public void ShowPurchasePopup()
    {
		price.text = "PURCHASE FULL GAME \n FOR " + InAppPurchaseManager.Instance.GetProductPrice(InAppPurchaseManager.InAppProducts.FullGameUnlock);
        if (price.text == string.Empty)
        {
            price.text = "PURCHASE FULL GAME \n FOR $9.99";
        }
        purchasePopup.SetActive(true);
    }

    public void HidePurchasePopup()
    {
        purchasePopup.SetActive(false);
    }


    /// <summary>
    /// Switches to the bonus level and sets the first-time flag, so the call to OnNextButtonClick
    /// raises the event with BonusLevel selected. The button highlight is not updated.
    /// </summary>
    public void OnTryBonusRound()
    {
        _selectedLevel = Levels.BonusLevel;
        ShowImageOfSelectedLevel();
        PlayerPrefs.SetInt("BONUS_ROUND_FOR_FIRST_TIME", 1);
        OnNextButtonClick();
    }

    /// <summary>
    /// Declining still proceeds with the original selection. The flag is set first so the
    /// re-entered OnNextButtonClick does not reopen this popup.
    /// </summary>
    public void HideTryBonusRoundPopup()
    {
        PlayerPrefs.SetInt("BONUS_ROUND_FOR_FIRST_TIME", 1);
        tryBonusRoundPopup.SetActive(false);
        OnNextButtonClick();
    }

    public void OnUnlockFullGame()
    {
        if (InAppPurchaseManager.Instance.IsConnectedToStore)
        {
            InAppPurchaseManager.Instance.PurchaseProduct(InAppPurchaseManager.InAppProducts.FullGameUnlock);
        }
        else
        {
            // Turning the object off before on makes its components' OnEnable run again even if it
            // was already showing.
            if (checkInterConnectionObj.activeInHierarchy)
            {
                checkInterConnectionObj.SetActive(false);
            }
            checkInterConnectionObj.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the unlock button only when all six flags are 1; nothing here shows it again.
    /// </summary>
    public void CheckFullGamePurchased()
    {
        if (PlayerPrefs.GetInt("IsLevel2Purchased") == 1 && PlayerPrefs.GetInt("IsBonusLevelUnlocked") == 1 && PlayerPrefs.GetInt("FreeRidePurchased") == 1 && PlayerPrefs.GetInt("SlalomPurchased") == 1 &&
              PlayerPrefs.GetInt("GiantSlalomPurchased") == 1 && PlayerPrefs.GetInt("DownHillPurchased") == 1)
        {
            unlockFullGameButton.SetActive(false);
        }

    }
}
