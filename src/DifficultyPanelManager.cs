/*
 * Runs a difficulty-selection panel of five buttons in a scroll grid that centers on one child,
 * plus a popup for buying the full game. On enable it picks a default selection and subscribes to
 * the grid's center-finished event and to purchase events. After the frame ends it rebuilds the
 * lock and completed markers from this level's saved progress; on disable it unsubscribes. Every
 * selection path, whether a tap or the grid settling on a child, sets selectedDifficulty, moves
 * the highlight marker, writes GlobalUtility.difficulty, and enables or greys out the play button
 * from unlock flags kept in PlayerPrefs. A purchase or restore sets six PlayerPrefs flags to 1,
 * and CheckFullGamePurchased hides the unlock button once all six are 1.
 */
using UnityEngine;
using System.Collections;

public class DifficultyPanelManager : MonoBehaviour
{

	#region Public Variables

	/// <summary>
	/// Each difficulty button needs children named by the LOCK, COMPLETED and LEVEL_SELECTED
	/// constants, because they are looked up by name every time they are toggled.
	/// </summary>
	public GameObject difficulty1Button;
	public GameObject difficulty2Button;
	public GameObject difficulty3Button;
	/// <summary>
	/// The beginner and intermediate buttons are active only when GlobalUtility.currentLevel is 1,
	/// and OnEnable hides them on any other level.
	/// </summary>
	public GameObject difficultyBegButton;
	public GameObject difficultyIntButton;
	/// <summary>
	/// The enabled state of this button's BoxCollider also serves as the playable flag that
	/// AutoNext reads, and its "disable" child is the greyed overlay.
	/// </summary>
	public GameObject playButton;
	/// <summary>
	/// This message appears when a locked difficulty is tapped, and OnOkButtonClickAtMSG hides it.
	/// </summary>
	public GameObject msg;
	public UIGrid grid;
	/// <summary>
	/// OnEnable subscribes to its onCenterFinished event and OnDisable unsubscribes, so the handler
	/// is never added twice across repeated enables.
	/// </summary>
	public UICenterOnChild gridCenterChild;
	public Transform scrollView;

	public GameObject purchasePopup;
	public UILabel price;
	public GameObject unlockFullGameButton;
	/// <summary>
	/// This connection notice is shown by OnUnlockFullGame when the store is unreachable.
	/// </summary>
	public GameObject checkInterConnectionObj;
	/// <summary>
	/// This object must carry a UILabel, which receives the store's error text.
	/// </summary>
	public GameObject purchaseFailedMessage;

	#endregion


	#region Private Variables

	const string LEVEL_SELECTED   = "LevelSelected";
	const string LOCK   = "Lock";
	const string COMPLETED = "CompletedMark";
	/// <summary>
	/// The selection is local to this panel, and ShowImageOfSelectedDifficulty maps diamond1,
	/// diamond2 and diamond3 to Difficult, MoreDifficult and MostDifficult, and the other two to
	/// Beginner and Intermediate.
	/// </summary>
	enum DifficultyLevel
	{
		diamond1,
		diamond2,
		diamond3,
		beginning,
		intermediate
	}
	/// <summary>
	/// Detaches the scroll view, sets its UIPanel alpha to 0, reattaches it to the same parent and
	/// sets alpha back to 1.
	/// </summary>
	public void Init(){
		Transform parent = scrollView.parent;
		scrollView.parent = null;
		scrollView.GetComponent<UIPanel>().alpha = 0f;
		scrollView.parent = parent;
		scrollView.GetComponent<UIPanel>().alpha = 1f;
	}
	/// <summary>
	/// Every handler sets this before calling HighlightSelectedDifficultyButton and
	/// ShowImageOfSelectedDifficulty, which both read it.
	/// </summary>
	DifficultyLevel selectedDifficulty;

	#endregion


	#region Unity Function

