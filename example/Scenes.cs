using UnityEngine;

public static partial class Scenes
{
	static void Menu() { }
	static void Slope() { }
	static void Bonus() { }
}
