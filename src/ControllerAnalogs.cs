/// <summary>
/// A gamepad's sticks and triggers, as PadController reads them.
/// </summary>
public enum ControllerAnalogs
{
    LEFTX,
    LEFTY,
    RIGHTX,
    RIGHTY,
    LEFTTRIGGER,
    RIGHTTRIGGER
}
