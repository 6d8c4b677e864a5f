/// <summary>
/// A notification's priority as Notifier reads it; Custom is 0, the level-up badge.
/// </summary>
public enum NotificationTag
{
    Custom
}
