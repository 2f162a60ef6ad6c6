// Stand-in for the touch controller: on-screen sticks and buttons. The start holds the axes and
// presses or lets go of a button for the next frame.
using System.Collections.Generic;
using UnityEngine;

public class TouchController : MonoBehaviour
{
    readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    readonly Dictionary<string, int> downFrame = new Dictionary<string, int>();
    readonly Dictionary<string, int> upFrame = new Dictionary<string, int>();

    public void SetAxis(string axisName, float value) { axes[axisName] = value; }
    public void Press(string buttonName) { downFrame[buttonName] = Time.frameCount + 1; }
    public void Release(string buttonName) { upFrame[buttonName] = Time.frameCount + 1; }

    public float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
    public bool GetButtonDown(string buttonName) { return downFrame.TryGetValue(buttonName, out int f) && f == Time.frameCount; }
    public bool GetButtonUp(string buttonName) { return upFrame.TryGetValue(buttonName, out int f) && f == Time.frameCount; }
}
