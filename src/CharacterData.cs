/*
 * Serializable containers for saved character state: each character's name, active skin and level,
 * a list wrapper that starts empty, and a queue of character names with a timestamp string.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CharacterData
{
    public string character;
    public string activeSkin;
    public int currentLevel;
}

[System.Serializable]
public class CharacterQueueDataWrapper
{
    public List<CharacterName> queue;
    public string timeStamp;
}

[System.Serializable]
public class CharactersDataWrapper
{
    public List<CharacterData> characters;
    public CharactersDataWrapper()
    {
        characters = new List<CharacterData>();
    }
}
