/*
 * Asset pairing an AI opponent's skin name with a two-value range.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "AI", menuName = "ScriptableObjects/CreateNewAI", order = 1)]
public class CreatAIScriptableCharacter : ScriptableObject
{
    public Vector2 range;
    public string skinName;


}
