using UnityEngine;
using System.Collections.Generic;

// On the woman skier model: puts on the chosen clothes and the equipped ski's texture.
public class FemaleCharacterOutfits : MonoBehaviour {

	public static FemaleCharacterOutfits instance;

	public Renderer body;
	public Renderer leftSki;
	public Renderer rightSki;
	public List<Texture> clothes = new List<Texture> ();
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
		body.material.mainTexture = clothes [GlobalUtility.SelectedClothCombination];
		leftSki.material.mainTexture = skiTextures [CharacterOutfits.SkiIndex ()];
		rightSki.material.mainTexture = skiTextures [CharacterOutfits.SkiIndex ()];
	}
}
