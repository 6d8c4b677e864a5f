/*
 * Stores and reads a player's saved progress in Unity PlayerPrefs: unlocked characters with their
 * levels and active skins, owned skins, per-character energy, key and card counts, notifications,
 * quests, leaderboard, arena lookup and debug settings. Structured values are serialized with
 * JsonUtility into wrapper objects and written whole under one key, so every change reads the
 * current JSON, edits it in memory and writes it back. Characters must be added before skins can
 * be added for them, and AddCharacter itself adds the first skin listed for that character in
 * GameManager's allCharactersData. The SetData overloads add ints and floats to what is stored,
 * while SetRawData overwrites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class PlayerPrefsManager : MonoBehaviour
{
public CharacterName defaultCharacter = CharacterName.Nyx;
/// <summary>
/// Skin key given to each newly added character as its active skin.
/// </summary>
public string defaultSkin = "ch-0";

#region Testing Data

    /// <summary>
    /// Tuning values for a debug test panel, marked serializable so JsonUtility writes the whole
    /// object, including the nested weapon values, as one JSON string.
    /// </summary>
    [System.Serializable]
    public class TestData
    {
        public float speed;
        public float jumpSpeed;
        public float powerUpBulletCount;
        public float jumpMass;
        public float powerUpForceX;
        public float powerUpForceY;
        public int resistance;
        public float gravity;
        public TestDataWeapon weapon;
    }
    [System.Serializable]
    public class TestDataWeapon
    {
        public float rangeX;
        public float rangeY;
        public float fireRate;
        public float forceX;
        public float forceY;
        public float curveForceX;
        public float curveForceY;
    }

    /// <summary>
    /// Writes the test data as JSON under a fixed key and returns false only if serialization or
    /// the write throws.
    /// </summary>
    public bool SetTestData(TestData data)
    {
        try
        {
            string _data = JsonUtility.ToJson(data);
            PlayerPrefs.SetString("DEBUG_TESTPANEL", _data);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
    /// <summary>
    /// Returns null both when nothing has been saved and when the stored JSON fails to parse, so
    /// callers cannot tell those cases apart.
    /// </summary>
    public TestData GetTestData() 
    {
        try
        {
            string _data = PlayerPrefs.GetString("DEBUG_TESTPANEL",string.Empty);
            if (string.IsNullOrEmpty(_data))
            {
                return null;
            }
            else
            {
                return JsonUtility.FromJson<TestData>(_data);
            }
        }
        catch (Exception)
        {
            return null;
        }
    }
    
    #endregion
    
    
    #region Setters and Getters

    /// <summary>
    /// Picks the storage call from the type's full name after its first dot, so string gives
    /// "String", int gives "Int32" and float gives "Single"; any other type stores nothing. Strings
    /// overwrite, but ints and floats accumulate: with 10 stored, SetData(key, 5) leaves 15. A
    /// missing int key is stored as the value itself.
    /// </summary>
    public void SetData<TValue>(PlayerPrefsKeys playerPrefsKey, TValue value)
    {
        Type tType = typeof(TValue);
        string typeName = tType.ToString().Split('.')[1];
        switch (typeName)
        {
            case "String":
                PlayerPrefs.SetString(playerPrefsKey.ToString(), value.ToString());
                break;
            case "Int32":
                if (!PlayerPrefs.HasKey(playerPrefsKey.ToString()))
                {
                    PlayerPrefs.SetInt(playerPrefsKey.ToString(), int.Parse(value.ToString()));
                }
                else
                {
                    // The key is known to exist here, so GetIntData returns the stored value
                    // without writing a default.
                    int oldVal = GetIntData(playerPrefsKey, 0);
                    int newVal = oldVal + int.Parse(value.ToString());
                    PlayerPrefs.SetInt(playerPrefsKey.ToString(), newVal);
                }
                break;
            case "Single":
                // Adds to the stored float the same way; a missing key counts as 0.
                float newSingleVal= PlayerPrefs.GetFloat(playerPrefsKey.ToString()) + float.Parse(value.ToString());
                PlayerPrefs.SetFloat(playerPrefsKey.ToString(), newSingleVal);
                break;
        }

    }
    /// <summary>
    /// Same type dispatch as SetData, but every branch overwrites the stored value instead of
    /// adding to it, and both int branches perform the same write.
    /// </summary>
    public void SetRawData<TValue>(PlayerPrefsKeys playerPrefsKey, TValue value)
    {
        Type tType = typeof(TValue);
        string typeName = tType.ToString().Split('.')[1];
        switch (typeName)
        {
            case "String":
                PlayerPrefs.SetString(playerPrefsKey.ToString(), value.ToString());
                break;
            case "Int32":
                if (!PlayerPrefs.HasKey(playerPrefsKey.ToString()))
                {
                    PlayerPrefs.SetInt(playerPrefsKey.ToString(), int.Parse(value.ToString()));
                }
                else
                {
                    PlayerPrefs.SetInt(playerPrefsKey.ToString(), int.Parse(value.ToString()));
                }
                break;
            case "Single":
                PlayerPrefs.SetFloat(playerPrefsKey.ToString(), float.Parse(value.ToString()));
                break;
        }
    }
    /// <summary>
    /// String-keyed twin of the enum-keyed SetData with the same accumulate rules; the string-keyed
    /// GetIntData and GetStringData fill their defaults through it.
    /// </summary>
    public void SetData<TValue>(string key, TValue value)
    {
        Type tType = typeof(TValue);
        string typeName = tType.ToString().Split('.')[1];
        switch (typeName)
        {
            case "String":
                PlayerPrefs.SetString(key, value.ToString());
                break;
            case "Int32":
                if (!PlayerPrefs.HasKey(key))
                {
                    PlayerPrefs.SetInt(key, int.Parse(value.ToString()));
                }
                else
                {
                    int oldVal = GetIntData(key, 0);
                    int newVal = oldVal + int.Parse(value.ToString());
                    PlayerPrefs.SetInt(key, newVal);
                }
                break;
            case "Single":
                float newSingleVal = PlayerPrefs.GetFloat(key) + float.Parse(value.ToString());
                PlayerPrefs.SetFloat(key, newSingleVal);
                break;
        }
    }
    
    #endregion


    #region Initials

    /// <summary>
    /// The character is made active before it is unlocked. AddCharacter also adds the character's
    /// first skin.
    /// </summary>
    internal void Init(CreatCharacterScriptableObject characterData)
    {
        SetActiveCharacter(characterData.characterNickName);
        AddCharacter(characterData.characterNickName);
    }
    /// <summary>
    /// Writes a fixed DateTime in ToBinary form under the shop-skin key, the same format
    /// GetShopSkinSectionDateTime parses back.
    /// </summary>
    internal void InitTimers()
    {
        DateTime lastDateTime = new DateTime(2021, 12, 15, 0, 0, 0, 0);
        PlayerPrefs.SetString("ShopSkinDateTime", lastDateTime.ToBinary().ToString());
    }
    
    #endregion
    
    #region Time
    public DateTime GetShopSkinSectionDateTime()
    {
        // A missing key falls back to a fixed date encoded the same way; a stored value that is
        // not a valid Int64 string makes Int64.Parse throw to the caller.
        return DateTime.FromBinary(Int64.Parse(PlayerPrefs.GetString("ShopSkinDateTime", new DateTime(2021, 12, 8).ToBinary().ToString())));
    }

    #endregion
    
    
    #region Keys and Cards

    /// <summary>
    /// Adds value to the count stored under key with "Key" appended; with 3 stored, adding 2 leaves
    /// 5. A missing entry is stored as value itself, and a negative value lowers the count.
    /// </summary>
    public void SetCharacterKeyData(string key,int value)
    {
        string fixedKey = key + "Key";
        if (!PlayerPrefs.HasKey(fixedKey))
        {
            PlayerPrefs.SetInt(fixedKey, value);
        }
        else
        {
            // GetCharacterKeyData appends "Key" on its own, so it is given the unsuffixed key to
            // read fixedKey.
            int oldVal = GetCharacterKeyData(key, 0);
            int newVal = oldVal + value;
            PlayerPrefs.SetInt(fixedKey, newVal);
        }  
    }
    /// <summary>
    /// Same accumulation as SetCharacterKeyData, under key with "Card" appended.
    /// </summary>
    public void SetCharacterCardData(string key, int value)
    {
        string fixedKey = key + "Card";
        if (!PlayerPrefs.HasKey(fixedKey))
        {
            PlayerPrefs.SetInt(fixedKey, value);
        }
        else
        {
            // GetCharacterCardData appends "Card" on its own, so it is given the unsuffixed key.
            int oldVal = GetCharacterCardData(key, 0);
            int newVal = oldVal + value;
            PlayerPrefs.SetInt(fixedKey, newVal);
        }
    }
    
    #endregion

    #region Profile - Characters,Skins,Energy

    /// <summary>
    /// Adds the character only if no stored entry has its name, so calling it again for an owned
    /// character changes nothing. The new entry starts at level 1 with defaultSkin active.
    /// </summary>
    public void AddCharacter(CharacterName character)
    {
        try
        {
            var data = GetCharacters();
            // Matching compares the stored name with the enum's name, case-sensitive.
            if (data == null || data.Count(c => c.character == character.ToString()) == 0)
            {
                CharactersDataWrapper dataWrapper = new CharactersDataWrapper();
                if (data != null)
                {
                    // The fresh wrapper holds the old entries first and the new one last, and the
                    // whole list is rewritten, so earlier characters keep their order.
                    dataWrapper.characters.AddRange(data);
                }
                var characterData = new CharacterData()
                {
                    character = character.ToString(),
                    activeSkin = defaultSkin,
                    currentLevel = 1
                };
                dataWrapper.characters.Add(characterData);
                string _data = JsonUtility.ToJson(dataWrapper);
                PlayerPrefs.SetString(PlayerPrefsKeys.Characters.ToString(), _data);
                Debug.Log("Character Added.");
                // The character's own first skin is unlocked. Any exception, including a character
                // missing from allCharactersData, is swallowed.
                AddSkin(character, GameManager.instance.allCharactersData.characters.First(c => c.characterNickName == character).skins[0].skinKey);

            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Returns an empty list when nothing is stored; any failure while parsing is replaced by a
    /// plain Exception with a fixed message.
    /// </summary>
    public List<CharacterData> GetCharacters()
    {
        try
        {
            if (PlayerPrefs.HasKey(PlayerPrefsKeys.Characters.ToString()))
            {
                return JsonUtility.FromJson<CharactersDataWrapper>(PlayerPrefs.GetString(PlayerPrefsKeys.Characters.ToString())).characters.ToList();
            }
            else
            {
                return new List<CharacterData>();
            }
        }
        catch
        {
            throw new Exception("Error fetching characters from profile.");
        }
    }
   
    /// <summary>
    /// Parses the full stored list and returns the entry whose name equals the enum's name; null
    /// when nothing is stored, no entry matches, or parsing fails, in which case the error is
    /// logged.
    /// </summary>
    public CharacterData GetCharacter(CharacterName character)
    {
        try
        {
            if (PlayerPrefs.HasKey(PlayerPrefsKeys.Characters.ToString()))
            {
                return JsonUtility.FromJson<CharactersDataWrapper>(PlayerPrefs.GetString(PlayerPrefsKeys.Characters.ToString())).characters.
                    FirstOrDefault(c => c.character == character.ToString());
            }
            else
            {
                return null;
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Unexpected Error : " + e.Message);
            return null;
        }
    }

    /// <summary>
    /// AddCharacter appends, so the first stored entry is the earliest added character.
    /// </summary>
    public CharacterData GetInitCharacter()
    {
        var characterdata = GetCharacters();
        if (characterdata != null && characterdata.Count > 0)
            return characterdata[0];
        return null;
    }
    /// <summary>
    /// Stores the enum name as a string without checking that the character has been added.
    /// </summary>
    public void SetActiveCharacter(CharacterName character)
    {
            PlayerPrefs.SetString(PlayerPrefsKeys.ActiveCharacter.ToString(), character.ToString());
    }
    /// <summary>
    /// Empty string when no active character has been set.
    /// </summary>
    public string GetActiveCharacter()
    {
            if (!PlayerPrefs.HasKey(PlayerPrefsKeys.ActiveCharacter.ToString()))
            {
                return string.Empty;
            }
            return PlayerPrefs.GetString(PlayerPrefsKeys.ActiveCharacter.ToString());
    }
    /// <summary>
    /// Maps the stored name back by comparing against fixed strings; a missing key or any name not
    /// listed here gives CharacterName.Defult.
    /// </summary>
    public CharacterName GetActiveCharacterName()
    {
            if (!PlayerPrefs.HasKey(PlayerPrefsKeys.ActiveCharacter.ToString()))
            {
                return CharacterName.Defult;
            }
            var val = PlayerPrefs.GetString(PlayerPrefsKeys.ActiveCharacter.ToString());
            switch (val)
            {
                case "Nyx":
                    return CharacterName.Nyx;

                case "Emma":
                    return CharacterName.Emma;

                case "Kirose":
                    return CharacterName.Kirose;

                case "Tyron":
                    return CharacterName.Tyron;

                case "PGD1400":
                    return CharacterName.PGD1400;
                default:
                    return CharacterName.Defult;
            }
    }
    /// <summary>
    /// Clears the character list, the active character and all skins; per-character energy, key and
    /// card entries stay stored.
    /// </summary>
    public void RemoveCharacters()
    {
        PlayerPrefs.DeleteKey(PlayerPrefsKeys.Characters.ToString());
        PlayerPrefs.DeleteKey(PlayerPrefsKeys.ActiveCharacter.ToString());
        PlayerPrefs.DeleteKey(PlayerPrefsKeys.Skins.ToString());
    }

    /// <summary>
    /// Adds every character in allCharactersData and sets each one's energy to 30 stamped with the
    /// current UTC time, overwriting energy already saved for characters that were owned before.
    /// </summary>
    public void AddAllCharacters()
    {
        for(int i = 0; i < GameManager.instance.allCharactersData.characters.Length; i++)
        {
            AddCharacter(GameManager.instance.allCharactersData.characters[i].characterNickName);
            SetEnergy(new CharacterEnergyData() { 
            characterName = GameManager.instance.allCharactersData.characters[i].characterNickName,
            energy = 30,
            time = System.DateTime.UtcNow.ToBinary().ToString()});
        }
    }
    /// <summary>
    /// Runs AddAllCharacters first so the stored list holds every character, then adds each one's
    /// full skin list by name.
    /// </summary>
    public void UnlockAllCharactersAndSkins()
    {
        AddAllCharacters();
        var data = GetCharacters();
        for(int i = 0; i < data.Count; i++)
        {
            AddCharacterAllSkins(data[i].character);
        }
    }

    /// <summary>
    /// The character has to be in the stored list, matched ignoring case, or the skin is refused
    /// with a logged error. The skins wrapper holds entries per character name; the skin goes into
    /// the existing entry or a new one, and the whole wrapper is written back. Errors are logged,
    /// not thrown.
    /// </summary>
    public void AddSkin(CharacterName characterName, string skin)
    {
        try
        {
            var characters = GetCharacters();
            if (characters == null)
            {
                Debug.Log("No Character found.");
            }

            var character = characters.FirstOrDefault(c => c.character.ToLower() == characterName.ToString().ToLower());
            if (character == null)
            {
                Debug.LogError("Character has not been unlocked.");
                return;
            }
            if (PlayerPrefs.HasKey(PlayerPrefsKeys.Skins.ToString()))
            {
                var skins = JsonUtility.FromJson<SkinsDataWrapper>(PlayerPrefs.GetString(PlayerPrefsKeys.Skins.ToString()));
                // This lookup by name is case-sensitive, unlike the unlock check above.
                var oldSkins = skins.skins.FirstOrDefault(c => c.characterName == characterName.ToString());
                if (oldSkins != null)
                {
                    oldSkins.AddSkin(skin);
                }
                else
                {
                    skins.AddSkin(characterName.ToString(), skin);
                }
                string _data = JsonUtility.ToJson(skins);
                PlayerPrefs.SetString(PlayerPrefsKeys.Skins.ToString(), _data);
                Debug.Log("Skin added.");

            }
            else
            {
                SkinsDataWrapper skins = new SkinsDataWrapper();
                skins.AddSkin(characterName.ToString(), skin);
                string _data = JsonUtility.ToJson(skins);
                PlayerPrefs.SetString(PlayerPrefsKeys.Skins.ToString(), _data);
                Debug.Log("Skin added.");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Unexpected error in adding skin : " + e.Message);
        }
    }
    /// <summary>
    /// Returns the stored skin list for the character, or null when no skins are stored at all,
    /// none are stored for this character, or parsing fails.
    /// </summary>
    public List<string> GetSkins(CharacterName characterName)
    {
        try
        {
            if (PlayerPrefs.HasKey(PlayerPrefsKeys.Skins.ToString()))
            {
                var characterSkins = JsonUtility.FromJson<SkinsDataWrapper>(PlayerPrefs.GetString(PlayerPrefsKeys.Skins.ToString())).skins.
                    FirstOrDefault(c => c.characterName == characterName.ToString());
                return characterSkins != null ? characterSkins.skins : null;
            }
            else
            {
                return null;
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Error fetching skins from profile. " + e.Message);
            return null;
        }
    }

    /// <summary>
    /// Changes the active skin only when the character owns that skin; otherwise nothing is
    /// written. When GetSkins returns null, the Count call throws and the catch logs it.
    /// </summary>
    public void SetActiveSkin(CharacterName characterNickName,string skin)
    {
        try
        {
            if (GetSkins(characterNickName).Count(c => c == skin) > 0)
            {
                var characters = GetCharacters();
                CharactersDataWrapper dataWrapper = new CharactersDataWrapper();
                var character = characters.FirstOrDefault(c => c.character == characterNickName.ToString());
                if(character != null)
                {
                    // Edits the entry inside the list just parsed, then writes the whole list back
                    // so the change persists.
                    character.activeSkin = skin;
                    dataWrapper.characters.AddRange(characters);
                    string _data = JsonUtility.ToJson(dataWrapper);
                    PlayerPrefs.SetString(PlayerPrefsKeys.Characters.ToString(), _data);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Unexpected Error : " + e.Message);
        }
    }
    /// <summary>
    /// Empty string when the character is not stored.
    /// </summary>
    public string GetActiveSkin(CharacterName characterNickName)
    {
        var character = GetCharacter(characterNickName);
        if (character != null)
            return character.activeSkin;
        return string.Empty;
    }

    /// <summary>
    /// Adds every skin listed on GameManager's current character, one AddSkin call each, so each
    /// skin triggers its own read and rewrite of the skins JSON.
    /// </summary>
    public void AddCurrentCharacterAllSkins()
    {
        try
        {
            foreach (var skin in GameManager.instance.currentCharacter.skins)
            {
                AddSkin(GameManager.instance.currentCharacter.characterNickName, skin.skinKey);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Unexpected Error : " + e.Message);
        }
    }

    public void AddCharacterAllSkins(string character)
    {
        try
        {
            // Finds the character data by comparing enum names with the given string; if none
            // matches, characterData is null and the resulting exception is logged.
            var characterData = GameManager.instance.allCharactersData.characters.FirstOrDefault(c => c.characterNickName.ToString() == character);
            foreach (var skin in characterData.skins)
            {
                AddSkin(characterData.characterNickName, skin.skinKey);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Unexpected Error : " + e.Message);
        }
    }

    /// <summary>
    /// Logs each owned skin of the current character, or a single message when there are none.
    /// </summary>
    public void LogCurrentCharacterAllSkins()
    {
        List<string> skins = GetSkins(GameManager.instance.currentCharacter.characterNickName);
        if (skins == null || skins.Count == 0)
        {
            Debug.Log("No Skins found.");
            return;
        }
        for (int i = 0; i < skins.Count; i++)
        {
            Debug.Log(GameManager.instance.currentCharacter.characterNickName.ToString() + " - " + skins[i]);
        }
    }

    public void RemoveAllSkins()
    {
        PlayerPrefs.DeleteKey(PlayerPrefsKeys.Skins.ToString());
    }
    /// <summary>
    /// Negative energy is clamped to 0 before saving; there is no upper clamp here. The record is
    /// stored as JSON under the character name joined to the Energy key name, for example
    /// "Nyx_Energy".
    /// </summary>
    public void SetEnergy(CharacterEnergyData data)
    {
        if(data.energy < 0)
        {
            data.energy = 0;
        }

        var _key = data.characterName.ToString() + "_" + PlayerPrefsKeys.Energy;
        var _data = JsonUtility.ToJson(data);
        PlayerPrefs.SetString(_key, _data);
    }
    /// <summary>
    /// A missing record is created with 30 energy and the current UTC time in ToBinary form, then
    /// saved and returned, so the first read also writes. Returns null if parsing fails.
    /// </summary>
    public CharacterEnergyData GetEnergy(CharacterName character)
    {
        try
        {
            string _key = character.ToString() + "_" + PlayerPrefsKeys.Energy;
            string _data = PlayerPrefs.GetString(_key);

            if (string.IsNullOrEmpty(_data)){

                var data = new CharacterEnergyData()
                {
                    characterName = character,
                    energy = 30,
                    time = System.DateTime.UtcNow.ToBinary().ToString()
                };
                SetEnergy(data);
                return data;
            }

            return JsonUtility.FromJson<CharacterEnergyData>(_data);

        }
        catch (Exception)
        {
            return null;
        }
    }
    /// <summary>
    /// Collects energy for each stored character, mapping its stored name back to the enum by name;
    /// GetEnergy fills in 30 for characters without a record. A stored name with no matching enum
    /// value makes First throw, and the method returns null.
    /// </summary>
    public List<CharacterEnergyData> GetAllCharactersEnergy(int maxEnergy = 30)
    {
        try
        {
            var dataList = GetCharacters();
            var returnedData = new List<CharacterEnergyData>();
            List<CharacterName> listCharacter = Enum.GetValues(typeof(CharacterName)).Cast<CharacterName>().ToList();
            foreach (var item in dataList)
            {
                var _charName = listCharacter.First(c => c.ToString() == item.character);
                var energyData = GetEnergy(_charName);
                returnedData.Add(energyData);
            }
            return returnedData;
        }
        catch (Exception)
        {
            return null;
        }
    }
    /// <summary>
    /// Each record goes through SetEnergy, so negative energy is clamped to 0 on save.
    /// </summary>
    public void SetAllCharactersEnergy(List<CharacterEnergyData> data)
    {
        foreach (var item in data)
        {
            SetEnergy(item);
        }
    }
    /// <summary>
    /// Empty string when no exit time has been stored.
    /// </summary>
    public string GetTimeOnExit()
    {
        return PlayerPrefs.GetString("TimeOnExit");
    }

    /// <summary>
    /// Overwrites the level with upgradeLevel rather than adding to it. Does nothing when the
    /// character is not stored; other errors are swallowed.
    /// </summary>
    public void SetCharacterLevel(CharacterName character,int upgradeLevel)
    {
        try
        {
            
            var _char = GetCharacter(character);
            if(_char == null) { return; }
            var data = PlayerPrefs.GetString(PlayerPrefsKeys.Characters.ToString());
            var characters = JsonUtility.FromJson<CharactersDataWrapper>(data);
            characters.characters.FirstOrDefault(c => c.character == character.ToString()).currentLevel = upgradeLevel;
            data = JsonUtility.ToJson(characters);
            PlayerPrefs.SetString(PlayerPrefsKeys.Characters.ToString(), data);
        }
        catch (Exception e)
        {

        }
    }
    /// <summary>
    /// Returns 1 when the character is not stored, since GetCharacter yields null and the resulting
    /// exception is caught.
    /// </summary>
    public int GetCharacterLevel(CharacterName character)
    {
        try
        {
            return GetCharacter(character).currentLevel;
        }
        catch (Exception e)
        {
            return 1;
        }
    }
    /// <summary>
    /// Saves the queue in dequeue order as a list, with the current UTC time as DateTime.ToString
    /// text, whose format follows the current culture.
    /// </summary>
    public void SetDailyChestCharacterQueue(Queue<CharacterName> queue)
    {
        var wrappedData = new CharacterQueueDataWrapper()
        {
            queue = queue.ToList(),
            timeStamp = DateTime.UtcNow.ToString()
        };
        var _data = JsonUtility.ToJson(wrappedData);
        PlayerPrefs.SetString(PlayerPrefsKeys.DailyChestCharacterQueue.ToString(), _data);
    }
    /// <summary>
    /// Null when no queue has been saved.
    /// </summary>
    public CharacterQueueDataWrapper GetDailyChestCharacterQueue()
    {
        string _data = PlayerPrefs.GetString(PlayerPrefsKeys.DailyChestCharacterQueue.ToString(),string.Empty);
        if(_data != string.Empty)
        {
            return JsonUtility.FromJson<CharacterQueueDataWrapper>(_data);
        }
        return null;
    }
    /// <summary>
    /// Overwrites the record without comparing it to the stored one.
    /// </summary>
    public void SetGoalRecord(int value)
    {
        PlayerPrefs.SetInt(PlayerPrefsKeys.GoalRecord.ToString(), value);
    }
    public int GetGoalRecord()
    {
        return PlayerPrefs.GetInt(PlayerPrefsKeys.GoalRecord.ToString(), 0);
    }
    internal void SaveTestMap(string selected)
    {
        PlayerPrefs.SetString("TestMap", selected);
    }
    internal string LoadTestMap()
    {
        // Falls back to "Cappadocia" when no test map has been saved.
        return PlayerPrefs.GetString("TestMap", "Cappadocia");
    }

    #endregion

    #region Accounts and User Data

    /// <summary>
    /// Gives an empty list when nothing is stored, parsing fails, or the first parsed notification
    /// has a null Id, which is treated as no real data.
    /// </summary>
    public List<Notification> GetNotifications()
    {
        try
        {
            string _data = PlayerPrefs.GetString(PlayerPrefsKeys.Notifications.ToString(), null);
            if (_data == null)
            {
                return new List<Notification>();
            }
            var notificationsData = JsonUtility.FromJson<NotificationsDataWrapper>(_data);
            if (notificationsData != null && notificationsData.notifications != null && notificationsData.notifications.Length > 0)
            {
                if (notificationsData.notifications[0].Id == null)
                {
                    return new List<Notification>();
                }
                return notificationsData.notifications.ToList();
            }
            return new List<Notification>();
        }
        catch (Exception e)
        {
            return new List<Notification>();
        }
    }
    /// <summary>
    /// Replaces the stored list with the given one as a JSON array; errors are swallowed.
    /// </summary>
    public void SetNotifications(List<Notification> notifications)
    {
        try
        {
            string data = JsonUtility.ToJson(new NotificationsDataWrapper() { notifications = notifications.ToArray() });
            PlayerPrefs.SetString(PlayerPrefsKeys.Notifications.ToString(), data);
        }
        catch (Exception e)
        {
        }
    }

    #endregion

    #region Getting Saved Data

    /// <summary>
    /// A missing key is first stored as defaultValue through SetData, so the default persists and
    /// later calls return it.
    /// </summary>
    public string GetStringData(PlayerPrefsKeys playerPrefsKey, string defaultValue = "")
    {
        if (!PlayerPrefs.HasKey(playerPrefsKey.ToString()))
        {
            SetData(playerPrefsKey, defaultValue);
        }
        return PlayerPrefs.GetString(playerPrefsKey.ToString());
    }
    /// <summary>
    /// Stores defaultValue through the string-keyed SetData when the key is missing, then reads it
    /// back with GetString.
    /// </summary>
    public string GetStringData<TValue>(string key, TValue defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            SetData<TValue>(key, defaultValue);
        }
        return PlayerPrefs.GetString(key);
    }
    /// <summary>
    /// Reads the key count stored under key with "Key" appended.
    /// </summary>
    public int GetCharacterKeyData(string key, int defaultValue = 0)
    {
        key = key + "Key";
        if (!PlayerPrefs.HasKey(key))
        {
            SetCharacterKeyData(key, defaultValue);
        }
        return PlayerPrefs.GetInt(key);
    }
    /// <summary>
    /// Reads the card count stored under key with "Card" appended.
    /// </summary>
    public int GetCharacterCardData(string key, int defaultValue = 0)
    {
        key = key + "Card";
        if (!PlayerPrefs.HasKey(key))
        {
            SetCharacterKeyData(key, defaultValue);
        }
        return PlayerPrefs.GetInt(key);
    }
    /// <summary>
    /// Checks every CharacterName, including ones never unlocked, and keeps only those with a
    /// positive card count, keyed by the enum value whose name matches.
    /// </summary>
    public Dictionary<CharacterName, int> GetAllPlayerCards()
    {
        string[] _characterNames = System.Enum.GetNames(typeof(CharacterName));
        Dictionary<CharacterName, int> cards = new Dictionary<CharacterName, int>();
        List<CharacterName> listCharacter = Enum.GetValues(typeof(CharacterName)).Cast<CharacterName>().ToList();
        foreach (string character in _characterNames)
        {
            int cardsNum = GetCharacterCardData(character, 0);
            var _character = listCharacter.FirstOrDefault(c => c.ToString() == character);
            if (cardsNum > 0)
            {
                cards.Add(_character, cardsNum);
            }

        }
        return cards;
    }
    /// <summary>
    /// A missing key is written as defaultValue first; SetData stores an int for a missing key
    /// as-is, so the returned value is the default.
    /// </summary>
    public int GetIntData(PlayerPrefsKeys playerPrefsKey, int defaultValue = 0)
    {
        if (!PlayerPrefs.HasKey(playerPrefsKey.ToString()))
        {
            SetData(playerPrefsKey, defaultValue);
        }
        return PlayerPrefs.GetInt(playerPrefsKey.ToString());
    }

    public int GetIntData(string key, int defaultValue = 0)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            SetData(key, defaultValue);
        }
        return PlayerPrefs.GetInt(key);
    }

    /// <summary>
    /// For a missing key SetData adds defaultValue to GetFloat's 0, storing the default, and the
    /// recursive call then reads it back through the else branch.
    /// </summary>
    public float GetFloatData(PlayerPrefsKeys playerPrefsKey, float defaultValue = 0.0f)
    {
        if (!PlayerPrefs.HasKey(playerPrefsKey.ToString()))
        {
            SetData(playerPrefsKey, defaultValue);
            return GetFloatData(playerPrefsKey, defaultValue);
        }
        else
        {
            return PlayerPrefs.GetFloat(playerPrefsKey.ToString());
        }
    }

    #endregion
    
    /// <summary>
    /// Arena definitions assigned in the Inspector.
    /// </summary>
    [SerializeField] TrophyRoadArenaScriptableObject[] arenas;
    /// <summary>
    /// Sorts arenas by minimumTrophy and returns the first whose minimumTrophy plus trophyRange is
    /// above the player's trophy count. With arenas at 0 (range 100) and 100 (range 200), 150
    /// trophies skips the first because 150 is not below 100 and stops at the second because 150 is
    /// below 300. Counts beyond every range get the highest arena.
    /// </summary>
    public TrophyRoadArenaScriptableObject GetCurrentArena()
    {
        int trophy = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Trophy, 0);
        var arenasData = arenas.OrderBy(c => c.minimumTrophy).ToList();
        int trophyRange = 0;
        foreach (var arena in arenasData)
        {
            trophyRange = arena.minimumTrophy + arena.trophyRange;
            if(trophy < trophyRange)
            {
                return arena;
            }
        }
        return arenasData[arenas.Length - 1];
    }

    /// <summary>
    /// Same threshold test on the highest trophy count reached, but walks arenas in Inspector order
    /// without sorting, so its result depends on that array already being ordered by minimumTrophy.
    /// </summary>
    public TrophyRoadArenaScriptableObject GetHighestArena()
    {
        int trophy = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.HighestTrophy, 0);
        int trophyRange = 0;
        foreach (var arena in arenas)
        {
            trophyRange = arena.minimumTrophy + arena.trophyRange;
            if (trophy < trophyRange)
            {
                return arena;
            }
        }
        return arenas[arenas.Length - 1];
    }

    /// <summary>
    /// GetStringData stores an empty string for a missing key, and an empty value produces a new
    /// wrapper instead of being parsed.
    /// </summary>
    public DailyQuestlistWrapper GetDailyQuests()
    {
        string _data = GetStringData(PlayerPrefsKeys.DailyQuests);
        if(_data == "")
        {
            return new DailyQuestlistWrapper();
        }
        else
        {
            return JsonUtility.FromJson<DailyQuestlistWrapper>(_data);
        }
    }
    public void SetDailyQuests(DailyQuestlistWrapper quests)
    {
        string _data = JsonUtility.ToJson(quests);
        // Goes through the String branch of SetData, so the quests overwrite the stored value.
        SetData(PlayerPrefsKeys.DailyQuests, _data);
    }

    /// <summary>
    /// Stores the entries together with the index of the arena they belong to; errors are
    /// swallowed.
    /// </summary>
    internal void SetLeaderboard(List<LeaderBoardCharacterData> data, TrophyRoadArenaScriptableObject currentArena)
    {
        try
        {
            string _data = JsonUtility.ToJson(new LeaderBoardDataWrapper() { data = data.ToArray(),arenaIndex = currentArena.index});
            PlayerPrefs.SetString(PlayerPrefsKeys.Leaderboard.ToString(), _data);
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Null when nothing is saved or the stored JSON fails to parse.
    /// </summary>
    internal LeaderBoardDataWrapper GetLeaderboard()
    {
        try
        {
            string _data = PlayerPrefs.GetString(PlayerPrefsKeys.Leaderboard.ToString(),string.Empty);
            if(string.IsNullOrEmpty(_data))
            {
                return null;
            }
            else
            {
                return JsonUtility.FromJson<LeaderBoardDataWrapper>(_data);
            }
        }
        catch (Exception e)
        {
            return null;
            
        }
    }

    internal bool GetDebugMode()
    {
        // Debug mode is stored as 1 for on and 0 for off; an absent key counts as off.
        return PlayerPrefs.GetInt("DEBUGMODE", 0) == 1 ? true : false;
    }

    internal void SetDebugMode(bool state)
    {
        PlayerPrefs.SetInt("DEBUGMODE",state ? 1 : 0);
    }
}
