// Stand-in for the EasyTouch joystick library: the joystick component and the move event's data.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
}

public class MovingJoystick
{
	public string joystickName;
	public Vector2 joystickValue;
}
