/*
 * Runs the daily mission screen. It generates five missions on a timer, lays them out as quest
 * cards ordered by status, and fills a medal progress bar whose 0.28, 0.58 and 0.98 marks unlock
 * three rewards. On enable it either regenerates missions when no daily timer key exists or
 * rebuilds the cards from saved quests; the countdown in Update then ticks minutes through
 * TimerCheck until it triggers a refresh. The medal total and the three reward flags live in
 * player prefs, so CreateNewQuests resets them and CheckRewards reads them whenever the bar
 * changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class DailyMissionUIController : MonoBehaviour
{ 
    /// <summary>
    /// Parent of reusable quest card slots; an inactive child counts as a free slot when cards are
    /// laid out.
    /// </summary>
    public Transform questCards;

    [SerializeField]
    private Text remindTime;

    [HideInInspector]
    public DailyQuestlistWrapper missions;

    [SerializeField]
    private Slider medalRoad;

    [SerializeField]
    private GameObject sliderEffect; 

    public MainMenuUIController mainMenu;

    [SerializeField]
    private Animator commonChest;

    [SerializeField]
    private Animator gem;

    [SerializeField]
    private Animator rareChest;

    /// <summary>
    /// Hours and minutes still to go; the seconds are kept separately in _timer.
    /// </summary>
    public TimerManager.TimeToFinish _timeToFinish;

    /// <summary>
    /// Display data copied from one saved mission and passed to a QuestCard.
    /// </summary>
    public class QuestData
    {
        public QuestsEvenetName questName;
        public string tittle;
        public string container;
        public int gem;
        public int coin;
        public int medal;
        public MissionStatus status;
        public chestType chest;
    }

    /// <summary>
    /// Seconds left in the current minute, counted down each frame by Update.
    /// </summary>
    private float _timer;

    private void OnEnable()
    {
        TouchDeactivatorPanel.instance.Deactivate();
        missions = GameManager.instance.playerPrefsManager.GetDailyQuests();
        // Every reward starts locked; CheckRewards unlocks the ones the bar reaches after Init.
        commonChest.enabled = false;
        commonChest.GetComponent<Button>().interactable = false;
        rareChest.enabled = false;
        rareChest.GetComponent<Button>().interactable = false;
        gem.enabled = false;
        gem.GetComponent<Button>().interactable = false;
        medalRoad.value = 0;
        // Uses the same key name as the timer started in CreateNewQuests; without that key there
        // is nothing to resume, so fresh missions are made.
        if (!PlayerPrefs.HasKey("DailyMission"))
        {
            RefreshMissions();
            return;
        }

        Init();
        _timeToFinish = GameManager.instance.timerManager.GetStarTime("DailyMission");
        _timer = _timeToFinish.seconds;
        // Called once right away, so a stored 2 h 10 min 30 s shows as 02:09:30, and the seconds
        // run down inside that minute.
        TimerCheck();
    }

    private void RefreshMissions()
    {
        DisableQuestCard();
        // The bar drains over several frames while Init below runs; with medals reset to zero,
        // MedalSliderInit hides the fill instead of setting the value.
        StartCoroutine(SliderLoaderToZero(0));
        missions = CreateNewQuests();
        _timeToFinish = GameManager.instance.timerManager.GetStarTime("DailyMission");
        _timer = _timeToFinish.seconds;
        // TimerCheck can call back into this method, so the fresh timer read above decides whether
        // another refresh follows.
        TimerCheck();

       
        Init();
    }

    /// <summary>
    /// Static so that other code can reset the daily set without this screen. It restarts the
    /// timer, zeroes the medals, marks all three rewards unclaimed with "F", then saves and returns
    /// five new missions.
    /// </summary>
    public static DailyQuestlistWrapper CreateNewQuests()
    {
        GameManager.instance.timerManager.StartATimer("DailyMission");
        GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.DailyMissionMedal, 0);
        PlayerPrefs.SetString("DailyQuestChest1", "F");
        PlayerPrefs.SetString("DailyQuestChest2", "F");
        PlayerPrefs.SetString("DailyQuestChest3", "F");
        var missions = GameManager.instance.playerPrefsManager.GetDailyQuests();
        missions.missions = new List<DailyQuestlistWrapper.Mission>();
        // Missions are built from the first five enum names in declaration order, so reordering
        // QuestsEvenetName changes the set, and an enum with fewer than five names makes names[i]
        // throw.
        string[] names = Enum.GetNames(typeof(QuestsEvenetName));
        int detailedQuestsCounter = 0;
        var arena = GameManager.instance.playerPrefsManager.GetCurrentArena();
        for (int i = 0; i < 5; i++)
        {
            var mission = new DailyQuestlistWrapper.Mission();


            mission.eventName = (QuestsEvenetName)Enum.Parse(typeof(QuestsEvenetName), names[i]);
            switch (mission.eventName)
            {
                case QuestsEvenetName.WinGame:
                    // Picks one owned character at random; the int overload of Random.Range
                    // excludes its upper bound, so every index it returns is valid.
                    var allCharacters = GameManager.instance.playerPrefsManager.GetCharacters().ToArray();
                    mission.eventType = (CharacterName)Enum.Parse(typeof(CharacterName),
                        allCharacters[Random.Range(0, allCharacters.Length)].character);
                    // A coin flip chooses the harder variant, and the counter caps harder variants
                    // at two.
                    if (Random.Range(0, 2) == 1 && detailedQuestsCounter < 2)
                    {
                        mission.amount = 3;
                        // Coin rewards scale with the arena index: in arena 3 the harder win quest
                        // pays 300 coins and the easier one 180.
                        mission.coinReward = 100*arena.index;
                        mission.medalReward = 30;
                        mission.detail = "Win 3 Games With " +
                                         mission.eventType.ToString();
                        detailedQuestsCounter++;
                    }
                    else
                    {
                        mission.amount = 1;
                        mission.coinReward = 60*arena.index;
                        mission.medalReward = 25;
                        mission.detail = "Win A Game With " +
                                         mission.eventType.ToString();
                    }

                    break;

                case QuestsEvenetName.PlayGame:
                    mission.amount = 10;
                    mission.coinReward = 100*arena.index;
                    mission.medalReward = 30;
                    mission.detail = "Play 10 Games";
                    break;
                case QuestsEvenetName.Goal:
                    if (Random.Range(0, 2) == 1 && detailedQuestsCounter < 2)
                    {
                        mission.amount = 20;
                        mission.coinReward = 100*arena.index;
                        mission.medalReward = 30;
                        mission.detail = "Goal 20 Times";
                        detailedQuestsCounter++;
                    }
                    else
                    {
                        mission.amount = 10;
                        mission.coinReward = 60*arena.index;
                        mission.medalReward = 25;
                        mission.detail = "Goal 10 Times";
                    }

                    break;
                case QuestsEvenetName.Jump:
                    mission.amount = 15;
                    mission.coinReward = 60*arena.index;
                    mission.medalReward = 25;
                    mission.detail = "Jump 15 Times In A Game";
                    break;
                case QuestsEvenetName.OpenChest:
                    mission.chestType = chestType.Common;
                    mission.amount = 3;
                    mission.coinReward = 60*arena.index;
                    mission.medalReward = 25;
                    mission.detail = "Open 3 Common Chests";
                    break;
                // These names are accepted but get no amount, reward or text, so the mission keeps
                // its default values.
                case QuestsEvenetName.ShootWithWeapon:
                    break;
                case QuestsEvenetName.WatchAd:
                    break;
                case QuestsEvenetName.PlayFriendlyChallenge:
                    break;
                default:
                    // Any enum name not listed above throws here.
                    throw new ArgumentOutOfRangeException();
            }

            missions.missions.Add(mission);
        }

        GameManager.instance.playerPrefsManager.SetDailyQuests(missions);
        return missions;
    }

    /// <summary>
    /// Called when a minute ends. It moves the minute down, borrows from the hour at minute zero,
    /// and refreshes when both are spent or the timer reports isRefresh.
    /// </summary>
    private void TimerCheck()
    {
        if (_timeToFinish.minute == 0 || _timeToFinish.isRefresh)
        {
            // Example: 1 h 0 min becomes 0 h 59 min, while 0 h 0 min, or any time with isRefresh
            // set, refreshes the missions.
            if (_timeToFinish.hour > 0 && _timeToFinish.isRefresh ==false)
            {
                _timeToFinish.hour = _timeToFinish.hour - 1;
                _timeToFinish.minute = 59;
            }
            else
            {
                RefreshMissions();
                return;
            }
        }
        else
            _timeToFinish.minute = _timeToFinish.minute - 1;
    }


    private void Update()
    {
        // Seconds are shown truncated, so 12.8 seconds left reads as 12.
        _timer -= Time.deltaTime;
        remindTime.text = "refresh in " + _timeToFinish.hour.ToString("00") + ":" +
                          _timeToFinish.minute.ToString("00") + ":"+((int)_timer).ToString("00");
        if (_timer <= 0)
        {
            TimerCheck();
            // The next minute starts at 59 seconds.
            _timer = 59;
        }
        
    }


    /// <summary>
    /// Order matters here. Cards must be hidden before InitNewQuests because it fills only inactive
    /// slots, and CheckRewards reads the slider value that MedalSliderInit has just set.
    /// </summary>
    public void Init()
    {
        DisableQuestCard();
        InitNewQuests();
        MedalSliderInit(0, false);
        CheckRewards();

    }

    public void InitNewQuests()
    {
        var newData = new QuestData();
        var firstQuests = new List<QuestData>();
        var secondQuests = new List<QuestData>();
        var thirdQuests = new List<QuestData>();
        for (var i = 0; i < missions.missions.Count; i++)
        {
            newData = new QuestData();
            newData.questName = missions.missions[i].eventName;
            newData.tittle = missions.missions[i].detail;
            newData.container = missions.missions[i].earned + "/" + missions.missions[i].amount;
            newData.gem = missions.missions[i].gemreward;
            newData.coin = missions.missions[i].coinReward;
            newData.medal = missions.missions[i].medalReward;
            newData.status = missions.missions[i].status;
            newData.chest = missions.missions[i].chestType;
            // Done missions go first, Idle second and every other status last, so completed quests
            // sit at the top of the list.
            if (newData.status == MissionStatus.Done)
                firstQuests.Add(newData);
            else if (newData.status == MissionStatus.Idle)
                secondQuests.Add(newData);
            else
                thirdQuests.Add(newData);
        }

        // Each quest goes into the first inactive card slot, and quests beyond the number of slots
        // are not shown. activeInHierarchy is false for every child while questCards itself is
        // inactive, so the parent must be active for the slots to fill in turn.
        for (var i1 = 0; i1 < firstQuests.Count; i1++)
        for (var i = 0; i < questCards.childCount; i++)
            if (!questCards.GetChild(i).gameObject.activeInHierarchy)
            {
                questCards.GetChild(i).GetComponent<QuestCard>().Init(firstQuests[i1], this, firstQuests[i1].chest);
                questCards.GetChild(i).gameObject.SetActive(true);
                break;
            }

        for (var j = 0; j < secondQuests.Count; j++)
        for (var i = 0; i < questCards.childCount; i++)
            if (!questCards.GetChild(i).gameObject.activeInHierarchy)
            {
                questCards.GetChild(i).GetComponent<QuestCard>().Init(secondQuests[j], this, secondQuests[j].chest);
                questCards.GetChild(i).gameObject.SetActive(true);
                break;
            }

        for (var z = 0; z < thirdQuests.Count; z++)
        for (var i = 0; i < questCards.childCount; i++)
            if (!questCards.GetChild(i).gameObject.activeInHierarchy)
            {
                questCards.GetChild(i).GetComponent<QuestCard>().Init(thirdQuests[z], this, thirdQuests[z].chest);
                questCards.GetChild(i).gameObject.SetActive(true);
                break;
            }
    }

    
    /// <summary>
    /// value is added to the saved medal total, and 100 medals map to a full bar of 1.0. Only the
    /// animated path saves the new total.
    /// </summary>
    public void MedalSliderInit(float value = 0, bool animated = true)
    {
        var medals = GameManager.instance.playerPrefsManager.GetFloatData(PlayerPrefsKeys.DailyMissionMedal) + value;

        var addition = 0.0f;
        if (!animated)
        {
            // Below 0.05 the fill and effect are hidden, and the slider value is left unchanged.
            if (medals < 0.05f)
            {
                sliderEffect.SetActive(false);
                medalRoad.fillRect.gameObject.SetActive(false);
                return;
            }
            medalRoad.value = medals / 100;
            medalRoad.fillRect.gameObject.SetActive(true);
            sliderEffect.SetActive(true);
        }
        else
        {
             // Example: 25 saved plus 30 earned gives 55, so the bar animates up to 0.55 and 55 is
             // saved.
             addition = medals / 100;
            StartCoroutine(SliderLoader(addition));
            GameManager.instance.playerPrefsManager.SetRawData(PlayerPrefsKeys.DailyMissionMedal, medals);
        } 
    }

    /// <summary>
    /// Raises the bar by 0.6 per second until it passes target, checking rewards on every step so
    /// each mark unlocks as it is crossed; going from 0.25 to 0.55 takes about half a second.
    /// </summary>
    private IEnumerator SliderLoader(float target)
    {
        var waiter = new WaitForEndOfFrame();
        medalRoad.fillRect.gameObject.SetActive(true);

        while (medalRoad.value <= target)
        {
            CheckRewards();
            if (medalRoad.value >= 0.05f)
            {
                sliderEffect.SetActive(true);
            }
            medalRoad.value += 0.6f * Time.deltaTime;
            yield return waiter;
        }
    }
    
    
    /// <summary>
    /// Each mark maps to a prefs flag. "F" means unclaimed, so that reward's animator and button
    /// are turned on; any other value shows the reward's second child instead. Rewards are only
    /// unlocked or marked here, never locked.
    /// </summary>
    private void CheckRewards()
    {
        
        var commonChestButton = commonChest.GetComponent<Button>();
        var gemButton = gem.GetComponent<Button>();
        var rareChestButton = rareChest.GetComponent<Button>();
        if (medalRoad.value >= 0.28f && PlayerPrefs.GetString("DailyQuestChest1", "F") == "F")
        {
            commonChest.enabled = true;
            commonChestButton.interactable = true;
        }
        else if (medalRoad.value >= 0.28f && PlayerPrefs.GetString("DailyQuestChest1", "F") != "F")
        {
            commonChest.transform.GetChild(1).gameObject.SetActive(true);
        }

        if (medalRoad.value >= 0.58f && PlayerPrefs.GetString("DailyQuestChest2", "F") == "F")
        {
            gem.enabled = true;
            gemButton.interactable = true;
        }
        else if (medalRoad.value >= 0.58f && PlayerPrefs.GetString("DailyQuestChest2", "F") != "F")
        {
            gem.transform.GetChild(1).gameObject.SetActive(true);
        }

        if (medalRoad.value >= 0.98f && PlayerPrefs.GetString("DailyQuestChest3", "F") == "F")
        {
            rareChest.enabled = true;
            rareChestButton.interactable = true;
        }
        else if (medalRoad.value >= 0.98f && PlayerPrefs.GetString("DailyQuestChest3", "F") != "F")
        {
            rareChest.transform.GetChild(1).gameObject.SetActive(true);
        }
    }

    private IEnumerator SliderLoaderToZero(float target)
    {
        var waiter = new WaitForEndOfFrame();
        var commonChestButton = commonChest.GetComponent<Button>();
        var gemButton = gem.GetComponent<Button>();
        var rareChestButton = rareChest.GetComponent<Button>();
        // Drains the bar at 0.7 per second and locks each reward once the value falls to its mark.
        while (medalRoad.value > 0)
        {
            if (medalRoad.value <= 0.28f)
            {
                commonChest.enabled = false;
                commonChestButton.interactable = false;
            }

            if (medalRoad.value <= 0.58f)
            {
                gem.enabled = false;
                gemButton.interactable = false;
            }

            if (medalRoad.value <= 0.98f)
            {
                rareChest.enabled = false;
                rareChestButton.interactable = false;
            }

            if (medalRoad.value >= 1 || medalRoad.value == 1)
            {
                sliderEffect.SetActive(true);
            }

            medalRoad.value -= 0.7f * Time.deltaTime;
            yield return waiter;
        }
    }


    /// <summary>
    /// Frees every slot so InitNewQuests can refill them.
    /// </summary>
    private void DisableQuestCard()
    {
        for (var i = 0; i < questCards.childCount; i++) questCards.GetChild(i).gameObject.SetActive(false);
    }
}
