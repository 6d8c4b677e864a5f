public enum MissionStatus
{
    /// <summary>
    /// InProgress is 0, so a default MissionStatus is InProgress.
    /// </summary>
    InProgress,
    Done,
    Climbed,
    /// <summary>
    /// Idle and Normal are other names of InProgress: a quest that is not finished yet.
    /// </summary>
    Idle = InProgress,
    Normal = InProgress
}
