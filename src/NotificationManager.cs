/*
 * Owns a NotificationSystem, loading stored notifications at Awake and saving them through the
 * player prefs manager whenever the system raises Save. From Start on it forwards the system's
 * list-changed event as its own, which badge objects subscribe to; Push and Pop also raise that
 * event directly after changing the list. Lookups return the live list or a filtered copy matched
 * by id, including ids joined with a pipe.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NotificationManager : MonoBehaviour
{
    #region Properties
    public static NotificationManager instance;

    private NotificationSystem _notificationSystem;
    public NotificationSystem NotificationSystem
    {
        get { return _notificationSystem; }
        set { _notificationSystem = value; }
    }

    public Sprite levelUpIconSprite;
    public Sprite GeneralIconSprite;

    #endregion

    #region events

    public delegate void OnAllNotificationsUpdatedEventHandler(List<Notification> notifications);
    public event OnAllNotificationsUpdatedEventHandler OnAllNotificationsUpdated;

    #endregion

    #region Methods
    private void Awake()
    {
        // A system assigned before Awake is kept, and in that case Save is not wired to
        // persistence here.
        if (NotificationSystem == null)
        {
            NotificationSystem = new NotificationSystem();
            NotificationSystem.Save += SaveNotifications;
        }
        instance = this;

        LoadNotifications();
    }

    private void Start()
    {
        NotificationSystem.OnAllNotificationsUpdated += _notificationSystem_OnAllNotificationsUpdated;
    }

    private void _notificationSystem_OnAllNotificationsUpdated(List<Notification> notificaitonList)
    {
        OnAllNotificationsUpdated?.Invoke(notificaitonList);
    }

    private void LoadNotifications()
    {
        List<Notification> notifications = GameManager.instance.playerPrefsManager.GetNotifications();

        // Create new object if notification list is null.
        if (NotificationSystem.NotificationList == null)
        {
            NotificationSystem.NotificationList = new List<Notification>(notifications);
        }

        // Clear and AddRange refill the existing list object instead of replacing it, so
        // references to it taken earlier still see the loaded data.
        if (notifications != null)
        {
            NotificationSystem.NotificationList.Clear();
            NotificationSystem.NotificationList.AddRange(notifications);
        }
    }


    private void SaveNotifications()
    {
        // Runs after each push and pop and writes the full list.
        GameManager.instance.playerPrefsManager.SetNotifications(NotificationSystem.NotificationList);

    }

    /// <summary>
    /// Returns the list of notifications.
    /// </summary>
    public List<Notification> GetNotifications()
    {
        // Returns the live list, so changes made by callers affect the stored notifications.
        return NotificationSystem.NotificationList;
    }

    /// <summary>
    /// Return list of notificaitons, if notification is null or id is null or empty returns empty list.
    /// </summary>
    public List<Notification> GetNotifications(string notificationId)
    {
        List<Notification> notifications = new List<Notification>();

        if (NotificationSystem.NotificationList == null) return new List<Notification>();
        if (string.IsNullOrEmpty(notificationId)) return notifications;

        // Matching uses Contains, so the id Chest matches Chest, Chest|Level and Level|Chest.
        List<Notification> filteredList = NotificationSystem.NotificationList.Where(c => c.Id == notificationId || c.Id.Contains(notificationId + "|") || c.Id.Contains("|" + notificationId)).ToList();
        if (notifications != null)
        {
            notifications.AddRange(filteredList);
        }


        return notifications;
    }

    public void Push(Notification notification)
    {
        NotificationSystem.PushNotification(notification);
        // PushNotification raises only the per-item event, so the full-list event is raised here.
        OnAllNotificationsUpdated?.Invoke(NotificationSystem.NotificationList);
    }

    public void Pop(string id)
    {
        NotificationSystem.PopNotification(id);
        // PopNotification already raises the full-list event, which Start forwards, so subscribers
        // hear each pop twice.
        OnAllNotificationsUpdated?.Invoke(NotificationSystem.NotificationList);
    }

    internal void CheckNotifications()
    {
        NotificationSystem.CheckNotifications();
    }
    #endregion

    internal bool hasNotiifcation(string id)
	{
        // Unlike the filtered lookup, only exact ids count here.
        return GetNotifications().Exists(c => c.Id == id);
	}
}
