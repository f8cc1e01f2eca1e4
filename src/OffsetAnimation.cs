/*
 * Each time the component is enabled, loops the material's main texture offset from 1 down to 0
 * along x, with each pass lasting about two seconds.
 */
using UnityEngine;
using System.Collections;

public class OffsetAnimation : MonoBehaviour 
{
	public Material material;
	// Use this for initialization
	void Start () 
	{
	}

	void OnEnable()
	{
		StartCoroutine("AnimateOffset");
	}
	
	void Update () 
	{ 
		
	}
	
	IEnumerator AnimateOffset()
	{
		float i = 0.0f;
		float rate = 0.5f;
		while (i < 1.0f) 
		{
			i += Time.deltaTime * rate;
			material.SetTextureOffset ("_MainTex", Vector2.right * Mathf.Lerp (1, 0, i));
			yield return 0;
		}

		StartCoroutine("AnimateOffset");
	}
}
