/*
 * Saves a UTC start time under a PlayerPrefs key. GetStarTime compares that time with the current
 * time over a 24-hour window and returns hours, minutes and seconds. GetStarTime needs the key to
 * have been set by StartATimer.
 */
using UnityEngine;
public class TimerManager : MonoBehaviour
{
    [System.Serializable]
    public struct TimeToFinish
    {
        public int hour;
        public int minute;
        public int seconds;
        public bool isRefresh;
        public bool isFirstTime;
    }

    public void StartATimer(string key)
    {
        PlayerPrefs.SetString(key, System.DateTime.UtcNow.ToString());
    }
    public TimeToFinish GetStarTime(string key)
    {
        var elapsed = System.DateTime.UtcNow - System.DateTime.Parse(PlayerPrefs.GetString(key));
        TimeToFinish result = new TimeToFinish();
        double totalSeconds = 0;
        // Past one day, the result is the time into the current day: 30 hours elapsed gives 6
        // hours. Otherwise it is the time left in the day: 20 hours elapsed gives 4 hours. Exactly
        // 86400 seconds takes the second branch and gives 0.
        if (elapsed.TotalSeconds > 86400)
        {
            result.isRefresh = true;
            var day = elapsed.Days;
            totalSeconds = elapsed.TotalSeconds - (86400 * day);
        }

        else
        {
            result.isRefresh = false;
            totalSeconds = 86400 - elapsed.TotalSeconds;
        }
        
        // SplitData;
        float hour = (float)totalSeconds / 3600f;
        // 5400 seconds gives 1.5 hours, which splits into 1 hour, 30 minutes and 0 seconds by
        // truncating at each step.
        result.hour = (int)hour;
        var cuttingHour = (hour - result.hour) * 60;
        result.minute = (int)cuttingHour;
        var cuttingMinute = (cuttingHour - result.minute) * 60;
        result.seconds = (int)cuttingMinute;

        return result;
    }
}
