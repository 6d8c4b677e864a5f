/*
 * Shows up to two badge images for a set of notifications, taking sprites from NotificationManager
 * by priority. Priority 0 is shown as level-up and 1 as general. When both exist the level-up icon
 * goes left and the general icon right, and a single kind always uses the right slot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Notifier : MonoBehaviour
{
    [SerializeField] Image leftPlaceholder;
    [SerializeField] Image rightPlaceholder;

    void Start()
    {     
    }


    public void ShowNotifications(List<Notification> notifications)
    {
        ResetNotifiers();

        // Other priority values are ignored, so a list holding only priority 2 leaves both badges
        // hidden.
        bool hasLevel = notifications.Count(c => c.Priority == 0) > 0;
        bool hasGeneral = notifications.Count(c => c.Priority == 1) > 0;


        if (hasLevel && hasGeneral)
        {
            leftPlaceholder.sprite = NotificationManager.instance.levelUpIconSprite;
            rightPlaceholder.sprite = NotificationManager.instance.GeneralIconSprite;

            leftPlaceholder.gameObject.SetActive(true);
            rightPlaceholder.gameObject.SetActive(true);
            return;
        }

        if (hasGeneral)
        {
            rightPlaceholder.sprite = NotificationManager.instance.GeneralIconSprite;
            rightPlaceholder.gameObject.SetActive(true);
            return;
        }

        if (hasLevel)
        {
            rightPlaceholder.sprite = NotificationManager.instance.levelUpIconSprite;
            rightPlaceholder.gameObject.SetActive(true);
            return;
        }
    }

    internal void ResetNotifiers()
    {
        // If either image is unassigned, neither is hidden.
        if(leftPlaceholder != null && rightPlaceholder != null)
        {
            leftPlaceholder.gameObject.SetActive(false);
            rightPlaceholder.gameObject.SetActive(false);
        }
    }
}
