/*
 * Serializable container for an array of leaderboard rows together with an arena index.
 */
using System;
using UnityEngine;

[Serializable]
public class LeaderBoardDataWrapper
{
    public LeaderBoardCharacterData[] data;
    public int arenaIndex;
}
