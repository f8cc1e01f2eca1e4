using UnityEngine;

public static class Utility
{
	static float lastJumpY;

	public static Vector3 GetAccelerationInput()
	{
		return Input.acceleration;
	}

	// A jump is a flick: acceleration.y dropping by more than 0.35 since the last call.
	public static bool GetAccelerationInputForJump()
	{
		bool flick = lastJumpY - Input.acceleration.y > 0.35f;
		lastJumpY = Input.acceleration.y;
		return flick;
	}

	// True while the screen is touched; the engine has no touches, so the Return key stands for a finger.
	public static bool GetTouchState()
	{
		return Input.GetKey(KeyCode.Return);
	}
}
