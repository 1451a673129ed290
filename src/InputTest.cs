/*
 * Debug probe that logs gamepad input every frame: the value of the "Horizontal2" axis, then one
 * message for each of joystick buttons 0 to 13 that is held at that moment.
 */
using UnityEngine;

public class InputTest : MonoBehaviour
{

    void Update()
    {
        // GetAxis throws if "Horizontal2" is not defined in the project's Input Manager, so this
        // script needs that axis set up.
        Debug.Log(Input.GetAxis("Horizontal2"));
        // GetKey is true on every frame the button stays down, so a held button logs once per
        // frame, and several held buttons each log in the same frame.
        if (Input.GetKey(KeyCode.JoystickButton0))
        {
            Debug.Log("JOY BUTTON 0");
        }
        if( Input.GetKey(KeyCode.JoystickButton1))
        {
            Debug.Log("JOY BUTTON 1");
        }
        if (Input.GetKey(KeyCode.JoystickButton2))
        {
            Debug.Log("JOY BUTTON 2");
        }
        if (Input.GetKey(KeyCode.JoystickButton3))
        {
            Debug.Log("JOY BUTTON 3");
        }
        if (Input.GetKey(KeyCode.JoystickButton4))
        {
            Debug.Log("JOY BUTTON 4");
        }
        if (Input.GetKey(KeyCode.JoystickButton5))
        {
            Debug.Log("JOY BUTTON 5");
        }
        if (Input.GetKey(KeyCode.JoystickButton6))
        {
            Debug.Log("JOY BUTTON 6");
        }
        if (Input.GetKey(KeyCode.JoystickButton7))
        {
            Debug.Log("JOY BUTTON 7");
        }
        if (Input.GetKey(KeyCode.JoystickButton8))
        {
            Debug.Log("JOY BUTTON 8");
        }
        if (Input.GetKey(KeyCode.JoystickButton9))
        {
            Debug.Log("JOY BUTTON 9");
        }
        if (Input.GetKey(KeyCode.JoystickButton10))
        {
            Debug.Log("JOY BUTTON 10");
        }
        if (Input.GetKey(KeyCode.JoystickButton11))
        {
            Debug.Log("JOY BUTTON 11");
        }
        if (Input.GetKey(KeyCode.JoystickButton12))
        {
            Debug.Log("JOY BUTTON 12");
        }
        if (Input.GetKey(KeyCode.JoystickButton13))
        {
            Debug.Log("JOY BUTTON 13");
        }
    }
}
