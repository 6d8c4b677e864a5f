/// <summary>
/// Ball placement layouts vertical, horizontal, rDecussate and lDecussate, numbered 0 to 3.
/// </summary>
public enum ballPositionTypes
{
    vertical, horizontal, rDecussate, lDecussate
}
