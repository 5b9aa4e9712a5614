// Stand-in of the on-screen joystick plug-in ETCInput (a device), not the plug-in itself: axes,
// button values and buttons are what the host sets in Engine.etc.
using UnityEngine;

public static class ETCInput
{
    public static float GetAxis(string axisName) { return Engine.etc.GetAxis(axisName); }
    public static float GetButtonValue(string buttonName) { return Engine.etc.GetAxis(buttonName); }
    public static bool GetButton(string buttonName) { return Engine.etc.GetButton(buttonName); }
    public static bool GetButtonDown(string buttonName) { return Engine.etc.GetButtonDown(buttonName); }
}
