/// <summary>
/// Notification update kinds: Push is value 0 and Pop is value 1.
/// </summary>
public enum NotificationUpdateType
{
    Push,
    Pop
}
