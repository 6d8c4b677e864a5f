/*
 * Central point for language changes. The last instance to run Awake becomes Instance. Start
 * announces currentLanguage through OnStart, and ChangeLanguage sends a position in LanguageId
 * through OnChange.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class LanguageManager : MonoBehaviour
{
    public static LanguageManager Instance;

    public delegate void SimpleFunc(int value);
    /// <summary>
    /// Plain delegate fields, so a subscriber added after Start misses the OnStart call.
    /// </summary>
    public SimpleFunc OnStart;
    public SimpleFunc OnChange;

    public int currentLanguage = 1;
    public List<int> LanguageId = new List<int>();



    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        OnStart?.Invoke(currentLanguage);
    }

    public void ChangeLanguage(LanguageNames value)
    {
        // IndexOf gives a position in the list, not the enum value. With LanguageId [2, 0] and
        // value 0 the result is 1, and a value not in the list gives -1.
        var lang=LanguageId.IndexOf((int)value);
        OnChange?.Invoke(lang);
    }


    /// <summary>
    /// Returns enum names in LanguageId order. Each id is treated as an index into the enum's
    /// declared names, so an id outside that range adds nothing.
    /// </summary>
    public List<string> GetLanguage() 
    {
        List<string> languages = new List<string>();
        foreach(int myId in LanguageId)
        {
            for(int i = 0; i < Enum.GetNames(typeof(LanguageNames)).Length; i++)
            {
                if (myId == i)
                    languages.Add(Enum.GetNames(typeof(LanguageNames))[i]);
            }
        }
        return languages;
    }
}
