/*
 * Serializable list of tiers, each holding an array of landing-zone transforms.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Tiers
{
	public List<LandingZones> tiers = new List<LandingZones>();

	[System.Serializable]
	public class LandingZones
	{
		public Transform[] landingZone;
	}
}
