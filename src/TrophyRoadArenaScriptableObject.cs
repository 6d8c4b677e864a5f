/*
 * Data assets for the trophy road. A card entry pairs a character with a count, and each arena
 * asset holds its art, trophy threshold, outcome payouts, extra-coin percentage and rewards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class TrophyRoadCardData
{
    public CharacterName character;
    public int count;
}

[CreateAssetMenu(fileName = "TrophyRoadArenaData", menuName = "ScriptableObjects/Trophy Road/Arena", order = 8)]
public class TrophyRoadArenaScriptableObject : ScriptableObject
{
    public string arenaName;
    public Maps map;
    public Sprite icon;
    public Sprite banner;
    public int minimumTrophy;
    public int trophyRange;
    public GameObject platformStaff;

    public int victoryCoins;
    public int victoryTrophy;

    public int drawCoins;

    public int defeatCoins;
    public int defeatTrophy;

    public float extraCoinPercentage;
    /// <summary>
    /// Each reward is placed along the road by its reachedTrophyCount.
    /// </summary>
    public List<TrophyRoadRewardData> rewards;

    public int index;
}
