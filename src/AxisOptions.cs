/// <summary>
/// Axis choice: both axes, only the horizontal one, or only the vertical one.
/// </summary>
public enum AxisOptions
{
    Both,
    Horizontal,
    Vertical
}
