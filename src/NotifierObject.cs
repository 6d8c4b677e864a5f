/*
 * Ties one UI object to a notification id. On enable it finds its Notifier, subscribes to
 * NotificationManager's list-changed event, clears the badges and, if an id is set, shows the
 * matching notifications. Disable and destroy both unsubscribe, so the handler is attached only
 * while the object is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class NotifierObject : MonoBehaviour
{

    #region properties
    public string NotificationId;
    protected internal Notifier notifier;
    #endregion

    #region Methods

    internal virtual void OnEnable()
    {
        // GetComponentInChildren also searches this object itself; a Notifier must be found or the
        // calls below throw.
        notifier = GetComponentInChildren<Notifier>();
        NotificationManager.instance.OnAllNotificationsUpdated += Instance_OnAllNotificationsUpdated;
        notifier.ResetNotifiers();
        if (!string.IsNullOrEmpty(NotificationId))
        {
            Refresh();
        }
    }

    private void Instance_OnAllNotificationsUpdated(List<Notification> notifications)
    {

        // Only exact id matches are taken here; the pipe-aware match happens in Refresh.
        var list = new List<Notification>(notifications.Where(c => c.Id == NotificationId));

        // With no exact match Refresh decides: it also matches pipe-separated ids and hides the
        // badges when nothing is left.
        if (list != null && list.Count > 0)
        {
            notifier.ShowNotifications(list);
        }
        else
            Refresh();
    }

    void OnDisable()
    {
        Destructor();
    }

    void OnDestroy()
    {
        Destructor();

    }

    public void ResetNotifiers()
    {
        notifier.ResetNotifiers();
    }

    private void Destructor()
    {
        // Removing a handler that is not attached does nothing, so running on both disable and
        // destroy causes no harm; the catch absorbs errors such as a NullReferenceException when
        // NotificationManager.instance is null.
        try
        {
            NotificationManager.instance.OnAllNotificationsUpdated -= Instance_OnAllNotificationsUpdated;
        }
        catch
        {

        }


    }

    internal void Refresh()
    {
        // GetNotifications(string) returns an empty list rather than null, so Count needs no null
        // check.
        List<Notification> notifications = NotificationManager.instance.GetNotifications(NotificationId);

        if (notifications.Count > 0)
        {
                notifier.ShowNotifications(notifications);
        }
        else
        {
            ResetNotifiers();
        }
    }
    #endregion

}
