/// <summary>
/// Ball directions left, right, cross and crossCombo, numbered 0 to 3.
/// </summary>
public enum ballDirection
{
    left, right, cross, crossCombo

}
