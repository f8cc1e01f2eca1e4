/*
 * Controls two overlays, a progress indicator and a message box, which are shown and hidden
 * independently. While enabled, the view follows in-app purchase events: a request shows progress,
 * and success, failure or restore hides it. Other views, such as LoginView, also call ShowProgress
 * and HideProgress directly.
 */
using UnityEngine;

public class PopupView : BaseView {
	public GameObject progressObject;
	public GameObject messageObject;
	
	public UILabel progressLabel;
	public UILabel messageLabel;
	
	void OnEnable() {
		InAppPurchaseManager.onInAppPurchaseRequest += OnInAppPurchaseRequest;
		InAppPurchaseManager.onInAppPurchaseSuccess += OnInAppPurchaseSuccess;
		InAppPurchaseManager.onInAppPurchaseFail += OnInAppPurchaseFail;
		InAppPurchaseManager.onManagedItemRestore += OnInAppPurchaseRestore;
	}

	/// <summary>
	/// Unsubscribing here, mirroring OnEnable, keeps the static purchase events from calling into a
	/// disabled view and prevents duplicate handlers after re-enabling.
	/// </summary>
	void OnDisable() {
		InAppPurchaseManager.onInAppPurchaseRequest -= OnInAppPurchaseRequest;
		InAppPurchaseManager.onInAppPurchaseSuccess -= OnInAppPurchaseSuccess;
		InAppPurchaseManager.onInAppPurchaseFail -= OnInAppPurchaseFail;
		InAppPurchaseManager.onManagedItemRestore -= OnInAppPurchaseRestore;
	}
	
	void OnInAppPurchaseRequest(InAppPurchaseManager.InAppProducts purchase) {
		ShowProgress ("Purchasing product...");
	}
	
	void OnInAppPurchaseSuccess(InAppPurchaseManager.InAppProducts purchase, InAppPurchaseManager.InAppProductsTypes inAppProductType) {
		print ("OnInAppPurchaseSuccess----------------------");
		HideProgress ();
	}

	void OnInAppPurchaseFail(string error) {
		print ("OnInAppPurchaseFail---------------------");
		HideProgress ();
	}
	
	void OnInAppPurchaseRestore(InAppPurchaseManager.InAppProducts purchase) {
		print ("OnInAppPurchaseRestore--------------------");
		HideProgress ();
	}
	
	/// <summary>
	/// LoginView shows "Synchronizing data..." through this, and its DataManager handlers hide it
	/// again.
	/// </summary>
	public void ShowProgress(string message) {
		progressLabel.text = message;
		progressObject.SetActive (true);
	}
	
	public void HideProgress() {
		progressLabel.text = string.Empty;
		progressObject.SetActive (false);
	}
	
	
	public void ShowMessage(string message) {
		messageLabel.text = message;
		messageObject.SetActive (true);
	}
	public void HideMessage() {
		messageLabel.text = string.Empty;
		messageObject.SetActive (false);
	}
	
	/// <summary>
	/// Unlike HideMessage, this leaves the label text in place.
	/// </summary>
	public void OnClose() {
		messageObject.SetActive (false);
	}
}
