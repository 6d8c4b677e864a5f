/// <summary>
/// Joystick modes with explicit values: Fixed 0, Floating 1, Dynamic 2.
/// </summary>
public enum JoystickType
{
    Fixed = 0,
    Floating = 1,
    Dynamic = 2
}
