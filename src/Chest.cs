/*
 * Stores each chest's state and target character as JSON in PlayerPrefs, keyed by the GameObject's
 * name, and turns a button click into a reward grant. Init creates a locked entry with a random
 * character or restores a saved one. ChangeChestState rewrites the entry and syncs the lit and
 * ready animations. A click runs Open, which checks for taken, locked and already-opening chests;
 * OpenRewardPanel then saves every reward through the player-prefs manager, builds one RewardItem
 * per reward in the shared panel and opens it. Two chests with the same name share one saved
 * entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Chest : MonoBehaviour
{
    public delegate void OnOpenedEventHandler();

    public event OnOpenedEventHandler OnOpened;
    public ChestCreator chestRewards;
    public ChestState state;
    public CharacterName targetCharacter;
    public Animator lightMaskAnimator;
    public bool isMission;
    internal Action OnOpen;
    private Animator animator;
    /// <summary>
    /// Set when a reward panel opens and cleared only in OnEnable, so a chest grants at most once
    /// between enables.
    /// </summary>
    private bool isOpenning = false;

    private void OnEnable()
    {
        GetComponent<Button>().onClick.AddListener(Open);
        isOpenning = false;

        // Writes the in-memory state and target character over the saved entry, so whatever these
        // fields hold at enable time becomes the stored value.
        ChangeChestState(state);
    }

    private void OnDisable()
    {
        GetComponent<Button>().onClick.RemoveListener(Open);
    }

    public void Init()
    {
        if (!PlayerPrefs.HasKey(transform.name))
        {
            var names = Enum.GetNames(typeof(CharacterName));
            GetComponent<Button>().onClick.AddListener(Open);
            var data = new ChestImportantData();
            // Random.Range excludes its upper bound, so the index runs from 1 to the last name and
            // the first CharacterName is never chosen; with five names it picks index 1 to 4.
            targetCharacter = (CharacterName)Enum.Parse(typeof(CharacterName), names[UnityEngine.Random.Range(1, names.Length)]);
            data.TargetCharacter = targetCharacter.ToString();
            // A new chest is saved as Lock; the state field itself is not changed here.
            data.State = ChestState.Lock.ToString();

            PlayerPrefs.SetString(transform.name, JsonUtility.ToJson(data));

            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(0).gameObject.SetActive(false);
            SetAnimationDueToState(false);
        }
        else
        {
            // Restores the saved state and target character.
            state = (ChestState)Enum.Parse(typeof(ChestState),
                JsonUtility.FromJson<ChestImportantData>(PlayerPrefs.GetString(transform.name)).State);
            // Enum.Parse throws if a saved string no longer names a member of the enum.
            targetCharacter = (CharacterName)Enum.Parse(typeof(CharacterName), GetChestData().TargetCharacter);
        }
    }

    public void SetAnimationDueToState(bool state)
    {
        lightMaskAnimator.SetBool("IsLit", state);
        // Fetched on first use, so this works whichever of Init, OnEnable or CheckState runs
        // first.
        if (animator == null)
            animator = GetComponent<Animator>();
        animator.SetBool("IsReady", state);
    }

    public ChestImportantData GetChestData()
    {
        return JsonUtility.FromJson<ChestImportantData>(PlayerPrefs.GetString(transform.name));
    }

    [Serializable]
    public class ChestImportantData
    {
        public string TargetCharacter;
        public string State;
    }

    public void ChangeChestState(ChestState state)
    {
        Debug.Log("Stet is: " + state.ToString());
        var data = new ChestImportantData();
        // The parameter shadows the state field. Only the saved entry and the animations change;
        // the field keeps its value for Open's lock check.
        data.State = state.ToString();
        data.TargetCharacter = targetCharacter.ToString();

        if (state == ChestState.ReadyToOpen)
        {
            SetAnimationDueToState(true);
        }
        else
        {
            SetAnimationDueToState(false);
        }

        PlayerPrefs.SetString(transform.name, JsonUtility.ToJson(data));
    }

    public void OpenRewardPanel()
    {
        List<RewardItem> rewardItems = new List<RewardItem>();
        OnOpen?.Invoke();
        var destroyContainer = DailyChestPanelController.instance.chestRewardPanel.rewardContainer;
        var destroyList = new List<GameObject>();
        Debug.Log("");
        // Old rows are gathered first and destroyed in a second pass, clearing rewards shown by an
        // earlier chest.
        for (int i = 0; i < destroyContainer.childCount; i++)
        {
            destroyList.Add(destroyContainer.GetChild(i).gameObject);
        }

        for (int i = 0; i < destroyList.Count; i++)
        {
            Destroy(destroyList[i]);
        }

        Debug.Log("open");
        if (DailyChestPanelController.instance.chestRewardPanel.cardRewardPrefab != null)
        {
            // Card rewards are saved only when the card prefab is set. The coin, item, drink and
            // gem blocks below each need both a positive amount and their own prefab, and rows
            // appear in that order.
            foreach (var c in chestRewards.GetCharacterCard(GameManager.instance.allCharactersData, targetCharacter))
            {
                GameManager.instance.playerPrefsManager.SetCharacterCardData(c.Key.ToString(), c.Value);

                RewardItem item = Instantiate(DailyChestPanelController.instance.chestRewardPanel.cardRewardPrefab,
                    DailyChestPanelController.instance.chestRewardPanel.rewardContainer);
                item.SetCard(c.Key, DailyChestPanelController.instance.chestRewardPanel.chestUI);
                item.SetNumber(c.Value);
                rewardItems.Add(item);
                if (NotificationHelper.instance.CheckLevelUpNotificationForCharacter(c.Key))
                {
                    // The notification key joins CHARACTER, CARD and the character name with
                    // pipes, for example CHARACTER|CARD|Nyx.
                    NotificationManager.instance.Push(new Notification(
                        "CHARACTER" + "|" + "CARD" + "|" + c.Key.ToString(),
                        0));
                }
            }
        }

        if (chestRewards.Coin > 0 && DailyChestPanelController.instance.chestRewardPanel.coinRewardPrefab != null)
        {
            var coins = chestRewards.Coin;
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Coin, coins);
            RewardItem item = Instantiate(DailyChestPanelController.instance.chestRewardPanel.coinRewardPrefab,
                DailyChestPanelController.instance.chestRewardPanel.rewardContainer);
            item.SetReward(null, DailyChestPanelController.instance.chestRewardPanel.chestUI, true, ItemName.GoalBlocker,
                true);
            item.SetNumber(coins);
            rewardItems.Add(item);
        }

        if (chestRewards.itemCount > 0 && DailyChestPanelController.instance.chestRewardPanel.itemRewardPrefab != null)
        {
            foreach (var itm in chestRewards.GetItems())
            {
                GameManager.instance.playerPrefsManager.SetData(itm.Key.ToString(), itm.Value);
                RewardItem item = Instantiate(DailyChestPanelController.instance.chestRewardPanel.itemRewardPrefab,
                    DailyChestPanelController.instance.chestRewardPanel.rewardContainer);
                item.SetReward(null, DailyChestPanelController.instance.chestRewardPanel.chestUI, true, itm.Key, true);
                item.SetNumber(itm.Value);
                rewardItems.Add(item);
            }
        }

        if (chestRewards.energyDrink > 0 &&
            DailyChestPanelController.instance.chestRewardPanel.energyDrinkRewardPrefab != null)
        {
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Drink,
                chestRewards.energyDrink); 
            RewardItem item = Instantiate(DailyChestPanelController.instance.chestRewardPanel.energyDrinkRewardPrefab,
                DailyChestPanelController.instance.chestRewardPanel.rewardContainer);
            item.SetReward(null, DailyChestPanelController.instance.chestRewardPanel.chestUI, false, ItemName.GoalBlocker,
                true);
            item.SetNumber(chestRewards.energyDrink);
            rewardItems.Add(item);
        }

        if (chestRewards.gems > 0 && DailyChestPanelController.instance.chestRewardPanel.gemRewardPrefab != null)
        {
            RewardItem item = Instantiate(DailyChestPanelController.instance.chestRewardPanel.gemRewardPrefab,
                DailyChestPanelController.instance.chestRewardPanel.rewardContainer);
            item.SetReward(null, DailyChestPanelController.instance.chestRewardPanel.chestUI, false, ItemName.GoalBlocker,
                true);
            item.SetNumber(chestRewards.gems);
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Gem,
                chestRewards.gems);
            rewardItems.Add(item);
        }

        // The panel receives the full list after every row exists, then opens with this chest as
        // its source, and the key display is refreshed.
        DailyChestPanelController.instance.chestRewardPanel.chestUI.Set(rewardItems, chestRewards, DailyChestPanelController.instance.chestRewardPanel);
        DailyChestPanelController.instance.chestRewardPanel.Open(this);
        DailyChestPanelController.instance.UpdateKeys();
    }

    /// <summary>
    /// Opens once per enable; a Taken or Locked chest does not count as opened.
    /// </summary>
    void Open()
    {
        if(isOpenning)
            return;
        
        var chestData = GetChestData();
        // The Taken check reads the saved entry, while the Lock check below reads the in-memory
        // field, so the two can disagree after ChangeChestState.
        if (chestData == null || chestData.State == ChestState.Taken.ToString())
        {
            return;
        }
        else
        {
            if(state == ChestState.Lock)
                return;
            // The flag is raised before the panel opens, so a click arriving during
            // OpenRewardPanel returns at the first check.
            isOpenning = true;
            OpenRewardPanel();

        }


    }

    internal void CheckState()
    {
        Debug.Log("Check state for making animation to true");
        // Syncs the animations with the in-memory state without writing to PlayerPrefs.
        SetAnimationDueToState(state==ChestState.ReadyToOpen);
    }
}
