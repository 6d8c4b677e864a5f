/// <summary>
/// Serializable wrapper that exposes notifications as an array field, a shape JsonUtility can
/// serialize.
/// </summary>
[System.Serializable]
public class NotificationsDataWrapper
{
    public Notification[] notifications;
}
