/*
 * Holds references to a GUI camera, a target transform and a joystick; its Start and Update do
 * nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AlignJoystick : MonoBehaviour
{
	public Camera guiCamera;
	
	public Transform target;
	
	public EasyJoystick easyJoystick;

	private Vector3 targetScreenPos;
	
	void Start()
	{
	}
	
	void Update()
	{
	}
}
