/*
 * Contract for a notification source: it exposes a settable notification list and a Save action,
 * and raises one event with a single changed notification and another with the whole list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public interface INotificationSystem
{
    public delegate void OnAllNotificationsUpdatedEventHandler(List<Notification> list);
    public delegate void OnNotificationUpdatedEventHandler(Notification notification);
    public event OnNotificationUpdatedEventHandler OnNotificationUpdated;
    public event OnAllNotificationsUpdatedEventHandler OnAllNotificationsUpdated;
    public List<Notification> NotificationList { get; set; }
    public Action Save { get; set; }
}
