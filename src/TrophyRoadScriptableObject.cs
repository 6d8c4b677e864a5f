/*
 * Asset created from the editor menu that holds the list of arena definitions making up a trophy
 * road.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "TrophyRoadData", menuName = "ScriptableObjects/Trophy Road/TrophyRoad", order = 7)]
public class TrophyRoadScriptableObject : ScriptableObject
{
    public List<TrophyRoadArenaScriptableObject> arenas;
}
