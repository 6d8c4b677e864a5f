/// <summary>
/// Playable character names; Defult is value 0, so a new field starts with it.
/// </summary>
public enum CharacterName
{
    Defult,
    Nyx,
    Emma,
    Kirose,
    Tyron,
    PGD1400
}
