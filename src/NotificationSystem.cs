/*
 * Keeps the notification list and raises events when it changes, with Save as a callback the owner
 * sets to persist the list. Push creates the list on first use, appends, raises the single-item
 * event and then saves; Pop removes every notification with the given id, raises the full-list
 * event and then saves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NotificationSystem : INotificationSystem
{

    #region events
    public event INotificationSystem.OnNotificationUpdatedEventHandler OnNotificationUpdated;
    public event INotificationSystem.OnAllNotificationsUpdatedEventHandler OnAllNotificationsUpdated;
    #endregion

    #region Properties
    public Action Save { get; set; }
    public List<Notification> NotificationList { get; set; }
    #endregion
    public NotificationSystem()
    {

    }

    #region Methods
    public void PushNotification(Notification notification)
    {
        if (NotificationList == null)
        {
            NotificationList = new List<Notification>();
        }

        NotificationList.Add(notification);

        OnNotificationUpdated?.Invoke(notification);
        Save?.Invoke();
    }

    internal void PopNotification(string id)
    {
        // Requires NotificationList to be set; when ids repeat, all matching entries are removed.
        NotificationList.RemoveAll(c =>c.Id == id);

        OnAllNotificationsUpdated?.Invoke(NotificationList);
        Save?.Invoke();
    }

    public virtual void CheckNotifications()
    {
        // Rebroadcasts the current list unchanged so listeners can redraw.
        OnAllNotificationsUpdated?.Invoke(NotificationList);
    }
    #endregion

}
