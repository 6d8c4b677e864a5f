/*
 * Serializable data for one step: its number, coin amount, characters, chest type and cards.
 */
using System;

[Serializable]
public class TrophyRoadStepData
{
    public int step;
    public int coin;
    public CharacterName[] characters;
    public chestType chest;
    public TrophyRoadCardData[] cards;
}
