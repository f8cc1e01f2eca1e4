using UnityEngine;

// The shop's ski card. The four values are percentages: gravity over 40..120, jump factor x10,
// speed (AccFactor) and control (joystick sensitivity x100).
public class UpgradesDescription : MonoBehaviour {

	public static UpgradesDescription instance;

	public UILabel nameLabel;
	public UILabel descriptionLabel;
	public UILabel gravityLabel;
	public UILabel jumpLabel;
	public UILabel speedLabel;
	public UILabel controlLabel;

	void Awake ()
	{
		instance = this;
	}

	// Shows the equipped ski.
	public void ShowDiscription ()
	{
		string skiName = GlobalUtility.gameMode == GameModes.Practice ? GlobalUtility.PracticeModeSkiName : GlobalUtility.SkiName;
		ShowDiscription (skiName, GlobalUtility.SkiDescription,
			Mathf.RoundToInt ((GlobalUtility.Gravity - 40f) * 1.25f),
			Mathf.RoundToInt (GlobalUtility.JumpFactor * 10f),
			Mathf.RoundToInt (GlobalUtility.AccFactor),
			Mathf.RoundToInt (GlobalUtility.JoystickSensitivity * 100f));
	}

	public void ShowDiscription (string skiName, string description, int gravity, int jump, int speed, int control)
	{
		nameLabel.text = skiName;
		descriptionLabel.text = description;
		gravityLabel.text = gravity + "%";
		jumpLabel.text = jump + "%";
		speedLabel.text = speed + "%";
		controlLabel.text = control + "%";
	}
}
