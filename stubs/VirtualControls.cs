// Stand-in for the Virtual Controls library: analog sticks found by name whose axes the host sets, and the d-pad.
using UnityEngine;

public class VCAnalogJoystickBase : MonoBehaviour
{
	public string vcName;
	public float AxisX, AxisY;

	// The live, active stick with that name, or null.
	public static VCAnalogJoystickBase GetInstance(string name)
	{
		foreach (VCAnalogJoystickBase vc in FindObjectsOfType<VCAnalogJoystickBase>())
			if (vc.vcName == name) return vc;
		return null;
	}
}

public class VCDPadBase : MonoBehaviour
{
}
