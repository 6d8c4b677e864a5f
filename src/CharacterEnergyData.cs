/*
 * Serializable record pairing a character with its energy count and a time string.
 */
using System;


[Serializable]
public class CharacterEnergyData
{
    public CharacterName characterName;
    public int energy;
    public string time;
}
