/*
 * Switches the scenery between the two levels' tree sets, one active at a time, and removes the
 * race trees for good by destroying them.
 */
using UnityEngine;

public class TreeManager : MonoBehaviour {

	public static TreeManager instance;

	public GameObject level1Trees;
	public GameObject level2Trees;
	public GameObject raceTrees;

	void Awake ()
	{
		instance = this;
	}

	public void EnableLevel1Trees ()
	{
		level1Trees.SetActive (true);
		level2Trees.SetActive (false);
	}

	public void EnableLevel2Trees ()
	{
		level1Trees.SetActive (false);
		level2Trees.SetActive (true);
	}

	public void DestroyRaceTrees ()
	{
		Destroy (raceTrees);
	}
}
