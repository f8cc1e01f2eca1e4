/*
 * Serializable, so Unity can edit each player's sprites and collider offset in the Inspector.
 */
using UnityEngine;
using System;

[System.Serializable]
public class BonusPlayer
{
	public Sprite[] sprites;
	public Vector2 colliderOffset;
	public GameObject playerInstanceSprite;
};
