/*
 * Drives the account screens: login, registration, password recovery, profile editing and Facebook
 * sign-in, switching between subpanels and reporting results in a shared message box. Each action
 * runs a coroutine that builds a URL on GlobalUtility's host, sends it with WWW and parses the
 * JSON reply; successful logins store name, ID and email in PlayerPrefs. Most request coroutines
 * start TimeOutCounter by name, and after ten seconds it stops them and hides the loading screen.
 * The Facebook path chains SDK init, login, a profile query, CheckFBUser and RegisterFbUserInAPI,
 * then ends in the same ParceLoginData as the normal login.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using Facebook.Unity;

public class LoginView : MonoBehaviour {

	public const string MatchEmailPattern = "^(?(\")(\".+?(?<!\\\\)\"@)|(([0-9a-z]((\\.(?!\\.))|[-!#\\$%&'\\*\\+/=\\?\\^`\\{\\}\\|~\\w])*)(?<=[0-9a-z])@))(?(\\[)(\\[(\\d{1,3}\\.){3}\\d{1,3}\\])|(([0-9a-z][-\\w]*[0-9a-z]*\\.)+[a-z0-9][\\-a-z0-9]{0,22}[a-z0-9]))$";
	
	public GameObject login;
	public GameObject register;
	public GameObject forgotPassword;
	public GameObject messageBox;
	public GameObject loadingScreen;
	
	public UIInput usernameAtLogin;
	public UIInput passwordAtLogin;
	
	public UIInput usernameAtRegister;
	public UIInput passwordAtRegister;
	public UIInput emailAtRegister;
	public UIInput confirmPassAtRegister;
	
	public GameObject loginPanel;
	public GameObject mainScreenPanel;
	public UIToggle subscriptionToggle;
	public GameObject registerButton;
	public GameObject updateButton;
	public GameObject panelResponse;
	
	public UIInput emailAtForgotPassword;
	
	internal LoginType thisType;
	
	/// <summary>
	/// Set once a Facebook account has been checked; Register then sends the register fields to the
	/// Facebook endpoint instead of register.php. It is reset on disable.
	/// </summary>
	internal bool isLoginWithFB = false;
	/// <summary>
	/// User type read from the profile in FeedEditDetails. A value of 1 locks name, email and
	/// password, and limits updates to the newsletter flag.
	/// </summary>
	internal int editableUserType;
	
	/// <summary>
	/// True after a profile has been loaded for editing. It makes Cancel on the register subpanel
	/// leave the login panel instead of returning to the login subpanel.
	/// </summary>
	internal bool isEdit = false;

	
	void Start () {
	}
	
	/// <summary>
	/// Each enable starts from a clean login subpanel with empty inputs and subscribes to
	/// DataManager's static events. OnDisable removes them, so handlers are not added twice when
	/// the view is re-enabled.
	/// </summary>
	void OnEnable() {
		
		if(UIManager.Instance){
			UIManager.Instance.SetManualHeight();
		}
		
		FlushAll();
		login.SetActive(true);
		register.SetActive(false);
		forgotPassword.SetActive(false);
		isEdit = false;
		
		DataManager.onDataAquiredFromAPI += OnDataAquiredFromAPI;
		DataManager.onGetFromAPI += OnGetFromAPI;
		DataManager.onStoreToAPI += OnStoreToAPI;
		
	}
	
	/// <summary>
	/// Undoes OnEnable and resets the Facebook and edit flags, so the next opening starts in plain
	/// login mode.
	/// </summary>
	void OnDisable() {
		if(UIManager.Instance){
			UIManager.Instance.ResetManualHeight();
		}
		messageBox.GetComponent<UILabel>().text = string.Empty;
		isLoginWithFB = false;
		isEdit = false;
		FlushAll ();
		
		DataManager.onDataAquiredFromAPI -= OnDataAquiredFromAPI;
		DataManager.onGetFromAPI -= OnGetFromAPI;
		DataManager.onStoreToAPI -= OnStoreToAPI;
	}
	
	/// <summary>
	/// The trimmed name and password must both be non-empty; otherwise the click does nothing and
	/// shows no message.
	/// </summary>
	public void OnLoginButtonClick() {
		if(!string.IsNullOrEmpty(usernameAtLogin.value.Trim().ToString())
			&& !string.IsNullOrEmpty(passwordAtLogin.value.Trim().ToString())){
			// Started by name, so that TimeOutCounter can stop it with StopCoroutine(string).
			StartCoroutine("Login");
		}
	}
	
	public void OnRegisterButtonClickAtLogin() {
		login.SetActive(false);
		register.SetActive(true);
	}
	
	public void OnCancelButtonClickAtRegister() {
		if (isEdit == false) {
			register.SetActive(false);
			login.SetActive(true);
			messageBox.SetActive(false);
		} else if (isEdit == true) {
			FindObjectOfType<UiEventManager>().OnBackButtonClickAtLoginPanel();
			OnBackButtonClick();
		}
		FlushAll();
	}
	
	/// <summary>
	/// Registration needs name, password and email non-empty after trimming, and an exact,
	/// untrimmed match of the confirmation. Otherwise the first failing check picks the message:
	/// for example, password "abc" with confirmation "abc " passes every empty check and ends at
	/// the mismatch message.
	/// </summary>
	public void OnRegisterButtonClick() {
		if (!string.IsNullOrEmpty (usernameAtRegister.value.Trim ().ToString ()) &&
		    !string.IsNullOrEmpty (passwordAtRegister.value.Trim ().ToString ()) &&
		    !string.IsNullOrEmpty (emailAtRegister.value.Trim ().ToString ()) &&
		    confirmPassAtRegister.value.Equals (passwordAtRegister.value)) {
			StartCoroutine ("Register");
		} else if (string.IsNullOrEmpty(usernameAtRegister.value.Trim())) {
			ShowMessage("Please enter a User Name");
		} else if (string.IsNullOrEmpty(emailAtRegister.value.Trim())) {
			ShowMessage("Please enter an Email");
		} else if (string.IsNullOrEmpty(passwordAtRegister.value.Trim())) {
			ShowMessage("Please enter a Password");
		} else if (string.IsNullOrEmpty(confirmPassAtRegister.value.Trim())) {
			ShowMessage("Please enter a Confirm Password");
		} else if (!confirmPassAtRegister.value.Equals (passwordAtRegister.value)) {
			ShowMessage ("Password & Confirm Password not matched!");
		}
	}
	
	public void OnForgotPasswordButtonClick() {
		login.SetActive(false);
		forgotPassword.SetActive(true);
	}
	
	/// <summary>
	/// An empty address is reported before format checking; the untrimmed value is what gets
	/// validated and sent.
	/// </summary>
	public void OnSendPasswordButtonClick() {
		if (string.IsNullOrEmpty (emailAtForgotPassword.value.Trim ())) {
			ShowMessage("Please enter an Email");
		} else if (IsValidEmail(emailAtForgotPassword.value)) {
			StartCoroutine ("SendForgotPassword", emailAtForgotPassword.value);
		} else {
			ShowMessage ("Please Enter A Valid Email Address.");
		}
	}
	
	/// <summary>
	/// Name and email must be non-empty, and an empty field makes the click do nothing silently.
	/// Password rules are checked later, in UpdateUserDetail.
	/// </summary>
	public void OnUpdateButtonClick() {
		if (!string.IsNullOrEmpty (usernameAtRegister.value.Trim ().ToString ()) &&
			!string.IsNullOrEmpty (emailAtRegister.value.Trim ().ToString ())
			) {
			if(IsValidEmail(emailAtRegister.value.Trim())){
			StartCoroutine ("UpdateUserDetail");
			}else{
				ShowMessage("Please Enter A Valid Email Address.");
			}
		}
	}
	
	/// <summary>
	/// Turning the box off before turning it on makes it go through its disable/enable cycle even
	/// when it is already visible.
	/// </summary>
	public void ShowMessage(string msg) {
		messageBox.SetActive(false);
		messageBox.GetComponent<UILabel>().text = msg;
		messageBox.SetActive(true);
	}
	
	public void DisableMessageBox() {
		messageBox.SetActive(false);
	}
	
	public void OnFacebookLoginButtonClick() {
		loadingScreen.SetActive (true);
		CallFBInit ();
	}
	
	public void OnBackButtonClick() {
		if(UIManager.Instance){
			UIManager.Instance.ResetManualHeight();
		}
		
		loginPanel.SetActive(false);
	}
	
	/// <summary>
	/// Clears the stored name, ID and subscription, signs out of Facebook when signed in, and
	/// resets GlobalUtility.isGameProgressLoaded.
	/// </summary>
	public void OnLogOutButtonClick() {
		PlayerPrefs.SetString ("Name", string.Empty);
		PlayerPrefs.SetString ("ID", string.Empty);
		PlayerPrefs.SetInt ("Subscription", 0);
		if (FB.IsLoggedIn) {
			FB.LogOut();
		}
		
		DataManager.instance.ManualSetProgressToAPIForNewlyRegistered();
		GlobalUtility.isGameProgressLoaded = false;
	}
	
	/// <summary>
	/// Flips the stored subscription flag between 0 and 1 and mirrors it on the toggle. A missing
	/// key reads as 0 and becomes 1; the second branch is only reached for a stored nonzero value,
	/// and any value other than 1 leaves both unchanged.
	/// </summary>
	public void OnSubscriptionToggleClick (){
		SoundManager.instance.RadioButton2Play ();
		if (PlayerPrefs.GetInt("Subscription", 0) == 0) {
			PlayerPrefs.SetInt ("Subscription", 1);
			subscriptionToggle.value = true;
		} else if (PlayerPrefs.GetInt("Subscription", 1) == 1) {
			PlayerPrefs.SetInt ("Subscription", 0);
			subscriptionToggle.value = false;
		}
	}
	
	/// <summary>
	/// Shows the register subpanel and fills it from the server profile; FeedEditDetails then swaps
	/// the register button for the update button.
	/// </summary>
	public void OnEditButton() {
		login.SetActive (false);
		register.SetActive (true);
		
		StartCoroutine ("GetUserDetails");
	}
	
	public void OnCancelButtonClickAtForgotPass() {
		forgotPassword.SetActive (false);
		login.SetActive (true);
	}
	
	/// <summary>
	/// FB.Init must finish before a login call. When initialization is needed, login starts from
	/// OnInitComplete; when the SDK is already initialized, it starts directly.
	/// </summary>
	void CallFBInit() {
		if (!FB.IsInitialized) {
			FB.Init (OnInitComplete, OnHideUnity, null);
		} else {
			CallFBLogin ();
		}
	}
	
	void OnInitComplete() {
		CallFBLogin ();
	}
	
	void OnHideUnity(bool isGameShown) {
		
	}
	
	void CallFBLogin() {
		FB.LogInWithReadPermissions(new System.Collections.Generic.List<string> { "public_profile", "email", "user_friends" }, LoginCallback);
	}
	
	/// <summary>
	/// Any exception from matching, such as one from a null input, counts as an invalid address
	/// instead of propagating.
	/// </summary>
	public bool IsValidEmail(string strIn) {
		try {
			string strRegex = MatchEmailPattern;
			return Regex.IsMatch(strIn, strRegex, RegexOptions.IgnoreCase);
		} catch {
			return false;
		}
	}
	
	/// <summary>
	/// An error or a cancel opens the response panel, which OnCloseResponsePanel hides together
	/// with the loading screen. On success, the profile name and email are requested and passed to
	/// RegisterFBUser.
	/// </summary>
	void LoginCallback(ILoginResult result) {
		string message;
		if (result.Error != null)
		{
			message = "Error Response:\n" + result.Error;
			panelResponse.SetActive(true);
		}
		else if (!FB.IsLoggedIn)
		{
			panelResponse.SetActive(true);
			message = "Login Cancelled";
			loadingScreen.SetActive (false);
		}
		else
		{
			message = "Login was successful!";
			FB.API("/me?fields=name,email", HttpMethod.GET, RegisterFBUser, null);
		}
	}

	public void OnCloseResponsePanel() {
		loadingScreen.SetActive(false);
		panelResponse.SetActive(false);
	}
	
	void RegisterFBUser(IResult response) {
		var data = new JSONObject(response.RawResult);
		
		string name = data.GetField("name").str;
		string email = data.GetField("email").str;
		email = email.Replace("\\u0040", "@");
		
		CheckFBLoginDetails (name, email);
	}
	
	/// <summary>
	/// Started with an IEnumerator instead of a name, so TimeOutCounter cannot stop it. Any failure
	/// while parsing the reply, including a success value that is not a boolean, is shown as a
	/// connection message; in either case the loading screen and the register subpanel are hidden.
	/// </summary>
	IEnumerator RegisterFbUserInAPI(string email, string name){
		string url = GlobalUtility.GetHostName (false) + "login-facebook.php?email=";
		url += WWW.EscapeURL (email) + "&Name=" + WWW.EscapeURL (name)
			+ "&newsletter=" + WWW.EscapeURL (PlayerPrefs.GetInt("Subscription", 0).ToString());
		
		WWW login = new WWW (url);
		yield return login;
		try {
			ParceLoginData(login.text);
		} catch {
			ShowMessage ("Host Not Found!\nPlease, Check Your Internet-Connection!");
		}

		loadingScreen.SetActive (false);
		register.SetActive (false);
	}
	
	/// <summary>
	/// The password goes in the POST form, not in the URL. The timeout is stopped on both paths;
	/// ParceLoginData throws on a reply it cannot parse, and that case lands in the catch.
	/// </summary>
	IEnumerator Login() {
		loadingScreen.SetActive (true);
		string LOGIN_URL = GlobalUtility.GetHostName (false) + "login.php?email=";
		string url = LOGIN_URL + WWW.EscapeURL (usernameAtLogin.value.Trim());
		WWWForm form = new WWWForm ();
		form.AddField ("password", passwordAtLogin.value.Trim());
		StartCoroutine ("TimeOutCounter");
		WWW login = new WWW (url, form);
		yield return login;
		try {
			ParceLoginData(login.text);
			StopCoroutine ("TimeOutCounter");
			loadingScreen.SetActive (false);
		} catch {
			ShowMessage ("Host Not Found!\nPlease, Check Your Internet-Connection!");
			StopCoroutine ("TimeOutCounter");
			loadingScreen.SetActive (false);
		}
	}
	
	/// <summary>
	/// Normal registration validates the email before starting the timeout, so an invalid address
	/// only shows a message. With isLoginWithFB set, the fields go to the Facebook endpoint
	/// instead.
	/// </summary>
	IEnumerator Register() {
		loadingScreen.SetActive (true);
		if(isLoginWithFB == false){
			if(IsValidEmail(emailAtRegister.value)){
				StartCoroutine ("TimeOutCounter");
				string REGISTER_URL = GlobalUtility.GetHostName (false) + "register.php?name=";
				string url = REGISTER_URL + WWW.EscapeURL (usernameAtRegister.value)
					+ "&email=" + WWW.EscapeURL (emailAtRegister.value)
					+ "&newsletter=" + WWW.EscapeURL (PlayerPrefs.GetInt("Subscription", 0).ToString())
						+ "&device_type=" + GetDeviceType ();
				WWWForm form = new WWWForm ();
				form.AddField ("password", passwordAtRegister.value);
				WWW register = new WWW (url, form);
				yield return register;
				// Any parsable reply shows the server message and returns to the login subpanel,
				// whatever its success value.
				ParceRegisterData (register.text);
			}else{
				ShowMessage("Please Enter A Valid Email Address.");
			}
			loadingScreen.SetActive (false);
		} else {
			yield return null;
			StartCoroutine (RegisterFbUserInAPI(emailAtRegister.value, usernameAtRegister.value));
		}
	}

	/// <summary>
	/// Builds one of three requests from editableUserType. Type 1 sends only the newsletter flag,
	/// since FeedEditDetails locked the other fields. Other types need matching passwords and send
	/// name, email and newsletter in the URL, with the password in the form; a mismatch only shows
	/// a message.
	/// </summary>
	IEnumerator UpdateUserDetail() {
		loadingScreen.SetActive (true);
		string url = string.Empty;
		WWWForm form = new WWWForm ();
		if(editableUserType == 1){
			StartCoroutine ("TimeOutCounter");
			string REGISTER_URL = GlobalUtility.GetHostName (false) + "update_profile.php?userid=";
			int subStatus = 0;
			if (subscriptionToggle.value) {
				subStatus = 1;
			}
				url = REGISTER_URL + WWW.EscapeURL (PlayerPrefs.GetString ("ID"))
					+ "&newsletter=" + WWW.EscapeURL (subStatus.ToString()); 
				
		} else if (!confirmPassAtRegister.value.Equals (passwordAtRegister.value)) {
			ShowMessage("Password & Confirm Password not matched!");
			loadingScreen.SetActive (false);
		} else {
			StartCoroutine ("TimeOutCounter");
			string REGISTER_URL = GlobalUtility.GetHostName (false) + "update_profile.php?userid=";
			int subStatus = 0;
			if (subscriptionToggle.value) {
				subStatus = 1;
			}
				url = REGISTER_URL + WWW.EscapeURL (PlayerPrefs.GetString ("ID"))
					+ "&name=" + WWW.EscapeURL (usernameAtRegister.value)
						+ "&email=" + WWW.EscapeURL (emailAtRegister.value)
						+ "&newsletter=" + WWW.EscapeURL (subStatus.ToString()); 
				form.AddField ("password", passwordAtRegister.value);
			
		}
		
		// Repeats the branch choice so the mismatch case sends nothing. For example, type 0 with
		// password "a" and confirmation "b" fails both tests, and the coroutine ends here.
		if (editableUserType == 1 || confirmPassAtRegister.value.Equals (passwordAtRegister.value)) {
			yield return null;
			WWW register = new WWW (url, form);
			
			yield return register;
			ParceUpdateData (register.text);
			StopCoroutine ("TimeOutCounter");

			loadingScreen.SetActive (false);

			loginPanel.SetActive (false);
		}
	}
	
	/// <summary>
	/// A network error leaves the fields empty and isEdit unchanged; the loading screen is hidden
	/// in either case.
	/// </summary>
	IEnumerator GetUserDetails() {
		loadingScreen.SetActive (true);
		StartCoroutine ("TimeOutCounter");
		string DETAILS_URL = GlobalUtility.GetHostName (false) + "get_profile.php?userid=";
		string url = DETAILS_URL + WWW.EscapeURL (PlayerPrefs.GetString ("ID"));
		
		WWW getProfile = new WWW (url);
		yield return getProfile;
		if (getProfile.error == null)
		{
			FeedEditDetails(getProfile.text);
		}
		
		loadingScreen.SetActive (false);
		StopCoroutine ("TimeOutCounter");
	}
	
	/// <summary>
	/// Asks the Facebook endpoint about the account. A success reply passes the server's email to
	/// MakeEditableFBRegister; a failure reply shows the server message; a network error closes the
	/// login panel.
	/// </summary>
	IEnumerator CheckFBUser(string userName, string email){
		string url = GlobalUtility.GetHostName (false) + "login-facebook.php?email=";
		url += WWW.EscapeURL (email)
			+ "&name=" + WWW.EscapeURL (userName)
				+ "&device_type=" + GetDeviceType ();
		WWW login = new WWW (url);
		yield return login;
		if (login.error == null) {
			JSONObject jsonObject = JSONObject.Create (login.text);
			if (bool.Parse (jsonObject.GetField ("success").str)) {
				JSONObject userInfo = JSONObject.Create (jsonObject.GetField ("data").ToString (), -2, false, false);
				
				string uEmail = userInfo[0].GetField("Email").str;
				int fbUserType = int.Parse(userInfo [0].GetField ("New_user").str);
				
				MakeEditableFBRegister (userName, uEmail, fbUserType);
			} else {
				ShowMessage (jsonObject.GetField ("message").str);
				loadingScreen.SetActive (false);
			}
		} else {
			loginPanel.SetActive(false);
		}
	}
	
	/// <summary>
	/// Only coroutines started by string name stop here, so the IEnumerator-started Facebook
	/// coroutines keep running. Each request stops this timer when it finishes, since a leftover
	/// timer would otherwise cancel a later request.
	/// </summary>
	IEnumerator TimeOutCounter() {
		yield return new WaitForSeconds (10f);
		StopCoroutine ("Login");
		StopCoroutine ("Register");
		StopCoroutine ("GetUserDetails");
		StopCoroutine ("UpdateUserDetail");
		StopCoroutine ("SendForgotPassword");
		loadingScreen.SetActive (false);
	}
	
	/// <summary>
	/// Here success is compared as the exact text "true", so only that value returns to the login
	/// subpanel. The server message is shown in both cases.
	/// </summary>
	IEnumerator SendForgotPassword(string email) {
		loadingScreen.SetActive (true);
		StartCoroutine ("TimeOutCounter");
		
		string url = GlobalUtility.GetHostName (false) + "forgot_pass.php?email=";
		url += WWW.EscapeURL (email);
		WWW fp = new WWW (url);
		yield return fp;
		if (fp.error == null) {
			JSONObject jsonObject = JSONObject.Create (fp.text);
			if (jsonObject.HasField ("message")) {
				ShowMessage (jsonObject.GetField ("message").str);
				if (jsonObject.GetField ("success").str == "true") {
					forgotPassword.SetActive (false);
					login.SetActive (true);
				}
			} else {
				ShowMessage ("Please Check Your Internet-Connection!");
			}
		} else {
			ShowMessage ("Please Check Your Internet-Connection!");
		}
		loadingScreen.SetActive (false);
		StopCoroutine ("TimeOutCounter");
	}
	
	/// <summary>
	/// bool.Parse throws when success is not boolean text, so callers wrap this method in
	/// try/catch. The user record is the first element of the data array. In scene index 1 the
	/// panel closes straight to the main screen; in other scenes a sync popup is shown,
	/// CheckLevelProgress gets the ID, and the DataManager handlers below close the panel and hide
	/// the popup.
	/// </summary>
	void ParceLoginData(string data) {
		JSONObject jsonObject = JSONObject.Create (data);
		if (bool.Parse (jsonObject.GetField ("success").str)) {
			JSONObject userInfo = JSONObject.Create (jsonObject.GetField ("data").ToString (), -2, false, false);
			loadingScreen.SetActive(false);
			ShowMessage("Welcome, " + userInfo [0].GetField ("Name").str);
			PlayerPrefs.GetString("Name", string.Empty);
			PlayerPrefs.SetString("Name", userInfo [0].GetField ("Name").str);
			
			PlayerPrefs.GetString("ID", string.Empty);
			PlayerPrefs.SetString("ID", userInfo [0].GetField ("Id").str);
			
			PlayerPrefs.GetString("HUCKIT_EMAIL", string.Empty);
			PlayerPrefs.SetString("HUCKIT_EMAIL", userInfo [0].GetField ("Email").str);
			
			if (Application.loadedLevel == 1) {
				loginPanel.SetActive (false);
				if (mainScreenPanel != null) {
					mainScreenPanel.SetActive (true);
				}
			} else {
				FindObjectOfType<PopupView>().ShowProgress("Synchronizing data...");
				DataManager.instance.CheckLevelProgress(userInfo [0].GetField ("Id").str);
				GlobalUtility.isGameProgressLoaded = false;
			}
			
		} else {
			ShowMessage (jsonObject.GetField("message").str);
			loadingScreen.SetActive (false);
			StopCoroutine("TimeOutCounter");
		}
	}
	
	/// <summary>
	/// Any exception while parsing falls through to the offline message and leaves the register
	/// subpanel open.
	/// </summary>
	void ParceRegisterData(string data) {
		try {
			JSONObject jsonObject = JSONObject.Create (data);
			ShowMessage (jsonObject.GetField ("message").str);

			StopCoroutine("TimeOutCounter");
			register.SetActive (false);
			login.SetActive (true);
			
			DataManager.instance.ManualSetProgressToAPIForNewlyRegistered();
			
		} catch {
			ShowMessage ("You need to be connected to the internet to create an account, please try again later");
			loadingScreen.SetActive (false);
			StopCoroutine ("TimeOutCounter");
		}
	}
	
	/// <summary>
	/// Reads the record from "response" instead of "data" and updates only the stored name and
	/// email; the stored ID is kept.
	/// </summary>
	void ParceUpdateData(string data) {
		JSONObject jsonObject = JSONObject.Create (data);
		if (bool.Parse (jsonObject.GetField ("success").str)) {
			JSONObject userInfo = JSONObject.Create (jsonObject.GetField ("response").ToString (), -2, false, false);
			PlayerPrefs.GetString("Name", string.Empty);
			PlayerPrefs.SetString("Name", userInfo [0].GetField ("Name").str);
			
			PlayerPrefs.GetString("HUCKIT_EMAIL", string.Empty);
			PlayerPrefs.SetString("HUCKIT_EMAIL", userInfo [0].GetField ("Email").str);
			
			loginPanel.SetActive (false);
			if (mainScreenPanel != null) {
				mainScreenPanel.SetActive (true);
			}
		}
		StopCoroutine ("TimeOutCounter");
	}
	
	void CheckFBLoginDetails(string userName, string email) {
		StartCoroutine (CheckFBUser (userName, email));
	}
	
	void MakeEditableFBRegister(string userName, string email, int fbUserType) {
		isLoginWithFB = true;
		StartCoroutine(RegisterFbUserInAPI(email, userName));
	}
	
	/// <summary>
	/// Besides emptying the inputs, this re-enables the fields and restores the register button,
	/// undoing the locking that FeedEditDetails applies for type 1.
	/// </summary>
	void FlushAll() {
		usernameAtLogin.value = string.Empty;
		passwordAtLogin.value = string.Empty;
		usernameAtRegister.value = string.Empty;
		usernameAtRegister.enabled = true;
		emailAtRegister.value = string.Empty;
		emailAtRegister.enabled = true;
		passwordAtRegister.value = string.Empty;
		passwordAtRegister.enabled = true;
		confirmPassAtRegister.value = string.Empty;
		confirmPassAtRegister.enabled = true;
		registerButton.SetActive (true);
		updateButton.SetActive (false);
	}
	
	/// <summary>
	/// isEdit is set before parsing, so even a failed parse changes what Cancel does. A
	/// subscription value other than 0 or 1 leaves the toggle as it was.
	/// </summary>
	void FeedEditDetails(string data) {
		isEdit = true;
		JSONObject jsonObject = JSONObject.Create (data);
		try {
			if (bool.Parse (jsonObject.GetField ("success").str)) {
				JSONObject userInfo = JSONObject.Create (jsonObject.GetField ("response").ToString (), -2, false, false);
				usernameAtRegister.value = userInfo [0].GetField ("Name").str;
				emailAtRegister.value = userInfo [0].GetField ("Email").str;
				passwordAtRegister.value = string.Empty;
				int subStatus = int.Parse (userInfo [0].GetField ("Is_subscribed").str);
				if (subStatus == 0) {
					subscriptionToggle.value = false;
				} else if (subStatus == 1) {
					subscriptionToggle.value = true;
				}
				
				editableUserType = int.Parse(userInfo[0].GetField("User Type").str);
				// Locked fields match UpdateUserDetail, which sends only the newsletter flag for
				// type 1.
				if (editableUserType == 1) {
					usernameAtRegister.enabled = false;
					emailAtRegister.enabled = false;
					passwordAtRegister.enabled = false;
					passwordAtRegister.value = "01234567890123456789";
				}
				registerButton.SetActive (false);
				updateButton.SetActive (true);
			}
		} catch {
			ShowMessage ("Host Not Found!\nPlease, Check Your Internet-Connection!");
			StopCoroutine("TimeOutCounter");
			loadingScreen.SetActive (false);
		}
	}
	
	/// <summary>
	/// Ignores the success flag; it closes the login panel to the main screen and hides the sync
	/// popup.
	/// </summary>
	void OnStoreToAPI(bool success){
		loginPanel.SetActive (false);
		if (mainScreenPanel != null) {
			mainScreenPanel.SetActive (true);
		}
		FindObjectOfType<PopupView>().HideProgress();
	}
	
	/// <summary>
	/// Same handling as OnStoreToAPI, and it also ignores the success flag.
	/// </summary>
	void OnGetFromAPI (bool success){
		loginPanel.SetActive (false);
		if (mainScreenPanel != null) {
			mainScreenPanel.SetActive (true);
		}
		FindObjectOfType<PopupView>().HideProgress();
	}
	
	/// <summary>
	/// Acts only in scene index 0: when data was found it is pulled from the API, otherwise local
	/// progress is pushed to it.
	/// </summary>
	void OnDataAquiredFromAPI(bool success){
		if (Application.loadedLevel == 0 ) {
			if(success){
				DataManager.instance.ManualGetProgressFromAPI();
			} else {
				DataManager.instance.ManualSetProgressToAPI();
			}
		}
	}
	
	/// <summary>
	/// Other platforms send an empty device_type value.
	/// </summary>
	string GetDeviceType() {
		if (Application.platform == RuntimePlatform.Android) {
			return "Android";
		}
		return string.Empty;
	}
	
	
}
