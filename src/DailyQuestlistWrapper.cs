/*
 * Plain-class mission list with the same Mission fields. Its Mission is a separate type from the
 * asset's, so data moves between the two only by copying fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyQuestlistWrapper
{
    public List<Mission> missions = new List<Mission>();

    [System.Serializable]
    public class Mission
    {
        public QuestsEvenetName eventName;
        public string detail;
        public int amount;
        public CharacterName eventType;
        public chestType chestType;
        [HideInInspector]
        public int earned;
        public bool state;
        public int coinReward;
        public int gemreward;
        public int medalReward;
        public MissionStatus status;
    }
}
