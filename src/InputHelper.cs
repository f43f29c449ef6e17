using UnityEngine;

/// <summary>
/// One place that reads a screen press, whether it comes from a mouse or a touch.
/// </summary>
public static class InputHelper
{
	public static bool IsPress {
		get { return Input.GetMouseButton(0) || Input.touchCount > 0; }
	}
	
	public static Vector3 TouchPos {
		get { return Input.mousePosition; }
	}
}
