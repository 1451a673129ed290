using UnityEngine;

/// <summary>
/// The gamepad, read through Input: sticks and triggers are axes, face buttons are joystick keys.
/// </summary>
public class PadController : MonoBehaviour
{
    public static PadController instance;

    public float triggerThreshold = 0.5f;

    public void Awake()
    {
        instance = this;
    }

    public int PadCount()
    {
        return Input.GetJoystickNames().Length;
    }

    public float getAnalog(ControllerAnalogs analog)
    {
        return Input.GetAxis(analog.ToString());
    }

    public bool triggerPressed(ControllerAnalogs analog)
    {
        return getAnalog(analog) > triggerThreshold;
    }

    public bool isPressed(ControllerButtons button)
    {
        return Input.GetKeyDown(KeyCode.JoystickButton0 + (int)button);
    }
}
