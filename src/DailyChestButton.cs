/*
 * Click handler asking NotificationManager to pop the "DAILYCHEST" notification.
 */
using UnityEngine;

public class DailyChestButton : MonoBehaviour
{
    public void OnClickechestButton()
    {
        NotificationManager.instance.Pop("DAILYCHEST");
    }

}
