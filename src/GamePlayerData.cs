/*
 * Pairs a match player's ID with its scene object; the properties are get-only, so they are fixed
 * by the constructor, which starts XP, cups and coins at zero.
 */
using UnityEngine;

public class GamePlayerData
{
    public string PlayerID { get; }
    public GameObject PlayerGameObject { get; }
    public int Health { get; }
    public int Xp { get; }
    public int Cup { get; }
    public int Coin { get; }


    public GamePlayerData(string playerID, GameObject playerGameObject)
    {
        PlayerID = playerID;
        PlayerGameObject = playerGameObject;
        Xp = 0;
        Cup = 0;  
        Coin = 0;
    }

    public void CalculateGem()
    {
        
    }

    public void CalculateXp()
    {
        
    }
    
    public void CalculateCoin()
    {
        
    }
}
