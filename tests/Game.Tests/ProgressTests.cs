/*
 * Drives daily missions, the medal road, the trophy road, the leaderboard and post-match rewards
 * through the booted game. Setup writes PlayerPrefs values before boot through Menu or
 * BootWithRewards. Tests then mix UI clicks with direct reads of Prefs and PlayerPrefs. Event
 * skips gameplay and feeds a quest event straight to the quests checker. Missions reloads the
 * saved list on each read, so a changed copy has no effect until it is saved back with
 * SetDailyQuests.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Daily missions, the trophy road, the leaderboard, and the rewards and level-up after a match.</summary>
    public class ProgressTests : GameTest
    {
        /// <summary>
        /// Each read is a fresh load, so two reads in one assertion give separate objects.
        /// </summary>
        private static DailyQuestlistWrapper Missions => Prefs.GetDailyQuests();

        /// <summary>
        /// The character type defaults to Nyx, so only a mission bound to Nyx takes a default-type
        /// event.
        /// </summary>
        private static void Event(QuestsEvenetName name, int amount, CharacterName type = CharacterName.Nyx) =>
            GameManager.instance.questsEvent.CheckEvent(new QuestsEvent.EventData { EvenetName = name, EventType = type, amount = amount });

        private static bool Interactable(string name) => GameHost.Find(name).GetComponent<Button>().interactable;

        /// <summary>The menu of a player who has a name (the name box stops time until one is given).</summary>
        private static void Menu(Action prepare = null) => BootToMainMenu(() => { PlayerPrefs.SetString("PlayerName", "Tester"); prepare?.Invoke(); });

        /// <summary>Starts on a named player's save, with rewards pending from a match, and waits for the menu.</summary>
        private static void BootWithRewards(int xp, int coins, int trophies, Action prepare = null)
        {
            // The tutorial flag and name are saved before boot, so no name box stops time on the
            // way to the menu.
            Boot(() => { PlayerPrefs.SetInt("TutorialShown", 1); PlayerPrefs.SetString("PlayerName", "Tester"); prepare?.Invoke(); });
            // Rewards are set after boot but before the menu loads, where the tests expect them to
            // be applied.
            GameManager.instance.xpReward = xp;
            GameManager.instance.coinReward = coins;
            GameManager.instance.trophyReward = trophies;
            Assert.True(Engine.RunUntil(() => GameHost.Scene() == Scenes.MainMenu, 20));
            // The three seconds give the reward icons time to reach their counters before the
            // tests read them.
            GameHost.Wait(3);
        }

        [Fact]
        public void AFinishedMissionIsClaimedOnItsCard()
        {
            Menu();
            // Fifteen jumps meet the Jump mission's target, so only its card offers a claim; the
            // win card has no Claim1.
            Event(QuestsEvenetName.Jump, 15);
            Click("DailyMissionButton");
            Assert.Equal(5, Enumerable.Range(0, 5).Count(i => GameHost.Find("Quest" + i) != null));
            Assert.Equal("Jump 15 Times In A Game", TextOf("Title0"));
            Assert.StartsWith("Win", TextOf("Title1"));
            Assert.Equal("Play 10 Games", TextOf("Title2"));
            Assert.Equal("0/10", TextOf("Progress2"));
            Assert.False(GameHost.Find("Claim1"));

            // On a fresh save a claim adds 60 coins and 25 points on the 100-point medal road, and
            // the mission's status becomes Climbed.
            Click("Claim0");
            GameHost.Wait(1);
            Assert.Equal("60", TextOf("Coin"));
            Assert.Equal("25/100", TextOf("Mission"));
            Assert.True(GameHost.Find("Claimed0"));
            Assert.Equal(MissionStatus.Climbed, Missions.missions.Single(m => m.eventName == QuestsEvenetName.Jump).status);
            Assert.Equal(25f, Prefs.GetFloatData(PlayerPrefsKeys.DailyMissionMedal));
        }

        [Fact]
        public void EventsAdvanceOnlyTheirOwnUnclaimedMissionsUpToTheTarget()
        {
            // At 250 trophies the player is past the second arena's minimum of 200, which doubles
            // the coin rewards.
            Menu(() => PlayerPrefs.SetInt("Trophy", 250));
            DailyQuestlistWrapper created = Missions;
            Assert.Equal(new[] { QuestsEvenetName.WinGame, QuestsEvenetName.PlayGame, QuestsEvenetName.Goal, QuestsEvenetName.Jump, QuestsEvenetName.OpenChest },
                created.missions.Select(m => m.eventName));
            // Coins scale with the arena: the second arena pays 60 or 100 twice over.
            Assert.All(created.missions, m => Assert.Contains(m.coinReward, new[] { 120, 200 }));

            // Mission 0 is bound to Emma with a target of 1, and mission 1 is marked claimed; both
            // must be saved before the events can see them.
            var win = created.missions[0];
            win.eventType = CharacterName.Emma;
            win.amount = 1;
            created.missions[1].status = MissionStatus.Climbed;
            Prefs.SetDailyQuests(created);

            // A Nyx win misses the Emma mission, the claimed PlayGame mission does not move, and 8
            // goals fall short of the goal target.
            Event(QuestsEvenetName.WinGame, 1, CharacterName.Nyx);
            Event(QuestsEvenetName.PlayGame, 1);
            Event(QuestsEvenetName.Goal, 8);
            Assert.Equal(MissionStatus.InProgress, Missions.missions[0].status);
            Assert.Equal(0, Missions.missions[1].earned);
            Assert.Equal(MissionStatus.InProgress, Missions.missions[2].status);

            Event(QuestsEvenetName.WinGame, 1, CharacterName.Emma);
            // Thirty goals overshoot the target, but earned stops at amount; the Jump mission,
            // sent no event, stays at 0.
            Event(QuestsEvenetName.Goal, 30);
            Assert.Equal(MissionStatus.Done, Missions.missions[0].status);
            Assert.Equal(MissionStatus.Done, Missions.missions[2].status);
            Assert.Equal(Missions.missions[2].amount, Missions.missions[2].earned);
            Assert.Equal(0, Missions.missions[3].earned);
        }

        [Fact]
        public void TheMedalRoadGivesGemsAndAChestOnce()
        {
            Menu();
            // At 60 medal points the gem and common chest rewards can be claimed, but the rare
            // chest cannot.
            PlayerPrefs.SetFloat("DailyMissionMedal", 60);
            Click("DailyMissionButton");
            Assert.False(Interactable("RareChestReward"));

            Click("GemReward");
            GameHost.Wait(2);
            Assert.Equal(10, Prefs.GetIntData(PlayerPrefsKeys.Gem));
            Assert.Equal("10", TextOf("Gem"));

            Click("CommonChestReward");
            // The chest pays a random 90 to 110 coins and one drink.
            Assert.InRange(Prefs.GetIntData(PlayerPrefsKeys.Coin), 90, 110);
            Assert.Equal(1, Prefs.GetIntData(PlayerPrefsKeys.Drink));
            Assert.True(UnityEngine.Object.FindObjectOfType<ChestRewardPanel>());
            // One opening counts once, on the save and on its card.
            Assert.Equal(1, Missions.missions.Single(m => m.eventName == QuestsEvenetName.OpenChest).earned);
            Assert.Equal("1/3", TextOf("Progress4"));
            Assert.False(Interactable("CommonChestReward"));
            Assert.False(Interactable("GemReward"));
        }

        [Fact]
        public void ANewDayBringsNewMissionsAndANewMedalRoad()
        {
            Menu();
            DailyQuestlistWrapper old = Missions;
            // Every mission is claimed, the road is full, and the last refresh is set 25.5 hours
            // back, so opening the panel starts a new day.
            old.missions.ForEach(m => { m.status = MissionStatus.Climbed; m.earned = m.amount; });
            Prefs.SetDailyQuests(old);
            PlayerPrefs.SetFloat("DailyMissionMedal", 100);
            PlayerPrefs.SetString("DailyQuestChest1", "D");
            PlayerPrefs.SetString("DailyMission", DateTime.UtcNow.AddHours(-25.5).ToString());

            Click("DailyMissionButton");
            GameHost.Wait(1);
            Assert.All(Missions.missions, m => Assert.Equal((MissionStatus.InProgress, 0), (m.status, m.earned)));
            Assert.Equal(0f, Prefs.GetFloatData(PlayerPrefsKeys.DailyMissionMedal));
            // The new day puts the first chest value back to "F" and resets the medal points to 0.
            Assert.Equal("F", PlayerPrefs.GetString("DailyQuestChest1"));
            Assert.StartsWith("refresh in 23:", TextOf("RefreshTime"));
            Assert.False(GameHost.Find("Claimed0"));
        }

        [Fact]
        public void TheTrophyRoadShowsTheArenasAndGrantsAReachedCharacter()
        {
            // At 400 trophies the player is past the Emma reward at 350 but short of the one at
            // 700.
            Menu(() => PlayerPrefs.SetInt("Trophy", 400));
            Click("TrophyRoadButton");
            GameHost.Wait(8);
            Assert.Equal("400", TextOf("TrophyCount"));
            var arenas = UnityEngine.Object.FindObjectsOfType<TrophyRoadArena>().ToList();
            Assert.Equal(new[] { "Arena 1", "Arena 2", "Arena 3", "Arena 4", "Arena 5" },
                arenas.Select(a => a.Get<TMPro.TMP_Text>("counterText").text).OrderBy(t => t));
            Assert.Equal(new[] { 0, 200, 500, 900, 1400 }, arenas.Select(a => a.Get<TrophyRoadArenaScriptableObject>("arenaData").minimumTrophy).OrderBy(t => t));

            Click("ArenaInfo");
            Assert.True(GameHost.Find("ArenaInfoPanel"));
            Assert.Contains(TextOf("InfoArenaName"), arenas.Select(a => a.Get<TrophyRoadArenaScriptableObject>("arenaData").arenaName));

            var rewards = UnityEngine.Object.FindObjectsOfType<TrophyRoadReward>();
            TrophyRoadReward locked = rewards.Single(r => r.Get<TrophyRoadRewardData>("reward").reachedTrophyCount == 700), emma = rewards.Single(r => r.Get<TrophyRoadRewardData>("reward").reachedTrophyCount == 350);
            // A reward above the player's trophies does nothing, so Kirose stays unowned.
            locked.GetComponentInChildren<Button>().onClick.Invoke();
            Assert.Null(Prefs.GetCharacter(CharacterName.Kirose));
            emma.GetComponentInChildren<Button>().onClick.Invoke();
            GameHost.Wait(3);
            Assert.NotNull(Prefs.GetCharacter(CharacterName.Emma));
            Assert.Equal("Emma ( Default )", UnityEngine.Object.FindObjectOfType<UnlockNewSkin>().Get<TMPro.TMP_Text>("newSkinName").text);
        }

        [Fact]
        public void TheLeaderboardRanksThePlayerAmongTheArenasPlayers()
        {
            // At 120 trophies the player is in the first arena (0 to 199), so every other row
            // comes from that range.
            Menu(() => PlayerPrefs.SetInt("Trophy", 120));
            Click("LeaderboardButton");
            GameHost.Wait(0.1f);
            var rows = UnityEngine.Object.FindObjectsOfType<LeaderboardRecord>()
                .Select(r => (rank: int.Parse(r.Get<TMPro.TMP_Text>("rankText").text), name: r.Get<TMPro.TMP_Text>("playerNameText").text,
                    trophies: int.Parse(r.Get<TMPro.TMP_Text>("trophyText").text))).OrderBy(r => r.rank).ToList();
            Assert.Equal(Enumerable.Range(1, 100), rows.Select(r => r.rank));
            Assert.Equal(rows.Select(r => r.trophies).OrderByDescending(t => t), rows.Select(r => r.trophies));
            Assert.All(rows.Where(r => r.name != "Tester"), r => Assert.InRange(r.trophies, 0, 199));
            // The player ranks below every player with as many trophies.
            int rank = 1 + rows.Count(r => r.name != "Tester" && r.trophies >= 120);
            // For example, if 30 other players have 120 or more trophies, MyRank shows 31.
            Assert.Equal(rank.ToString(), TextOf("MyRank"));
            Assert.Equal("Tester", TextOf("MyName"));
            Assert.Equal("Training Camp", TextOf("ArenaTitle"));

            // The rank box scrolls the player's row (rows 100 high) to 100 under the top; off the top, Top shows and scrolls back.
            Assert.Null(GameHost.Find("Top"));
            Click("RankBox");
            GameHost.Wait(0.1f);
            // At rank 31 the records scroll to y = 3100.
            Assert.Equal(rank * 100, GameHost.Find("Records").GetComponent<RectTransform>().anchoredPosition.y);
            Click("Top");
            GameHost.Wait(0.1f);
            Assert.Equal(0, GameHost.Find("Records").GetComponent<RectTransform>().anchoredPosition.y);
            Assert.Null(GameHost.Find("Top"));
        }

        [Fact]
        public void RewardsAfterAMatchLevelThePlayerUp()
        {
            // Sixty XP passes level 1's threshold of 50, leaving 10 toward level 2's 90. Trophies
            // go 0 + 30 = 30, and 30 of the arena's 200 puts the slider at 0.15. The level-up pays
            // ceil(102.42) = 103 coins and ceil(1.1449) = 2 drinks.
            BootWithRewards(60, 40, 30);
            Assert.Equal("2", TextOf("Level"));
            Assert.Equal("10/90", TextOf("Xp"));
            Assert.Equal(30, Prefs.GetIntData(PlayerPrefsKeys.Trophy));
            // Level 2 grants ceil(100 + 2 * 1.1^2) coins and ceil(1.07^2) drinks.
            Assert.Equal(40 + 103, Prefs.GetIntData(PlayerPrefsKeys.Coin));
            Assert.Equal(2, Prefs.GetIntData(PlayerPrefsKeys.Drink));
            Assert.Equal("2", UnityEngine.Object.FindObjectOfType<LevelUpDialog>().Get<TMPro.TMP_Text>("level").text);
            Assert.Equal(0.15f, GameHost.Find("TrophySlider").GetComponent<Slider>().value, 3);
        }

        [Fact]
        public void RewardXpReachingTheThresholdLevelsUpAsItArrives()
        {
            // 54 XP fly in as six icons of 9; the last brings the total to the threshold.
            BootWithRewards(54, 0, 0);
            // Here 54 − 50 = 4 XP carry over into level 2.
            Assert.Equal("2", TextOf("Level"));
            Assert.Equal("4/90", TextOf("Xp"));
            Assert.Equal(4, Prefs.GetIntData(PlayerPrefsKeys.Xp));
        }

        [Fact]
        public void TheFlyingIconsBringTheWholeRewardToTheCounters()
        {
            // 20 and 41 split into six icons each; the last icon carries what the others leave.
            BootWithRewards(20, 41, 20);
            // Twenty XP stays under the threshold of 50, and 20 trophies out of 200 puts the
            // slider at 0.1.
            Assert.Equal("20/50", TextOf("Xp"));
            Assert.Equal("41", TextOf("Coin"));
            Assert.Equal(0.1f, GameHost.Find("TrophySlider").GetComponent<Slider>().value, 3);
        }

        [Fact]
        public void ASavePastTheThresholdLevelsUpOnTheMenusStart()
        {
            // Sixty saved XP levels up on the menu's start, paying the same 103 coins and 2 drinks
            // onto a zero balance.
            Menu(() => PlayerPrefs.SetInt("Xp", 60));
            Assert.Equal("2", TextOf("LevelUpLevel"));
            Assert.Equal("<sprite index=0> 103", TextOf("LevelUpCoins"));
            Assert.Equal((103, 2), (Prefs.GetIntData(PlayerPrefsKeys.Coin), Prefs.GetIntData(PlayerPrefsKeys.Drink)));
        }

        [Fact]
        public void AnUpgradeShortOfGemsCostsNothing()
        {
            Menu(() => { PlayerPrefs.SetInt("Coin", 100); PlayerPrefs.SetInt("Gem", 2); });
            LevelUpController levelUp = GameManager.instance.levelUpController;
            // The second argument asks for 5 gems against 2 held, so the call fails and charges
            // nothing; asking for 2 takes 50 coins and both gems.
            Assert.False(levelUp.CanUpdate(50, 5, 0));
            Assert.Equal((100, 2), (Prefs.GetIntData(PlayerPrefsKeys.Coin), Prefs.GetIntData(PlayerPrefsKeys.Gem)));
            Assert.True(levelUp.CanUpdate(50, 2, 0));
            Assert.Equal((50, 0), (Prefs.GetIntData(PlayerPrefsKeys.Coin), Prefs.GetIntData(PlayerPrefsKeys.Gem)));
        }

        [Fact]
        public void ALostMatchNeverTakesTrophiesBelowZero()
        {
            // Here 10 − 15 = −5 is clamped to 0, and the slider sits at its start.
            BootWithRewards(0, 0, -15, () => PlayerPrefs.SetInt("Trophy", 10));
            Assert.Equal(0, Prefs.GetIntData(PlayerPrefsKeys.Trophy));
            Assert.Equal(0f, GameHost.Find("TrophySlider").GetComponent<Slider>().value);
        }
    }
}
