/*
 * Serializable leaderboard row: player name, trophy count, rank, and whether it is the local
 * player.
 */
using System;
using UnityEngine;

[Serializable]
public class LeaderBoardCharacterData
{
    public string playerName;
    public int characterNickName;
    public int trophy;
    public bool isPlayer;
    public int rank;
}
