/*
 * Serializable notification record with an id, UTC timestamp text and priority; the notifier shows
 * priority 0 as the level-up icon and 1 as the general icon.
 */
using UnityEngine;
using System;
using TMPro;


[System.Serializable]
public class Notification
{
    public string Id;
    public string TimeStamp;
    public int Priority;
    public Notification()
    {
        Priority = 0;
    }

    public Notification(string id)
    {
        Id = id;
        // hh is the hour on a 12-hour clock.
        TimeStamp = DateTime.UtcNow.ToString("yyyy/MM/dd hh:mm:ss");
        Priority = 0;
    }

    public Notification(string id, int priority)
    {
        Id = id;
        TimeStamp = DateTime.UtcNow.ToString("yyyy/MM/dd hh:mm:ss");
        Priority = priority;
    }

}
