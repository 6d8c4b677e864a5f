/// <summary>
/// Tutorial ball directions left, right and cross, ballDirection's first three members without
/// crossCombo.
/// </summary>
public enum tutorialBallDirection
{
    left, right, cross
}
