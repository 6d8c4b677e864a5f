/*
 * Asset holding the character roster that ChestCreator draws card names from.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Characters", menuName = "ScriptableObjects/Characters", order = 5)]
public class CharactersScriptableObject : ScriptableObject
{
    public CreatCharacterScriptableObject[] characters;
}
