/*
 * Unloads unused resources asynchronously, waiting a frame at a time, then forces a garbage
 * collection and destroys its own GameObject.
 */
using UnityEngine;
using System.Collections;
using System;

public class AssetSweeper : MonoBehaviour
{
	void Start()
	{
		StartCoroutine(WaitProcess());
	}
	
	IEnumerator WaitProcess()
	{
		AsyncOperation ope = Resources.UnloadUnusedAssets();
		while(!ope.isDone)
		{
			yield return 0;
		}
		GC.Collect();
		Destroy(gameObject);
	}
}
