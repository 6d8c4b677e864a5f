/*
 * Applies one gameplay event to the saved daily quests and writes them all back. A mission reacts
 * when it is not Climbed, its event name matches, and its event type either equals the event's
 * type or is Defult, which accepts any type.
 */
using UnityEngine;

public class QuestsEvent : MonoBehaviour
{
    public struct EventData
    {
        public QuestsEvenetName EvenetName;
        public CharacterName EventType;
        public int amount;
    }

    DailyQuestlistWrapper _missions;
   public void CheckEvent(QuestsEvent.EventData value)
    {
      _missions = GameManager.instance.playerPrefsManager.GetDailyQuests();
       foreach (var mission in _missions.missions)
       {
            if (mission.status != MissionStatus.Climbed && mission.eventName == value.EvenetName)
            {
                if(mission.eventType != CharacterName.Defult && mission.eventType == value.EventType || mission.eventType == CharacterName.Defult)
                {
                    // With state set, a single event must reach the target on its own; otherwise
                    // progress accumulates. Example: target 10, earned 7 and an event of 5 gives
                    // Done, with earned capped at 10.
                    if (mission.state)
                    {
                        if (value.amount >= mission.amount)
                        {
                            mission.status = MissionStatus.Done;
                        }
                    }
                    else
                    {
                        if (mission.earned + value.amount >= mission.amount)
                        {
                            mission.status = MissionStatus.Done;
                        }
                    }
                    // Progress is recorded even when the event does not complete the mission, and
                    // it is capped at the target.
                    var earn = mission.earned + value.amount;
                    mission.earned = earn > mission.amount ? mission.amount : earn;
                }
            }
       }
        Debug.Log(_missions.missions.Count);
        GameManager.instance.playerPrefsManager.SetDailyQuests(_missions);
    }
}
