/*
 * Asset holding the daily mission list. Each Mission pairs an event and a target amount with a
 * character, a chest type, an earned count, a state and coin, gem and medal rewards.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[CreateAssetMenu(fileName = "Missions", menuName = "ScriptableObjects/CreateMissionsFile", order = 3)]
public class CreateDailyQuestlist : ScriptableObject
{
    public List<Mission> missions = new List<Mission> ();

    [System.Serializable]
    public class Mission
    {
        public QuestsEvenetName eventName;
        public string detail;
        public int amount;
        public CharacterName eventType;
        public chestType chestType;
        /// <summary>
        /// Still serialized; it is only hidden in the inspector.
        /// </summary>
        [HideInInspector]
        public int earned;
        public bool state;
        public int coinReward;
        public int gemreward;
        public int medalReward;
        public MissionStatus status;
    }
}
