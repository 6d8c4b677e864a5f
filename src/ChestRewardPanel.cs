/*
 * Displays the chest-opening reward panel. Open picks the glow sprite and sound by chest rarity,
 * reports the opening to the daily quest system and shows the panel; Close hides it in timed steps
 * and later re-enables the touch blocker. Reward entries are read back as RewardItem children of
 * rewardContainer, and skipping is passed on to ChestUI.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChestRewardPanel : MonoBehaviour
{
    public Transform rewardContainer;

    public ChestUI chestUI;

    public MainMenuUIController mainMenuController;

    [Space]
    public RewardItem cardRewardPrefab;

    public RewardItem coinRewardPrefab;

    public RewardItem itemRewardPrefab;

    public RewardItem energyDrinkRewardPrefab;

    public RewardItem magazineRewardPrefab;

    public RewardItem gemRewardPrefab;

    private Chest chest;
    public TMP_Text message;

    [SerializeField] private AudioClip epicSfxChestOpen;
    [SerializeField] private AudioClip commonSfxChestOpen;
    [SerializeField] private AudioClip rareSfxChestOpen;
    [SerializeField] private AudioClip sfxChestClicked;
    [SerializeField] private Image noorOnChest;
    [SerializeField] private Sprite commonLight;
    [SerializeField] private Sprite rareLight;
    [SerializeField] private Sprite epicLight;


    /// <summary>
    /// Returns one entry per child of rewardContainer, in child order; a child without a RewardItem
    /// adds a null entry.
    /// </summary>
    public List<RewardItem> GetRewards()
    {
        var items = new List<RewardItem>();
        for (var i = 0; i < rewardContainer.childCount; i++)
        {
            var reward = rewardContainer.GetChild(i).GetComponent<RewardItem>();
            items.Add(reward);
        }

        return items;
    }


    public void Open(Chest chest)
    {
        TouchDeactivatorPanel.instance.Deactivate();

        if (chest != null)
        {
            // A chest type other than Epic, Rare or Common keeps the previous glow sprite and
            // plays no sound.
            if (chest.chestRewards.type == chestType.Epic)
            {
                noorOnChest.sprite = epicLight;
                AudioController.instance.PlaySfx(epicSfxChestOpen);
            }
            else if (chest.chestRewards.type == chestType.Rare)
            {
                noorOnChest.sprite = rareLight;
                AudioController.instance.PlaySfx(rareSfxChestOpen);
            }
            else if (chest.chestRewards.type == chestType.Common)
            {
                noorOnChest.sprite = commonLight;
                AudioController.instance.PlaySfx(commonSfxChestOpen);
            }
        }

        if (chest != null)
        foreach (var mission in GameManager.instance.playerPrefsManager.GetDailyQuests().missions)
        {
                
            // Only the first mission whose chest type equals the opened chest's type raises an
            // event, because of the break below, so one opening counts once.
            if (chest.chestRewards.type == mission.chestType)
            {
                // The event is tagged with the player's current character nickname and counts a
                // single chest.
                var eventData = new QuestsEvent.EventData
                {
                    EvenetName = QuestsEvenetName.OpenChest,
                    EventType = GameManager.instance.currentCharacter.characterNickName,
                    amount = 1
                };

                GameManager.instance.questsEvent.CheckEvent(eventData);

                // Refreshes an open daily mission screen so its counters show the event just
                // raised.
                var dailyMission = FindObjectOfType<DailyMissionUIController>();
                if (dailyMission != null)
                {
                    dailyMission.missions = GameManager.instance.playerPrefsManager.GetDailyQuests();
                    dailyMission.Init();
                   
                }
                    break;
            }
        }
        message.gameObject.SetActive(true);
        gameObject.SetActive(true);
        // Stored even when null; a null chest changes no sprite, plays no sound and raises no
        // quest event, but the panel still opens.
        this.chest = chest;
    }

    public void Close()
    {
        // Hiding is staged: the message goes now, the panel 0.1 s later in CloseTimer, and the
        // touch blocker returns 0.5 s after that.
        TouchDeactivatorPanel.instance.Deactivate();
        Invoke(nameof(CloseTimer), 0.1f);
        message.gameObject.SetActive(false);


    }

    private void CloseTimer()
    {
        gameObject.SetActive(false);
        Invoke(nameof(DisableTouchBlocker), 0.5f);
    }

    private void DisableTouchBlocker()
    {
        TouchBlocker.instance.gameObject.SetActive(true);
    }


    public void Skip()
    {
        chestUI.Skip();
    }

    public void PlaySkipSFX()
    {
        AudioController.instance.PlaySfx(sfxChestClicked);
    }
}
