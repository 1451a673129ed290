/// <summary>
/// A gamepad's face buttons, as PadController reads them.
/// </summary>
public enum ControllerButtons
{
    BUTA,
    BUTB,
    BUTX,
    BUTY
}