	void OnEnable ()
	{
		CheckFullGamePurchased();
		// All five UIButtons are re-enabled here because the Unlock methods disable the button of
		// each completed difficulty on an earlier showing.
		difficultyBegButton.GetComponent<UIButton>().enabled = true;
		difficultyIntButton.GetComponent<UIButton>().enabled = true;
		difficulty1Button.GetComponent<UIButton>().enabled = true;
		difficulty2Button.GetComponent<UIButton>().enabled = true;
		difficulty3Button.GetComponent<UIButton>().enabled = true;

		// Level 1 offers all five difficulties and starts on beginner, while any other level hides
		// beginner and intermediate, removes diamond1's lock and starts on diamond1.
		if(GlobalUtility.currentLevel == 1)
		{
			selectedDifficulty = DifficultyLevel.beginning;	// Default selection at start
			difficultyBegButton.SetActive(true);
			difficultyIntButton.SetActive(true);
			// The grid is repositioned after the visibility change so its layout matches the
			// buttons now shown.
			grid.Reposition();
			grid.GetComponent<UICenterOnChild>().CenterOn(difficultyBegButton.transform);
		}
		else
		{
			selectedDifficulty = DifficultyLevel.diamond1;	// Default selection at start
			difficultyBegButton.SetActive(false);
			difficultyIntButton.SetActive(false);
			difficulty1Button.transform.FindChild(LOCK).gameObject.SetActive(false);
			grid.Reposition();
			grid.enabled = true;
		}
		HighlightSelectedDifficultyButton();
		ShowImageOfSelectedDifficulty();

		// Play starts enabled, and the click handlers called later may disable it if the selection
		// is locked.
		playButton.GetComponent<BoxCollider> ().enabled = true;
		playButton.transform.FindChild ("disable").gameObject.SetActive (false);

		// CheckDifficultyLocking applies the flags as they are saved now, and the coroutine then
		// resets and rewrites those flags and locks after the frame ends, so the coroutine's
		// result is what remains.
		StartCoroutine (WaitForSomeTime ());
		CheckDifficultyLocking();

		gridCenterChild.onCenterFinished += HighlightSelectedLevelOnCenterFinished;
		grid.transform.parent.gameObject.GetComponent<UIPanel>().alpha = 0f;
		grid.transform.parent.gameObject.GetComponent<UIPanel>().alpha = 1f;
		// This call and DeInitialize in OnDisable must stay paired, or the purchase handlers would
		// be added again on every enable.
		Initialize ();
	}

	/// <summary>
	/// Waits for the end of the frame, so the tick step runs after the rest of OnEnable.
	/// </summary>
	IEnumerator WaitForSomeTime(){
		yield return new WaitForEndOfFrame ();
		TickTheCompletedDifficulties ();
	}

	void OnDisable ()
	{
		gridCenterChild.onCenterFinished -= HighlightSelectedLevelOnCenterFinished;
		DeInitialize ();
	}


	#endregion


	#region IAP
	public void Initialize()
	{
		InAppPurchaseManager.onInAppPurchaseSuccess+= PurchaseLevelFromShop;
		InAppPurchaseManager.onManagedItemRestore+=RestorePurchaseFromShop;
		InAppPurchaseManager.onInAppPurchaseFail += FailPurchseFromShop;
	}

	public void DeInitialize()
	{
		InAppPurchaseManager.onInAppPurchaseSuccess-= PurchaseLevelFromShop;
		InAppPurchaseManager.onManagedItemRestore-=RestorePurchaseFromShop;
		InAppPurchaseManager.onInAppPurchaseFail -=	FailPurchseFromShop;
	}

	#endregion

	#region Function

