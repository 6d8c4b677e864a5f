/*
 * Asset, creatable from the editor menu, that holds a current language id and a list of entries,
 * each linking an id to a language name.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "LanguageData", menuName = "ScriptableObjects/CreateNewLanguageData", order = 4)]
public class CreateLanguageData : ScriptableObject
{
    public int currentLanguageID;
    public LanguageBody[] _LanguageBodies;

    [System.Serializable]
    public class LanguageBody
    {
        public int Id;
        public LanguageNames LanguageName;
     }
}
