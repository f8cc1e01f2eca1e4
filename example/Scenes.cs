using UnityEngine;

public static partial class Scenes
{
}
