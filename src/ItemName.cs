/// <summary>
/// Item names with the fixed values 8 and 9; no member has the default value 0.
/// </summary>
public enum ItemName
{
    Shield = 8,
    GoalBlocker = 9,
}
