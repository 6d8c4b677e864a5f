/// <summary>
/// Spawn locations floor and ceil; floor is value 0, the default.
/// </summary>
public enum spawnPoint
{
    floor, ceil
}
