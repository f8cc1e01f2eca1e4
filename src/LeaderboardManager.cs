/*
 * Fetches leaderboard rows from the score service and fills an NGUI grid with one row per player.
 * OnEnable clears old rows and starts the GetDetails coroutine. The response goes to ParceData,
 * which formats each time and passes each row to ShowLeaderboardDetails. ParceData also sets
 * scrollUnit, which Update applies to the scroll bar every frame while a held button's flag is
 * set.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardManager : MonoBehaviour {

	/// <summary>
	/// These are child object names under each row prefab, and SCORE is also the JSON field read
	/// for the score.
	/// </summary>
	private const string POSITION = "PositionNumber";
	private const string NAME = "PlayerName";
	private const string SCORE = "Score";
	private const string TIME = "Time";
	public UIScrollBar sliderOfLeaderboard;
	public UIGrid gridOfLeaderboard;
	public GameObject item;
	public GameObject name;
	public UILabel nameValue;
	public GameObject msg;
	public UIScrollView scrollView;
	/// <summary>
	/// Sent to the server as the no_of_records query value.
	/// </summary>
	public int noOfRecordsWantToRetrieve =1;
	public int noOfItemsInScrollViewOnFirstPage =6;
	int playersCount;
	/// <summary>
	/// This is the next position number to print. ShowLeaderboardDetails post-increments it, so the
	/// first row shows 1.
	/// </summary>
	int rank=1;
	float scrollUnit;
	
	bool isScrollUp;
	bool isScrollDown;
	
	void OnEnable()
	{
		name.SetActive(false);
		if(PlayerPrefs.GetString ("Name", string.Empty) != string.Empty)
		{

			nameValue.text = PlayerPrefs.GetString ("Name", string.Empty);
			name.SetActive(true);
		}
		rank =1;
		// Destroy takes effect only at the end of the frame, so childCount stays fixed during this
		// loop and every index stays valid.
		for (int i = 0; i < gridOfLeaderboard.transform.childCount; i++) {
			Destroy(gridOfLeaderboard.transform.GetChild(i).gameObject);	
		
		}
		msg.SetActive(false);
		GetLeaderboardDetailsFromAPI();
	}

	IEnumerator GetDetails()
	{
		string URL = GlobalUtility.GetHostName(false)+"get_score.php?game_mode=1&pgno=1&no_of_records=";

		WWW www = new WWW(URL + noOfRecordsWantToRetrieve.ToString ());
		yield return www;
		// A transport error shows the offline message and skips parsing.
		if (www.error == null) {
			ParceData(www.text);
		} else {
			msg.GetComponent<UILabel>().text = "You must be connected to\nthe internet to view Leaderboard";
			msg.SetActive(true);
		}

	}
	void GetLeaderboardDetailsFromAPI()
	{
		StartCoroutine (GetDetails());
	}
	void ParceData(string text)
	{
		try {
			JSONObject jsonObject = JSONObject.Create (text, 100, false, false);

			if (jsonObject.GetField ("success").str == "true") {
			
				jsonObject = JSONObject.Create (jsonObject.GetField ("response").ToString (), -2, false, false);
			
				playersCount = jsonObject.Count;
				print (playersCount);
				// With 14 players and 6 per page, 14 % 6 != 0 gives 1/(14/6) = 1/2 = 0.5; 12
				// players give 1/(12/6 - 1) = 1. At one page or fewer, scrollUnit keeps its
				// previous value.
				if (playersCount > noOfItemsInScrollViewOnFirstPage) {
					if (playersCount % noOfItemsInScrollViewOnFirstPage != 0)
						scrollUnit = 1f / (playersCount / noOfItemsInScrollViewOnFirstPage);
					else
						scrollUnit = 1f / ((playersCount / noOfItemsInScrollViewOnFirstPage) - 1);
				}
				for (int i = 0; i < jsonObject.Count; i++) {
					string tempString = jsonObject [i].GetField ("Score Time").str;
					int totalSecond;
					// Score Time holds whole seconds. 125 gives "02 M 05 S", and 3725 is 62
					// minutes, so it gives "01 H 02 M". Unparsable text shows "00 M 00 S".
					if (int.TryParse (tempString, out totalSecond)) {
						int minute = totalSecond / 60;
						if (minute < 60) {
							tempString = minute.ToString ("00")
                            + " M " + (totalSecond % 60).ToString ("00") + " S";
						} else {
							int hour = minute / 60;
							tempString = hour.ToString ("00") + " H " + (minute % 60).ToString ("00") + " M";
						}
					} else {
						tempString = "00 M 00 S";
					}
					ShowLeaderboardDetails (jsonObject [i].GetField ("Name").str.ToUpper (), jsonObject [i].GetField ("Email").str, jsonObject [i].GetField (SCORE).str, tempString);
				
				}
				scrollView.Press (true);
				// The bar size treats 600 units as the visible height, so 10 rows of 60 units give
				// 1, a full bar.
				sliderOfLeaderboard.barSize = 1f / (playersCount * gridOfLeaderboard.GetComponent<UIGrid> ().cellHeight / 600);
				sliderOfLeaderboard.value = 0;
			} else {
				msg.GetComponent<UILabel> ().text = jsonObject.GetField ("message").str;
				msg.SetActive (true);
			}
		} catch {
			msg.GetComponent<UILabel> ().text = "You must be connected to\nthe internet to view Leaderboard";
			msg.SetActive (true);
		}
	}
	void ShowLeaderboardDetails (string name, string email, string score, string time)
	{
		GameObject child1;
		child1 = NGUITools.AddChild (gridOfLeaderboard.gameObject, item) ;
		child1.transform.FindChild (POSITION).FindChild ("Label").GetComponent<UILabel> ().text = (rank++).ToString () ;
		child1.transform.FindChild (NAME).FindChild ("Label").GetComponent<UILabel> ().text = name.ToUpper ();	
		child1.transform.FindChild (SCORE).FindChild ("Label").GetComponent<UILabel> ().text = score.ToUpper ();	
		child1.transform.FindChild (TIME).FindChild ("Label").GetComponent<UILabel> ().text = time.ToUpper ();	
		gridOfLeaderboard.GetComponent<UIGrid> ().Reposition ();
		
	}
	public void OnUpButtonClick () {
		isScrollUp = true;
		isScrollDown = false;
	}
	public void OnDownButtonClick() {
		isScrollDown = true;
		isScrollUp = false;
	}
	public void OnUpButtonRelease () {
		isScrollUp = false;
	}
	public void OnBottomButtonRelease() {
		isScrollDown = false;
	}
	
	void Update()
	{
		// The bar moves once per frame while a button is held, so the scroll speed depends on
		// frame rate.
		if (isScrollUp) {
			sliderOfLeaderboard.value -= scrollUnit;
		} else if (isScrollDown) {
			sliderOfLeaderboard.value += scrollUnit;
		}
	}
}
