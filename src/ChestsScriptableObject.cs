/*
 * Asset listing chest definitions; the shop configuration refers to one.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Chests", menuName = "ScriptableObjects/Chests", order = 5)]
public class ChestsScriptableObject : ScriptableObject
{
    public ChestCreator[] chests;
}
