using UnityEngine;
using System.Collections.Generic;

// On the man skier model: puts on the chosen clothes and the equipped ski's texture.
public class CharacterOutfits : MonoBehaviour {

	public static CharacterOutfits instance;

	public static readonly string[] skiNames = { "All Mountain", "Free Ride", "Slalom", "Giant Slalom", "Down Hill" };

	public Renderer body;
	public Renderer leftSki;
	public Renderer rightSki;
	public List<Texture> pants = new List<Texture> ();
	public List<Texture> jackets = new List<Texture> ();
	public List<Texture> skiTextures = new List<Texture> ();

	void Awake ()
	{
		instance = this;
	}

	void OnEnable ()
	{
		ChangeClothesAndSki ();
	}

	public void ChangeClothesAndSki ()
	{
		body.materials [0].mainTexture = pants [GlobalUtility.SelectedClothCombination];
		body.materials [4].mainTexture = jackets [GlobalUtility.SelectedClothCombination];
		leftSki.material.mainTexture = skiTextures [SkiIndex ()];
		rightSki.material.mainTexture = skiTextures [SkiIndex ()];
	}

	// Index of the equipped ski (the practice ski in practice mode); an unknown name is the first.
	internal static int SkiIndex ()
	{
		string skiName = GlobalUtility.gameMode == GameModes.Practice ? GlobalUtility.PracticeModeSkiName : GlobalUtility.SkiName;
		return Mathf.Max (0, System.Array.IndexOf (skiNames, skiName));
	}
}
