/// <summary>
/// Elemental kinds numbered from 1, so the default value 0 matches no member.
/// </summary>
public enum Elementals
{
    Frost = 1,
    Solar,
    Poison
}