	/// <summary>
	/// Resets this level's diamond 2 and 3 flags, the intermediate flag and every completed mark,
	/// then locks all difficulties except beginner. It then applies a cumulative chain of Unlock
	/// calls for the stored difficulty, and selects and centers on it. Example: stored
	/// MoreDifficult on level 2 runs the intermediate, difficult and more-difficult unlocks, which
	/// leaves diamond2 unlocked, diamond1 marked completed with its button disabled, and diamond2
	/// selected.
	/// </summary>
	void TickTheCompletedDifficulties ()
	{
		// The dictionary is reloaded before the switch below reads it under "LEVEL" plus the level
		// number, for example "LEVEL2".
		DataManager.instance.LoadLevelWiseCurrentDifficulty ();

		// Clearing these first means they end up 1 only if UnlockMoreDifficult or
		// UnlockMostDifficult sets them again below.
		PlayerPrefs.SetInt("IsDiff2UnlockedForLevel"+GlobalUtility.currentLevel,0);
		PlayerPrefs.SetInt("IsDiff3UnlockedForLevel"+GlobalUtility.currentLevel,0);

		difficultyBegButton.transform.FindChild (COMPLETED).gameObject.SetActive (false);
		difficultyIntButton.transform.FindChild (COMPLETED).gameObject.SetActive (false);
		difficulty1Button.transform.FindChild (COMPLETED).gameObject.SetActive (false);
		difficulty2Button.transform.FindChild (COMPLETED).gameObject.SetActive (false);
		difficulty3Button.transform.FindChild (COMPLETED).gameObject.SetActive (false);
		if (GlobalUtility.currentLevel == 1) 
		{
			PlayerPrefs.SetInt("IsDiff1UnlockedForLevel1",0);
		}
		PlayerPrefs.SetInt("IsDiffIntUnlockedForLevel1",0);
		LockAllDifficulties();
		// Beginner, or any value without a case, leaves everything locked except beginner and
		// keeps the selection made in OnEnable.
		switch (DataManager.instance.levelWiseCurrentDifficulty ["LEVEL"+GlobalUtility.currentLevel]) {

		case Difficulty.Intermediate:
			UnlockIntermediateDifficult ();
			OnDifficultyIntermediateButtonClick ();
			grid.GetComponent<UICenterOnChild>().CenterOn(difficultyIntButton.transform);
			break;

		case Difficulty.Difficult:
			UnlockIntermediateDifficult ();
			UnlockDifficult ();
			OnDifficulty1ButtonClick ();
			grid.GetComponent<UICenterOnChild>().CenterOn(difficulty1Button.transform);
			break;

		case Difficulty.MoreDifficult:
			UnlockIntermediateDifficult ();
			UnlockDifficult ();
			UnlockMoreDifficult ();
			OnDifficulty2ButtonClick ();
			grid.GetComponent<UICenterOnChild>().CenterOn(difficulty2Button.transform);
			break;

		case Difficulty.MostDifficult:
			UnlockIntermediateDifficult ();
			UnlockDifficult ();
			UnlockMoreDifficult ();
			UnlockMostDifficult ();
			OnDifficulty3ButtonClick ();
			grid.GetComponent<UICenterOnChild>().CenterOn(difficulty3Button.transform);
			break;
		}
	}
	/// <summary>
	/// Beginner has no lock toggled anywhere in this class, so it stays selectable.
	/// </summary>
	void LockAllDifficulties ()
	{
		difficultyIntButton.transform.Find(LOCK).gameObject.SetActive(true);
		difficulty1Button.transform.Find(LOCK).gameObject.SetActive(true);
		difficulty2Button.transform.Find(LOCK).gameObject.SetActive(true);
		difficulty3Button.transform.Find(LOCK).gameObject.SetActive(true);
	}
	/// <summary>
	/// Each Unlock step marks the previous difficulty completed, disables that button's UIButton
	/// and removes the lock on the next difficulty, in the order beginner, intermediate, diamond1,
	/// diamond2, diamond3.
	/// </summary>
	void UnlockIntermediateDifficult ()
	{
		// This writes the level 1 key whatever the current level is.
		PlayerPrefs.SetInt("IsDiffIntUnlockedForLevel1",1);
		difficultyBegButton.transform.FindChild (COMPLETED).gameObject.SetActive (true);
		difficultyBegButton.GetComponent<UIButton>().enabled = false;
		difficultyIntButton.transform.Find(LOCK).gameObject.SetActive(false);

	}

	void UnlockDifficult ()
	{
		PlayerPrefs.SetInt("IsDiff1UnlockedForLevel1",1);
		difficultyIntButton.transform.FindChild (COMPLETED).gameObject.SetActive (true);
		difficultyIntButton.GetComponent<UIButton>().enabled = false;

		difficulty1Button.transform.Find(LOCK).gameObject.SetActive(false);
	}

	void UnlockMoreDifficult ()
	{
		difficulty1Button.transform.FindChild (COMPLETED).gameObject.SetActive (true);
		difficulty1Button.GetComponent<UIButton>().enabled = false;
		
		difficulty2Button.transform.Find(LOCK).gameObject.SetActive(false);
		PlayerPrefs.SetInt("IsDiff2UnlockedForLevel"+GlobalUtility.currentLevel,1);
	}

	void UnlockMostDifficult ()
	{
		difficulty2Button.transform.FindChild (COMPLETED).gameObject.SetActive (true);
		difficulty3Button.transform.Find(LOCK).gameObject.SetActive(false);
		difficulty2Button.GetComponent<UIButton>().enabled = false;
		PlayerPrefs.SetInt("IsDiff3UnlockedForLevel"+GlobalUtility.currentLevel,1);
	}

