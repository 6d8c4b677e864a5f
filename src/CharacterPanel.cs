/*
 * Records the given character asset as GameManager's current character selection.
 */
using UnityEngine;

public class CharacterPanel : MonoBehaviour
{
    public void ChangeCharacter(CreatCharacterScriptableObject newCharacter)
    {
        GameManager.instance.currentCharacter = newCharacter;
    }
}
