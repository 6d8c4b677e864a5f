// The main menu's progress panels: the daily missions (quest cards and the medal road), the trophy
// road with its arena info, and the leaderboard.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// None of these three builders reads anything another one builds here.
        /// </summary>
        static partial void BuildProgressPanels(Transform canvas)
        {
            BuildDailyMissions(canvas);
            BuildTrophyRoad(canvas);
            BuildLeaderboard(canvas);
        }

        #region Daily missions

        /// <summary>
        /// The mission controller and the reward handler share the panel and are handed the same
        /// three medal-road Animators, so both refer to the same reward buttons.
        /// </summary>
        private static void BuildDailyMissions(Transform canvas)
        {
            GameObject panel = Panel("DailyMissionPanel", canvas, "DailyMissionButton", "CloseDailyMission");
            var missions = panel.Add<DailyMissionUIController>();
            var reward = panel.Add<DailyQuestReward>();
            Transform cards = Build.UI("QuestCards", panel.transform).transform;
            // Five cards, Quest0 to Quest4, each starting inactive, under QuestCards, which
            // becomes the controller's questCards.
            for (int i = 0; i < 5; i++) QuestCard(cards, i.ToString());

            Slider road = Build.Slider("MedalRoad", panel.transform);
            // Each chest asset goes both to the button's OpenChest argument and to MedalReward, so
            // the click and the button's Chest refer to the same ChestCreator.
            ChestCreator common = Assets.Data<ChestCreator>("DailyQuestCommonChest"), rare = Assets.Data<ChestCreator>("DailyQuestRareChest");
            Animator commonChest = MedalReward(Build.Button<ChestCreator>("CommonChestReward", road.transform, reward.OpenChest, common), common);
            // The gem reward passes 10 to TakeGem on click and gives MedalReward no chest, so it
            // gets no Chest component.
            Animator gem = MedalReward(Build.Button<int>("GemReward", road.transform, reward.TakeGem, 10), null);
            Animator rareChest = MedalReward(Build.Button<ChestCreator>("RareChestReward", road.transform, reward.OpenChest, rare), rare);

            missions.questCards = cards;
            missions.mainMenu = Menu.ui;
            missions.Set("remindTime", Build.LegacyText("RefreshTime", panel.transform)).Set("medalRoad", road)
                .Set("sliderEffect", Build.UI("MedalEffect", road.transform)).Set("commonChest", commonChest)
                .Set("gem", gem).Set("rareChest", rareChest);
            // The flying gem is a separate prefab with no parent. GemTarget, GemPath1 and GemPath2
            // are empty points on the panel, passed as its three targets.
            reward.Set("chestRewardPanel", Menu.chestRewardPanel)
                .Set("commonChest", commonChest).Set("rareChest", rareChest).Set("gemAnimator", gem)
                .Set("gem", Engine.Asset(() => Build.Image("FlyingGem", null).gameObject))
                .Set("target", Build.UI("GemTarget", panel.transform).transform)
                .Set("secondTarget", Build.UI("GemPath1", panel.transform).transform)
                .Set("thirdTarget", Build.UI("GemPath2", panel.transform).transform);
        }

        /// <summary>A quest card: its texts, the rewards before and after completion, and the claim button.</summary>
        private static void QuestCard(Transform cards, string n)
        {
            // Built inactive; the card's background field is this card object itself.
            Transform card = Build.UI("Quest" + n, cards, false).transform;
            // Rewards and Pending start visible and Claimed starts hidden. Pending holds the
            // not-complete reward texts and Claimed holds the claimed medal text.
            GameObject rewards = Build.UI("Rewards" + n, card), pending = Build.UI("Pending" + n, card), claimed = Build.UI("Claimed" + n, card, false);
            Button claim = Build.Button("Claim" + n, card);
            // The string keys are QuestCard field names, kept with their spellings as they stand,
            // such as tittle and climedMedal; btnImageSourcce is the claim button's own Image.
            card.gameObject.Add<QuestCard>().Set("tittle", Build.Text("Title" + n, card)).Set("container", Build.Text("Progress" + n, card))
                .Set("gem", Build.Text("Gem" + n, rewards.transform)).Set("coin", Build.Text("Coin" + n, rewards.transform))
                .Set("medal", Build.Text("Medal" + n, rewards.transform)).Set("rewards_notComplete", pending)
                .Set("gem_notComplete", Build.Text("PendingGem" + n, pending.transform))
                .Set("coin_notComplete", Build.Text("PendingCoin" + n, pending.transform))
                .Set("medal_notComplete", Build.Text("PendingMedal" + n, pending.transform))
                .Set("climedMedal", Build.Text("ClaimedMedal" + n, claimed.transform)).Set("background", card.gameObject)
                .Set("simple", Assets.Sprite("quest-simple")).Set("done", Assets.Sprite("quest-done")).Set("claim", Assets.Sprite("quest-claim"))
                .Set("bgSource", Build.Image("QuestBackground" + n, card)).Set("btnTXT", Build.Text("ClaimText" + n, claim.transform))
                .Set("btnImageSourcce", claim.GetComponent<Image>()).Set("climeSprite", Assets.Sprite("claim"))
                .Set("goSprite", Assets.Sprite("go")).Set("reward", rewards).Set("climed", claimed).Set("action", claim)
                .Set("lighting", Build.UI("Lighting" + n, card));
        }

        /// <summary>A medal-road reward: child 1 is its claimed mark; a chest reward also carries its locked Chest.</summary>
        private static Animator MedalReward(Button button, ChestCreator chest)
        {
            // Icon is created first and Taken second, the claimed mark the summary places at child
            // 1; Taken starts hidden.
            Build.Image("Icon", button.transform);
            Build.Image("Taken", button.transform, false);
            // Only the chest rewards pass a ChestCreator; the gem passes null and stays a plain
            // button.
            if (chest != null)
            {
                var c = button.gameObject.Add<Chest>();
                c.chestRewards = chest;
                // The chest starts locked, and its light mask Animator sits on a LightMask child,
                // separate from the button's own Animator returned below.
                c.state = ChestState.Lock;
                c.lightMaskAnimator = Build.UI("LightMask", button.transform).Add<Animator>();
            }
            // The returned Animator is on the button object, and it is what the mission controller
            // and the reward handler receive.
            return button.gameObject.Add<Animator>();
        }

        #endregion

        #region Trophy road

        private static void BuildTrophyRoad(Transform canvas)
        {
            GameObject panel = Build.UI("TrophyRoadPanel", canvas, false);
            var road = panel.Add<TrophyRoadManager>();
            // The open button both shows the panel and calls road.Open, the second as an added
            // listener; closing only hides the panel.
            Button open = Build.Button<bool>("TrophyRoadButton", canvas, panel.SetActive, true);
            open.onClick.AddPersistentListener(new UnityEngine.Events.UnityAction(road.Open));
            Build.Button<bool>("CloseTrophyRoad", panel.transform, panel.SetActive, false);

            var scroll = Build.UI("TrophyRoadScroll", panel.transform).Add<ScrollRect>();
            // The cast needs the content object's transform to be a RectTransform; otherwise it
            // throws InvalidCastException.
            scroll.content = (RectTransform)Build.UI("TrophyRoadContent", scroll.transform).transform;
            Slider bar = Build.Slider("TrophyBar", scroll.content);
            // Whole numbers make the bar snap to integers, so a value of 12.7 shows as 13.
            bar.wholeNumbers = true;

            // The arena info panel starts hidden and has its own close button; its ArenaInfoPanel
            // component is handed to the road manager.
            GameObject info = Build.UI("ArenaInfoPanel", panel.transform, false);
            info.Add<ArenaInfoPanel>().Set("arenaNameText", Build.Text("InfoArenaName", info.transform))
                .Set("victoryCoinsText", Build.Text("InfoVictoryCoins", info.transform))
                .Set("extraCoinsText", Build.Text("InfoExtraCoins", info.transform));
            Build.Button<bool>("CloseArenaInfo", info.transform, info.SetActive, false);

            road.Set("trophyRoadArena", TrophyRoadArenaPrefab()).Set("scroll", scroll).Set("progressBar", bar)
                .Set("progressText", Build.Text("TrophyCount", panel.transform)).Set("arenaInfoPanel", info.GetComponent<ArenaInfoPanel>());
        }

        /// <summary>
        /// The arena's info button calls its OpenInfoPanel. Its rewardPrefab is a card built as a
        /// separate root, not under the arena, and its itemsParent is the RoadRewards child.
        /// </summary>
        private static TrophyRoadArena TrophyRoadArenaPrefab() => Engine.Asset(() =>
        {
            GameObject go = Build.UI("RoadArena");
            var arena = go.Add<TrophyRoadArena>();
            Build.Button("ArenaInfo", go.transform, arena.OpenInfoPanel);
            GameObject reward = Build.UI("RoadReward");
            var card = reward.Add<TrophyRoadReward>();
            Build.Button("RewardCard", reward.transform, card.OnSelect);
            // lockedTint is gray, and the locked, unlocked and claimed sprites are all given for
            // stateImage.
            card.Set("image", Build.Image("RewardCharacter", reward.transform))
                .Set("trophyText", Build.Text("RewardTrophies", reward.transform))
                .Set("stateImage", Build.Image("RewardState", reward.transform)).Set("lockedSprite", Assets.Sprite("reward-locked"))
                .Set("unlockedSprite", Assets.Sprite("reward-unlocked")).Set("claimedSprite", Assets.Sprite("reward-claimed"))
                .Set("lockedTint", Color.gray);
            return arena.Set("nameText", Build.Text("RoadArenaName", go.transform)).Set("counterText", Build.Text("RoadArenaNumber", go.transform))
                .Set("image", Build.Image("RoadArenaIcon", go.transform)).Set("rewardPrefab", card)
                .Set("itemsParent", Build.UI("RoadRewards", go.transform).transform);
        });

        #endregion

        #region Leaderboard

        private static void BuildLeaderboard(Transform canvas)
        {
            // The leaderboard manager gets its own object under the canvas, apart from the panel.
            Build.UI("LeaderBoardManager", canvas).Add<LeaderBoardManager>();
            GameObject panel = Panel("LeaderboardPanel", canvas, "LeaderboardButton", "CloseLeaderboard");
            var board = panel.Add<Leaderboard>();
            var scroll = Build.UI("LeaderboardScroll", panel.transform).Add<ScrollRect>();
            scroll.content = (RectTransform)Build.UI("Records", scroll.transform).transform;
            scroll.content.gameObject.Add<VerticalLayoutGroup>();
            // The lambda drops the scroll position, so every change of position calls
            // OnScrollViewChanged with no arguments.
            scroll.onValueChanged.AddPersistentListener(new UnityEngine.Events.UnityAction<Vector2>(_ => board.OnScrollViewChanged()));
            // The rank box holds the player's own rank, name, trophies and icon; clicking it calls
            // OnCurrentRankSelected.
            Button rankBox = Build.Button("RankBox", panel.transform, board.OnCurrentRankSelected);
            ((RectTransform)rankBox.transform).anchoredPosition = new Vector2(0, 10);
            // The container is Records, whose VerticalLayoutGroup stacks its children.
            board.Set("recordReference", LeaderboardRecordPrefab()).Set("container", scroll.content).Set("scrollRect", scroll)
                .Set("banner", Build.Image("ArenaBanner", panel.transform)).Set("arenaTitleText", Build.Text("ArenaTitle", panel.transform))
                .Set("topButton", Build.Button("Top", panel.transform, board.MoveToTop, false).gameObject)
                .Set("playerRankText", Build.Text("MyRank", rankBox.transform)).Set("playerNameText", Build.Text("MyName", rankBox.transform))
                .Set("playerTrophyText", Build.Text("MyTrophies", rankBox.transform)).Set("playerIcon", Build.Image("MyIcon", rankBox.transform))
                .Set("rankBoxTransform", rankBox.transform).Set("selectedRankScrollOffset", 100f);
        }

        /// <summary>
        /// A record's backgroundImage is the Image on the record root itself, while
        /// rankBackgroundImage is on a child.
        /// </summary>
        private static LeaderboardRecord LeaderboardRecordPrefab() => Engine.Asset(() =>
        {
            GameObject go = Build.UI("Record");
            return go.Add<LeaderboardRecord>().Set("rankText", Build.Text("Rank", go.transform)).Set("iconImage", Build.Image("RecordIcon", go.transform))
                .Set("playerNameText", Build.Text("RecordName", go.transform)).Set("trophyText", Build.Text("RecordTrophies", go.transform))
                .Set("backgroundImage", go.Add<Image>()).Set("rankBackgroundImage", Build.Image("RankBackground", go.transform))
                .Set("playerSprite", Assets.Sprite("record-player"));
        });

        #endregion

    }
}