	/// <summary>
	/// Only level 1 checks a diamond1 flag, so on any other level diamond1 is playable. A locked
	/// choice still becomes the selection, but it shows msg, plays the locked sound and greys out
	/// play.
	/// </summary>
	public void OnDifficulty1ButtonClick()
	{
		if (GlobalUtility.currentLevel == 1 && PlayerPrefs.GetInt ("IsDiff1UnlockedForLevel1", 0) == 0) 
		{
			msg.SetActive(true);
			playButton.GetComponent<BoxCollider>().enabled = false;
			playButton.transform.FindChild("disable").gameObject.SetActive(true);
			SoundManager.instance.LockedSFXPlay();
		}
		else
		{
			playButton.GetComponent<BoxCollider>().enabled = true;
			playButton.transform.FindChild("disable").gameObject.SetActive(false);
		}
		
		selectedDifficulty = DifficultyLevel.diamond1;
		HighlightSelectedDifficultyButton();
		ShowImageOfSelectedDifficulty();
	}
	
	/// <summary>
	/// Level 1 and level 2 each check their own diamond2 flag, and any other level treats diamond2
	/// as playable.
	/// </summary>
	public void OnDifficulty2ButtonClick()
	{
		if (GlobalUtility.currentLevel == 1 && PlayerPrefs.GetInt ("IsDiff2UnlockedForLevel1", 0) == 0) 
		{
			msg.SetActive(true);
			playButton.GetComponent<BoxCollider>().enabled = false;
			playButton.transform.FindChild("disable").gameObject.SetActive(true);
			SoundManager.instance.LockedSFXPlay();
		}
		else if (GlobalUtility.currentLevel == 2 && PlayerPrefs.GetInt ("IsDiff2UnlockedForLevel2", 0) == 0) 
		{
			msg.SetActive(true);
			playButton.GetComponent<BoxCollider>().enabled = false;
			playButton.transform.FindChild("disable").gameObject.SetActive(true);
			SoundManager.instance.LockedSFXPlay();
		}
		else
		{
			playButton.GetComponent<BoxCollider>().enabled = true;
			playButton.transform.FindChild("disable").gameObject.SetActive(false);
		}
		selectedDifficulty = DifficultyLevel.diamond2;
		HighlightSelectedDifficultyButton();
		ShowImageOfSelectedDifficulty();
	}
	
	/// <summary>
	/// The checks mirror the diamond2 handler, using the diamond3 flags for levels 1 and 2.
	/// </summary>
	public void OnDifficulty3ButtonClick()
	{
		if (GlobalUtility.currentLevel == 1 && PlayerPrefs.GetInt ("IsDiff3UnlockedForLevel1", 0) == 0) 
		{
			msg.SetActive(true);
			playButton.GetComponent<BoxCollider>().enabled = false;
			playButton.transform.FindChild("disable").gameObject.SetActive(true);
			SoundManager.instance.LockedSFXPlay();
		}
		else if (GlobalUtility.currentLevel == 2 && PlayerPrefs.GetInt ("IsDiff3UnlockedForLevel2", 0) == 0) 
		{
			msg.SetActive(true);
			playButton.GetComponent<BoxCollider>().enabled = false;
			playButton.transform.FindChild("disable").gameObject.SetActive(true);
			SoundManager.instance.LockedSFXPlay();
		}
		else
		{
			playButton.GetComponent<BoxCollider>().enabled = true;
			playButton.transform.FindChild("disable").gameObject.SetActive(false);
		}
		selectedDifficulty = DifficultyLevel.diamond3;
		HighlightSelectedDifficultyButton();
		ShowImageOfSelectedDifficulty();
	}
	
