// Stand-in for the touch joystick asset: the host sets the first stick's position.
using UnityEngine;

public class TouchController : MonoBehaviour
{
    public TouchStick[] sticks = { new TouchStick() };

    /// <summary>The first stick's position on "Horizontal" (x) or "Vertical" (y); 0 while its GUI is disabled.</summary>
    public float GetAxis(string axis)
    {
        TouchStick stick = sticks[0];
        if (!stick.guiEnabled) return 0f;
        return axis == "Horizontal" ? stick.position.x : axis == "Vertical" ? stick.position.y : 0f;
    }
}

public class TouchStick
{
    public Vector2 position;
    public bool guiEnabled = true;
    public void DisableGUI() { guiEnabled = false; }
    public void EnableGUI() { guiEnabled = true; }
}
