/*
 * Decides whether the menu should flag an upgradable character or a claimable daily chest, reading
 * saved progress through GameManager's player prefs manager. The level-up check compares owned
 * cards and coins with the next level's costs. The chest check reloads each of the three chest
 * lines' state and target from PlayerPrefs, reassigns targets from the saved daily character
 * queue, and then walks each line for an untaken chest whose predecessor is taken and whose
 * target's key count covers its key cost. characterNames is filled in Start; before that the chest
 * loops find no match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NotificationHelper : MonoBehaviour
{
    /// <summary>
    /// Chest rows read in parallel by index: line2 and line3 need at least as many entries as
    /// line1, and every row needs at least three for the target assignment below.
    /// </summary>
    [SerializeField] Chest[] line1, line2, line3;
    List<string> characterNames = new List<string>();
    /// <summary>
    /// Kept between calls, so a later call with no saved queue reuses the last loaded one.
    /// </summary>
    Queue<CharacterName> characterQueue;

    /// <summary>
    /// Key counts aligned by index with characterNames, rebuilt on each chest check.
    /// </summary>
    List<int> keyCounterByName = new List<int>();
    public static NotificationHelper instance;
    private void Start()
    {
        // The static instance is the most recently started copy and stays null until Start runs.
        instance = this;
        // Each menu start asks GameManager for one daily chest check.
        GameManager.instance.CheckDailyChestNotification = true;
        // The name list is CharacterName's members minus Defult, so key counts and chest matches
        // skip that member.
        characterNames = Enum.GetNames(typeof(CharacterName)).ToList();
        characterNames.Remove("Defult");
    }
    public bool CheckLevelUpNotificationForCharacter(CharacterName nickName)
    {
        CharactersScriptableObject allCharacter = GameManager.instance.allCharactersData;
        // nickName must match an entry, since the result is dereferenced below.
        CreatCharacterScriptableObject currentCharacter = allCharacter.characters.FirstOrDefault(c => c.characterNickName == nickName);

        var characters = GameManager.instance.playerPrefsManager.GetCharacters();

        // A character missing from the saved owned list never gets a level-up flag.
        if (characters == null || !characters.Exists(c => c.character == currentCharacter.characterNickName.ToString()))
        {
            return false;
        }

        int characterCardCount = GameManager.instance.playerPrefsManager.GetCharacterCardData(currentCharacter.characterNickName.ToString(), 0);
        // The next level is clamped to 1..Levels.Length: at level 3 of 5 it is 4, and at level 5
        // it stays 5, so a maxed character is compared against its top level's costs.
        int nextLevel = Mathf.Clamp(GameManager.instance.playerPrefsManager.GetCharacterLevel(currentCharacter.characterNickName) + 1, 1, currentCharacter.Levels.Length);
        CreatCharacterUpdateData  targetCharacterData =  currentCharacter.GetLevel(nextLevel);
        int coinCount = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Coin, 0);

        // Both thresholds must be met: 10 cards and 500 coins against costs of 10 and 600 gives
        // false.
        if (characterCardCount >= targetCharacterData.characterCardNeeded && coinCount >= targetCharacterData.coinNeeded)
        {
            return true;
        }
        return false;
    }

    public bool CheckDailyChestNotification()
    {
        for (int i = 0; i < line1.Length; i++)
        {
            // Loading stops at the first line1 chest with no saved entry, and that chest and all
            // later ones keep their in-scene state and targets.
            if(!PlayerPrefs.HasKey(line1[i].name)) break;

            Chest.ChestImportantData cid1 =  JsonUtility.FromJson<Chest.ChestImportantData>(PlayerPrefs.GetString(line1[i].name));
            Chest.ChestImportantData cid2 =  JsonUtility.FromJson<Chest.ChestImportantData>(PlayerPrefs.GetString(line2[i].name));
            Chest.ChestImportantData cid3 = JsonUtility.FromJson<Chest.ChestImportantData>(PlayerPrefs.GetString(line3[i].name));

            // Enum.Parse throws if a saved state or target string is not a member name.
            line1[i].state = (ChestState)Enum.Parse(typeof(ChestState),cid1.State);
            line2[i].state = (ChestState)Enum.Parse(typeof(ChestState), cid2.State);
            line3[i].state = (ChestState)Enum.Parse(typeof(ChestState), cid3.State);

            line1[i].targetCharacter = (CharacterName)Enum.Parse(typeof(CharacterName), cid1.TargetCharacter);
            line2[i].targetCharacter = (CharacterName)Enum.Parse(typeof(CharacterName), cid2.TargetCharacter);
            line3[i].targetCharacter = (CharacterName)Enum.Parse(typeof(CharacterName), cid3.TargetCharacter);
        } 
        var savedQueue = GameManager.instance.playerPrefsManager.GetDailyChestCharacterQueue();

        if(savedQueue != null)
        {
            characterQueue = new Queue<CharacterName>(savedQueue.queue);
        }
        // With no queue saved yet the board has never been set up, so no chest can be ready.
        if (characterQueue == null) return false;

        // A copy is dequeued so the field keeps its order; the queue needs at least five entries
        // or Dequeue throws.
        Queue<CharacterName> tempQueue = new Queue<CharacterName>(characterQueue);
        // The head entry is skipped, so targets come from positions two to five.
        tempQueue.Dequeue();
        CharacterName targetCharacter1 = tempQueue.Dequeue();
        CharacterName targetCharacter2 = tempQueue.Dequeue();
        CharacterName targetCharacter3 = tempQueue.Dequeue();
        CharacterName targetCharacter4 = tempQueue.Dequeue();
        
        // With a queue A,B,C,D,E every line2 chest gets E, line1[1..2] get C, line3[1..2] get D,
        // and both line1[0] and line3[0] get B, overwriting the targets just loaded.
        line2[0].targetCharacter = targetCharacter4;
        line2[1].targetCharacter = targetCharacter4;
        line2[2].targetCharacter = targetCharacter4;
        
        line1[1].targetCharacter = targetCharacter2;
        line1[2].targetCharacter = targetCharacter2;
                                  
        line3[1].targetCharacter = targetCharacter3;
        line3[2].targetCharacter = targetCharacter3;
        
        line1[0].targetCharacter = targetCharacter1;
        line3[0].targetCharacter = targetCharacter1;

        keyCounterByName.Clear();
        for (int i = 0; i < characterNames.Count; i++)
        {
            // Names with no saved key data count as 0 keys.
            keyCounterByName.Add(GameManager.instance.playerPrefsManager.GetCharacterKeyData(characterNames[i], 0));
        }

        /// check line 1
        for (int i = 0; i < line1.Length; i++)
        {
            // A chest counts as claimable when it is untaken, the chest before it in the same line
            // is taken (the first chest needs no predecessor), and its target's key count reaches
            // its keyCost; this inner loop finds the target's index in characterNames.
            for (int j = 0;j < characterNames.Count; j++)
            {
                if (i-1 >= 0)
                {
                    if (line1[i-1].state == ChestState.Taken && line1[i].state != ChestState.Taken)
                    {
                        // Example: line1[0] taken and line1[1] untaken, with target C holding 3
                        // keys against a keyCost of 2, returns true at once.
                        if (line1[i].targetCharacter.ToString() == characterNames[j] && keyCounterByName[j] >= line1[i].chestRewards.keyCost)
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    if (line1[i].state != ChestState.Taken)
                    {
                        if (line1[i].targetCharacter.ToString() == characterNames[j] && keyCounterByName[j] >= line1[i].chestRewards.keyCost)
                        {
                            return true;
                        }
                    }
                }              
            }
        }

        /// check line 2
        for (int i = 0; i < line2.Length; i++)
        {
            // Lines two and three apply the same rule, and the first claimable chest found in any
            // line ends the search.
            for (int j = 0; j < characterNames.Count;j++)
            {
                if (i-1 >= 0)
                {
                    if (line2[i-1].state == ChestState.Taken && line2[i].state != ChestState.Taken)
                    {
                        if (line2[i].targetCharacter.ToString() == characterNames[j] && keyCounterByName[j] >= line2[i].chestRewards.keyCost)
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    if (line2[i].state != ChestState.Taken)
                    {
                        if (line2[i].targetCharacter.ToString() == characterNames[j] && keyCounterByName[j] >= line2[i].chestRewards.keyCost)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        /// check line 3
        for (int i = 0; i < line3.Length; i++)
        {
            for (int j = 0; j < characterNames.Count; j++)
            {
                if (i - 1 >= 0)
                {
                    if (line3[i - 1].state == ChestState.Taken && line3[i].state != ChestState.Taken)
                    {
                        if (line3[i].targetCharacter.ToString() == characterNames[j] && keyCounterByName[j] >= line3[i].chestRewards.keyCost)
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    if (line3[i].state != ChestState.Taken)
                    {
                        if (line3[i].targetCharacter.ToString() == characterNames[j] && keyCounterByName[j] >= line3[i].chestRewards.keyCost)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        // No claimable chest was found in any line.
        return false;
    }
}