	/// <summary>
	/// Beginner is never locked, so play is always enabled here.
	/// </summary>
	public void OnDifficultyBeginnerButtonClick()
	{
		
		selectedDifficulty = DifficultyLevel.beginning;
		HighlightSelectedDifficultyButton();
		ShowImageOfSelectedDifficulty();

		playButton.GetComponent<BoxCollider>().enabled = true;
		playButton.transform.FindChild("disable").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Only level 1 checks the intermediate flag.
	/// </summary>
	public void OnDifficultyIntermediateButtonClick()
	{
		if (GlobalUtility.currentLevel == 1 && PlayerPrefs.GetInt ("IsDiffIntUnlockedForLevel1", 0) == 0) 
		{
			msg.SetActive(true);
			playButton.GetComponent<BoxCollider> ().enabled = false;
			playButton.transform.FindChild ("disable").gameObject.SetActive (true);
			SoundManager.instance.LockedSFXPlay();
		}
		else
		{
			playButton.GetComponent<BoxCollider>().enabled = true;
			playButton.transform.FindChild("disable").gameObject.SetActive(false);
		}
		selectedDifficulty = DifficultyLevel.intermediate;
		HighlightSelectedDifficultyButton();
		ShowImageOfSelectedDifficulty();
	}
	
	public void OnOkButtonClickAtMSG()
	{
		msg.SetActive(false);
	}
	
	/// <summary>
	/// Sets the lock icons from the saved flags without changing the flags. All four non-beginner
	/// locks are turned on first. Level 1 then unlocks each difficulty whose flag is non-zero,
	/// level 2 always unlocks diamond1 and checks its diamond 2 and 3 flags, and other levels keep
	/// all four locks.
	/// </summary>
	void CheckDifficultyLocking()
	{
		difficultyIntButton.transform.FindChild(LOCK).gameObject.SetActive(true);
		difficulty1Button.transform.FindChild(LOCK).gameObject.SetActive(true);
		difficulty2Button.transform.FindChild(LOCK).gameObject.SetActive(true);
		difficulty3Button.transform.FindChild(LOCK).gameObject.SetActive(true);
		if (GlobalUtility.currentLevel == 1) 
		{
			if (PlayerPrefs.GetInt ("IsDiffIntUnlockedForLevel1", 0) != 0) 
			{
				difficultyIntButton.transform.FindChild (LOCK).gameObject.SetActive (false);
			}
			
			if (PlayerPrefs.GetInt ("IsDiff1UnlockedForLevel1", 0) != 0) 
			{
				difficulty1Button.transform.FindChild (LOCK).gameObject.SetActive (false);
			}
			
			if (PlayerPrefs.GetInt ("IsDiff2UnlockedForLevel1", 0) != 0) 
			{
				difficulty2Button.transform.FindChild (LOCK).gameObject.SetActive (false);
			}
			
			if (PlayerPrefs.GetInt ("IsDiff3UnlockedForLevel1",0) != 0) 
			{
				difficulty3Button.transform.FindChild (LOCK).gameObject.SetActive (false);
			}
		}
		else if (GlobalUtility.currentLevel == 2) 
		{
			difficulty1Button.transform.FindChild (LOCK).gameObject.SetActive (false);
			
			if (PlayerPrefs.GetInt ("IsDiff2UnlockedForLevel2",0) != 0) 
			{
				difficulty2Button.transform.FindChild (LOCK).gameObject.SetActive (false);
			}
			
			if (PlayerPrefs.GetInt ("IsDiff3UnlockedForLevel2",0) != 0) 
			{
				difficulty3Button.transform.FindChild (LOCK).gameObject.SetActive (false);
			}		
		}
	}
	
	/// <summary>
	/// Its only effect is to write the selection to GlobalUtility.difficulty, using the mapping
	/// described on the enum.
	/// </summary>
	void ShowImageOfSelectedDifficulty()
	{
		switch (selectedDifficulty)
		{
		case DifficultyLevel.diamond1:
			GlobalUtility.difficulty = Difficulty.Difficult;
			break;
			
		case DifficultyLevel.diamond2:
			GlobalUtility.difficulty = Difficulty.MoreDifficult;
			break;
			
		case DifficultyLevel.diamond3:
			GlobalUtility.difficulty = Difficulty.MostDifficult;
			break;
			
		case DifficultyLevel.beginning:
			GlobalUtility.difficulty = Difficulty.Beginner;
			break;
			
		case DifficultyLevel.intermediate:
			GlobalUtility.difficulty = Difficulty.Intermediate;
			break;
			
		}
	}
	
	/// <summary>
	/// Turns off all five highlight markers, then turns on the one for selectedDifficulty, so
	/// exactly one is shown.
	/// </summary>
	void HighlightSelectedDifficultyButton()
	{
		difficultyBegButton.transform.FindChild(LEVEL_SELECTED).gameObject.SetActive(false);
		difficultyIntButton.transform.FindChild(LEVEL_SELECTED).gameObject.SetActive(false);
		difficulty1Button.transform.FindChild(LEVEL_SELECTED).gameObject.SetActive(false);
		difficulty2Button.transform.FindChild(LEVEL_SELECTED).gameObject.SetActive(false);
		difficulty3Button.transform.FindChild(LEVEL_SELECTED).gameObject.SetActive(false);
		
		switch (selectedDifficulty)
		{
		case DifficultyLevel.diamond1:
			difficulty1Button.transform.FindChild(LEVEL_SELECTED).gameObject.SetActive(true);
			break;
			
		case DifficultyLevel.diamond2:
			difficulty2Button.transform.FindChild(LEVEL_SELECTED).gameObject.SetActive(true);
			break;
			
		case DifficultyLevel.diamond3:
			difficulty3Button.transform.FindChild(LEVEL_SELECTED).gameObject.SetActive(true);
			break;
			
		case DifficultyLevel.beginning:
			difficultyBegButton.transform.FindChild(LEVEL_SELECTED).gameObject.SetActive(true);
			break;
			
		case DifficultyLevel.intermediate:
			difficultyIntButton.transform.FindChild(LEVEL_SELECTED).gameObject.SetActive(true);
			break;
			
		}
	}

	/// <summary>
	/// Runs when the grid finishes centering and matches the centered child by its GameObject name.
	/// It applies the same lock checks as the click handlers but does not show msg, so swiping onto
	/// a locked difficulty greys out play and plays the locked sound. A name that matches no case
	/// leaves the state unchanged.
	/// </summary>
	void HighlightSelectedLevelOnCenterFinished()
	{
		switch (gridCenterChild.centeredObject.name)
		{
		case "Diff1":
			if (GlobalUtility.currentLevel == 1 && PlayerPrefs.GetInt ("IsDiff1UnlockedForLevel1", 0) == 0) 
			{
				playButton.GetComponent<BoxCollider>().enabled = false;
				playButton.transform.FindChild("disable").gameObject.SetActive(true);
				SoundManager.instance.LockedSFXPlay();
			}
			else
			{
				playButton.GetComponent<BoxCollider>().enabled = true;
				playButton.transform.FindChild("disable").gameObject.SetActive(false);
			}
			
			selectedDifficulty = DifficultyLevel.diamond1;
			HighlightSelectedDifficultyButton();
			ShowImageOfSelectedDifficulty();
			break;
			
		case "Diff2":
			if (GlobalUtility.currentLevel == 1 && PlayerPrefs.GetInt ("IsDiff2UnlockedForLevel1", 0) == 0) 
			{
				playButton.GetComponent<BoxCollider>().enabled = false;
				playButton.transform.FindChild("disable").gameObject.SetActive(true);
				SoundManager.instance.LockedSFXPlay();
			}
			else if (GlobalUtility.currentLevel == 2 && PlayerPrefs.GetInt ("IsDiff2UnlockedForLevel2", 0) == 0) 
			{
				playButton.GetComponent<BoxCollider>().enabled = false;
				playButton.transform.FindChild("disable").gameObject.SetActive(true);
				SoundManager.instance.LockedSFXPlay();
			}
			else
			{
				playButton.GetComponent<BoxCollider>().enabled = true;
				playButton.transform.FindChild("disable").gameObject.SetActive(false);
			}
			selectedDifficulty = DifficultyLevel.diamond2;
			HighlightSelectedDifficultyButton();
			ShowImageOfSelectedDifficulty();
			break;
			
		case "Diff3":
			if (GlobalUtility.currentLevel == 1 && PlayerPrefs.GetInt ("IsDiff3UnlockedForLevel1", 0) == 0) 
			{
				playButton.GetComponent<BoxCollider>().enabled = false;
				playButton.transform.FindChild("disable").gameObject.SetActive(true);
				SoundManager.instance.LockedSFXPlay();
			}
			else if (GlobalUtility.currentLevel == 2 && PlayerPrefs.GetInt ("IsDiff3UnlockedForLevel2", 0) == 0) 
			{
				playButton.GetComponent<BoxCollider>().enabled = false;
				playButton.transform.FindChild("disable").gameObject.SetActive(true);
				SoundManager.instance.LockedSFXPlay();
			}
			else
			{
				playButton.GetComponent<BoxCollider>().enabled = true;
				playButton.transform.FindChild("disable").gameObject.SetActive(false);
			}
			
			selectedDifficulty = DifficultyLevel.diamond3;
			HighlightSelectedDifficultyButton();
			ShowImageOfSelectedDifficulty();
			break;
			
		case "DiffInt":
			if (GlobalUtility.currentLevel == 1 && PlayerPrefs.GetInt ("IsDiffIntUnlockedForLevel1", 0) == 0) 
			{
				playButton.GetComponent<BoxCollider>().enabled = false;
				playButton.transform.FindChild("disable").gameObject.SetActive(true);
				SoundManager.instance.LockedSFXPlay();
			}
			else
			{
				playButton.GetComponent<BoxCollider>().enabled = true;
				playButton.transform.FindChild("disable").gameObject.SetActive(false);
			}
			
			selectedDifficulty = DifficultyLevel.intermediate;
			HighlightSelectedDifficultyButton();
			ShowImageOfSelectedDifficulty();
			break;
			
		// Beginner goes through its click handler, so play is enabled in the same way.
		case "DiffBeg":
			OnDifficultyBeginnerButtonClick();
			break;
			
		}
	}

	public void OnPlayButtonSound()
	{
		SoundManager.instance.MainMenuForwardButtonSFXPlay();
	}

	/// <summary>
	/// Moves on only when the play collider is enabled, that is, when the current selection is
	/// unlocked.
	/// </summary>
	public void AutoNext ()
	{
		if (playButton.GetComponent<BoxCollider>().enabled) 
		{
			UiEventManager.instance.OnPlayButtonClickAtDifficulty ();
		}
	}

	/// <summary>
	/// Only the FullGameUnlock product is handled, and it sets to 1 the six flags that
	/// CheckFullGamePurchased tests.
	/// </summary>
	void PurchaseLevelFromShop(InAppPurchaseManager.InAppProducts product, InAppPurchaseManager.InAppProductsTypes type)
	{
		switch(product)
		{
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
	
	/// <summary>
	/// Restoring writes the same six flags as a purchase, and any exception thrown during the
	/// writes is caught and ignored.
	/// </summary>
	void RestorePurchaseFromShop(InAppPurchaseManager.InAppProducts product)
	{
		switch(product)
		{
		case InAppPurchaseManager.InAppProducts.FullGameUnlock:
			try {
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

			}catch {}
			break;
		}
	}
	
	
	/// <summary>
	/// Acts only while scene index 0 is loaded. It hides the purchase popup and, if this panel's
	/// GameObject is active, puts the store's error text in the failure label and shows it.
	/// </summary>
	void FailPurchseFromShop(string error)
	{
		if(Application.loadedLevel == 0)
		{
			HidePurchasePopup();
			try {
				if(this.gameObject.activeSelf)
				{
					purchaseFailedMessage.GetComponent<UILabel>().text = error;
					purchaseFailedMessage.SetActive(true);
				}
			}catch {}
		}
	}

	public void ShowPurchasePopup()
	{
		// The label text is a fixed prefix followed by the price string that the store manager
		// returns.
		price.text = "PURCHASE FULL GAME \n FOR " +Singleton<InAppPurchaseManager>.Instance.GetProductPrice(InAppPurchaseManager.InAppProducts.FullGameUnlock);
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
	/// Starts a purchase only when the store reports a connection. Otherwise it deactivates and
	/// then reactivates the notice, so the notice is shown again even if it was already showing.
	/// </summary>
	public void OnUnlockFullGame()
	{
		if(Singleton<InAppPurchaseManager>.Instance.IsConnectedToStore == true)
		{
			Singleton<InAppPurchaseManager>.Instance.PurchaseProduct(InAppPurchaseManager.InAppProducts.FullGameUnlock);
		}
		else
		{
			if(checkInterConnectionObj.activeInHierarchy)
			{
				checkInterConnectionObj.SetActive(false);
			}
			checkInterConnectionObj.SetActive(true);
		}
	}

	/// <summary>
	/// Hides the unlock button only when all six flags read 1, and a flag that was never saved
	/// reads 0. Nothing in this class shows the button again.
	/// </summary>
	public void CheckFullGamePurchased ()
	{
		if (PlayerPrefs.GetInt ("IsLevel2Purchased") == 1 && PlayerPrefs.GetInt ("IsBonusLevelUnlocked") == 1 && PlayerPrefs.GetInt ("FreeRidePurchased") == 1 &&
		    PlayerPrefs.GetInt ("SlalomPurchased") == 1 && PlayerPrefs.GetInt ("GiantSlalomPurchased") ==1 && PlayerPrefs.GetInt ("DownHillPurchased") == 1) 
		{
			unlockFullGameButton.SetActive(false);
		}		
	}
	#endregion
}
