/*
 * A serializable wrapper holding one AnimationCurve, editable as a field.
 */
using UnityEngine;

[System.Serializable]
public class Curve
{
	public AnimationCurve curve;
}
