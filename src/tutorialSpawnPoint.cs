/// <summary>
/// Tutorial spawn locations floor and ceil; a separate type from spawnPoint, so neither converts
/// implicitly.
/// </summary>
public enum tutorialSpawnPoint
{
    floor, ceil
}
