/*
 * Fills the profile dialog from saved player data each time it is enabled. OnEnable rebuilds the
 * unlocked-skin thumbnails, then sets level, name, arenas, trophy counts, records and the
 * most-used skin. Skin display runs in three steps. SetUnlockedSkin reads five characters' saved
 * skin lists, TraceTheSkins filters each list into a CharacterSkins entry, and DrawSkinBox clones
 * the skinBox template once per listed skin. The clones are kept in skinBoxes so the next enable
 * can destroy them.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProfileDialog : Dialog
{
    [SerializeField] private TMP_Text lvlText;
    /// <summary>
    /// Sprites are laid out in blocks of three per character, in the order that SetUnlockedSkin
    /// adds characters to skinsName.
    /// </summary>
    [SerializeField] private Sprite[] skins;
    [SerializeField] private TMP_Text playerName;
    [SerializeField] private TMP_Text currentTrophyName;
    [SerializeField] private TMP_Text highestTrophyName;
    [SerializeField] private TMP_Text highestTrophy;
    [SerializeField] private TMP_Text currentTrophy;
    [SerializeField] private TMP_Text winStreak;
    [SerializeField] private TMP_Text games;
    [SerializeField] private TMP_Text winRate;
    [SerializeField] private TMP_Text goals;
    [SerializeField] private TMP_Text goalStreak;
    [SerializeField] private TMP_Text registeration;
    [SerializeField] private Image currentTrophyPlatform;
    [SerializeField] private Image highestTrophyPlatform;
    [SerializeField] private TrophyRoadArenaScriptableObject[] arenas;
    [SerializeField] private GameObject noSkins;
    [SerializeField] CharactersScriptableObject _characters;
    [SerializeField] private Image favoriteSkinFrame;
    [SerializeField] private TMP_Text favoriteSkinName;


    public GameObject skinBox;
    [Serializable]
    public class CharacterSkins
    {
        public CharacterName chName;
        public List<string> skinId = new List<string>();
    }
    public List<CharacterSkins> skinsName;
    /// <summary>
    /// Holds the clones made by DrawSkinBox so they can be destroyed before the next redraw.
    /// </summary>
    private readonly List<GameObject> skinBoxes = new List<GameObject>();
    private void OnEnable()
    {
        SetUnlockedSkin();
        lvlText.text = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Lvl).ToString();
        playerName.text = GameManager.instance.playerPrefsManager.GetStringData(PlayerPrefsKeys.PlayerName, "Guest");
        InitTrophies();
        InitRecords();
        CheckFavoriteSkin();
    }

    void CheckFavoriteSkin()
    {
        int favoritePoint = 0;
        Sprite skinImage = null;
        string skinName = "ops";
        foreach (var character in _characters.characters)
        {
            foreach (var skin in character.skins)
            {
                // The skin with the highest saved count wins. The >= comparison lets a later skin
                // win a tie, so when every count is 0 the last skin of the last character is
                // shown. With no skins at all, the frame gets a null sprite and the name stays
                // "ops".
                if (GameManager.instance.playerPrefsManager.GetIntData(character.characterNickName.ToString() + skin.skinKey, 0) >= favoritePoint)
                {
                    skinName = skin.skinName;
                    skinImage = skin.skinImage;
                    favoritePoint = GameManager.instance.playerPrefsManager.GetIntData(character.characterNickName.ToString() + skin.skinKey, 0);
                }
            }
        }

        favoriteSkinFrame.sprite = skinImage;
        favoriteSkinName.text = skinName;
    }

    void InitTrophies()
    {
        var currentArena = GameManager.instance.playerPrefsManager.GetCurrentArena();
        currentTrophyName.text = currentArena.arenaName;
        currentTrophyPlatform.sprite = currentArena.icon;
        var highestArena = GameManager.instance.playerPrefsManager.GetHighestArena();
        highestTrophyName.text = highestArena.arenaName;
        highestTrophyPlatform.sprite = highestArena.icon;
        // Counts of zero or below are shown as "0".
        currentTrophy.text = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Trophy) <= 0 ? "0" : GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Trophy).ToString();
        highestTrophy.text = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.HighestTrophy) <= 0 ? "0" : GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.HighestTrophy).ToString();
    }
    void InitRecords()
    {
        var games = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Games);
        var wins = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Wins);
        winStreak.text = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.WinStreak).ToString();
        this.games.text = games.ToString();
        // With no games played, the rate shows 100%; otherwise it is rounded to a whole percent.
        // Example: 7 wins of 9 games gives 77.78, shown as "78%".
        var _winRate = (games == 0 ? 100f : (wins * 100f) / games).ToString("0");
        winRate.text = _winRate + "%";
        goals.text = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Goals).ToString();
        goalStreak.text = GameManager.instance.playerPrefsManager.GetGoalRecord().ToString();
        registeration.text = "--";
    }


    public void CloseBtn()
    {
        Close();
    }

    void SetUnlockedSkin()
    {
        // Each enable lists and draws the skins afresh.
        skinsName.Clear();
        skinBoxes.ForEach(Destroy);
        skinBoxes.Clear();

        // Counts the characters whose saved list is null or has at most one entry. The noSkins
        // panel shows only when all five count; otherwise the thumbnails are drawn.
        int empty = 0;
        List<string> availableSkins = new();
        availableSkins = GameManager.instance.playerPrefsManager.GetSkins(CharacterName.Nyx);
        if (availableSkins == null || availableSkins.Count <= 1)
        {
            empty++;
        }
        TraceTheSkins(availableSkins, CharacterName.Nyx);

        availableSkins = GameManager.instance.playerPrefsManager.GetSkins(CharacterName.Emma);
        if (availableSkins == null || availableSkins.Count <= 1)
        {
            empty++;
        }
        TraceTheSkins(availableSkins, CharacterName.Emma);

        availableSkins = GameManager.instance.playerPrefsManager.GetSkins(CharacterName.Kirose);
        if (availableSkins == null || availableSkins.Count <= 1)
        {
            empty++;
        }
        TraceTheSkins(availableSkins, CharacterName.Kirose);

        availableSkins = GameManager.instance.playerPrefsManager.GetSkins(CharacterName.Tyron);
        if (availableSkins == null || availableSkins.Count <= 1)
        {
            empty++;
        }
        TraceTheSkins(availableSkins, CharacterName.Tyron);

        availableSkins = GameManager.instance.playerPrefsManager.GetSkins(CharacterName.PGD1400);
        if (availableSkins == null || availableSkins.Count <= 1)
        {
            empty++;
        }
        TraceTheSkins(availableSkins, CharacterName.PGD1400);
        Debug.Log(empty);

        if (empty < 5)
        {
            noSkins.SetActive(false);
            DrawSkinBox();
        }
        else
        {
            noSkins.SetActive(true);
        }
    }

    void TraceTheSkins(List<string> list, CharacterName characterName)
    {
        // A character with no saved skins keeps its entry, empty, so the ones after it keep their
        // sprite blocks.
        if (list == null)
        {
            list = new List<string>();
        }
        CharacterSkins characterSkins = new CharacterSkins();
        characterSkins.chName = characterName;
        // The ids "ch-0" and "ch-1" are dropped, and every other id is kept in saved order.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != "ch-0" && list[i] != "ch-1")
            {
                characterSkins.skinId.Add(list[i]);
            }
        }
        skinsName.Add(characterSkins);
    }

    void DrawSkinBox()
    {
        int listIterator = 0;
        for (int i = 0; i < skinsName.Count; i++)
        {
            for (int j = 0; j < skinsName[i].skinId.Count; j++)
            {
                var clone = Instantiate(skinBox);
                skinBoxes.Add(clone);
                // SetParent keeps the clone's world scale, so the template's local scale is copied
                // afterwards to make the clone match it.
                clone.transform.SetParent(skinBox.transform.parent);
                // The sprite index is 3 times the character's position in skinsName plus the
                // skin's position in its list. Example: the second skin of the third character
                // reads skins[7].
                clone.GetComponent<RawImage>().texture = skins[3 * listIterator + j].texture;
                clone.transform.localScale = skinBox.transform.localScale;
                clone.SetActive(true);
            }
            listIterator++;
        }
    }
}
