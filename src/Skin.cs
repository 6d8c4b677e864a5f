/*
 * Skin definitions and saved skin ownership. CharacterSkin is the shop asset with keys, images and
 * a bullet. CharacterSkinData lists the skin names one character owns. SkinsDataWrapper keeps one
 * such entry per character name and creates entries and lists on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

[System.Serializable]
public class ActiveSkinData{
    public string characterName;
    public string skin;
}

[System.Serializable]
[CreateAssetMenu(fileName = "SkinData", menuName = "ScriptableObjects/Skin/Skin Data", order = 2)]
public class CharacterSkin : ShopProduct
{
    public string skinName;
    public string skinKey;
    public string alternativeSkinKey;
    public Sprite skinImage;
    public Bullet bullet;
    public Sprite weaponImage;
}

[System.Serializable]
public class CharacterSkinData
{
    public string characterName;
    public List<string> skins;
    public void AddSkin(string skin)
    {
        // Null, empty and already-owned names are ignored, so the list never holds duplicates.
        if (skin == null || skin == "" || (skins != null && skins.Any(c=>c==skin)))
        {
            return;
        }
        if (skins == null)
        {
            skins = new List<string>();
        }

        skins.Add(skin);
    }
}

[System.Serializable]
public class CharacterSkinViewModel 
{
    public string skinName;
    public string mainSkinKey;
    public string alternativeSkinKey;
}



[System.Serializable]
public class SkinsDataWrapper
{ 
    public List<CharacterSkinData> skins;

    /// <summary>
    /// Returns true whenever nothing throws, even when the skin was ignored. A new character gets
    /// an entry even for an empty skin, which leaves its list null. A null entry in skins makes the
    /// lookup throw, so the method returns false.
    /// </summary>
    public bool AddSkin(string character,string skin)
    {
        try{
            if (skins == null)
            {
                skins = new List<CharacterSkinData>();
            }
            CharacterSkinData entry = skins.FirstOrDefault(c => c.characterName == character);
            if (entry == null)
            {
                CharacterSkinData data = new CharacterSkinData()
                {
                    characterName = character,
                };
                data.AddSkin(skin);

                skins.Add(data);
            }
            else
            {
                entry.AddSkin(skin);
            }
            return true;
        }
        catch(Exception)
        {
            return false;
        }
    }
}
