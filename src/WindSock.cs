/*
 * Turns an inner wind sock to face left or right with the game's wind, hiding it and its label at
 * easier difficulties.
 */
using UnityEngine;

public class WindSock : MonoBehaviour 
{
    public Transform innerWindSock;
    public GameObject windLabel;
	// Use this for initialization
	void Start () 
    {
        // None, Beginner and Intermediate hide both the inner sock and the wind label; any other
        // difficulty leaves them as they are.
        if (GlobalUtility.difficulty == Difficulty.None || GlobalUtility.difficulty == Difficulty.Beginner||GlobalUtility.difficulty==Difficulty.Intermediate)
        {
            innerWindSock.gameObject.SetActive(false);
            windLabel.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (HuckItCharacterControllerNew.instance != null)
        {
            if (GameManager.windDirection != Vector3.zero)
            {
                // Negative x wind turns the sock 180 degrees about y, and any other nonzero wind
                // sets it back to zero; zero wind keeps the last rotation.
                if (GameManager.windDirection.x < 0)
                {
                    innerWindSock.localEulerAngles = new Vector3(0, 180, 0);
                }
                else
                {
                    innerWindSock.localEulerAngles =Vector3.zero;
                }
            }
        }
	}
}
