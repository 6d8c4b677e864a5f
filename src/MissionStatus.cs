public enum MissionStatus
{
    /// <summary>
    /// InProgress is 0, so a default MissionStatus is InProgress.
    /// </summary>
    InProgress,
    Done,
    Climbed
}
