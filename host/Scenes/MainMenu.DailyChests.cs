// The main menu's daily chest board: three rows of three chests (each chest: frame, opened visual,
// lock info with cost and key, and the flow arrow holding the chest's animator), the characters'
// key counts, the refresh countdown and the loading view; the board's chests are also the ones
// the badge helper (NotificationHelper) checks.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The countdown between two boards, in seconds: a day.</summary>
        public const int DailyChestTimeout = 24 * 60 * 60;

        static partial void BuildDailyChestPanel(Transform canvas)
        {
            GameObject go = Build.UI("DailyChestPanel", canvas, false);
            var board = go.Add<DailyChestPanelController>();
            Button open = Build.Button<bool>("DailyChests", canvas, go.SetActive, true);
            open.onClick.AddPersistentListener(new UnityEngine.Events.UnityAction(open.Add<DailyChestButton>().OnClickechestButton));
            Build.Button<bool>("CloseDailyChests", go.transform, go.SetActive, false);

            GameObject container = Build.UI("ChestContainer", go.transform);
            ChestCreator[] chests = Assets.Data<ShopDataScriptableObject>("ShopConfig").chests.chests;
            Chest[][] lines = Enumerable.Range(1, 3).Select(row =>
            {
                Transform line = Build.UI("Row" + row, container.transform).transform;
                return Enumerable.Range(1, 3).Select(column => DailyChest($"DailyChest{row}{column}", line, chests[column - 1])).ToArray();
            }).ToArray();

            board.chestRewardPanel = Menu.chestRewardPanel;
            board.Set("line1", lines[0]).Set("line2", lines[1]).Set("line3", lines[2])
                .Set("chestContainer", container).Set("loading", Build.Text("ChestsLoading", go.transform, "Loading...").gameObject)
                .Set("timerText", Build.LegacyText("RefreshTimer", go.transform)).Set("dailyChestTimeout", DailyChestTimeout)
                .Set("mainMenuController", Menu.ui)
                .Set("nyxKeys", Build.Text("NyxKeys", go.transform)).Set("emmaKeys", Build.Text("EmmaKeys", go.transform))
                .Set("tyronKeys", Build.Text("TyronKeys", go.transform)).Set("kiroseKeys", Build.Text("KiroseKeys", go.transform))
                .Set("pgdKeys", Build.Text("PGD1400Keys", go.transform));
            foreach (string sprite in new[] { "lockSprite", "unlockSprite", "goldFrame", "notReadyFram", "doneArrow", "readyArrow", "toDoArrow" })
                board.Set(sprite, Assets.Sprite(sprite));

            // The badges' helper checks these chests.
            Menu.notificationHelper.Set("line1", lines[0]).Set("line2", lines[1]).Set("line3", lines[2]);
        }

        /// <summary>A chest: child 0 the opened visual, child 1 the lock info (lock, cost, key), child 2 the flow arrow with the chest object.</summary>
        private static Chest DailyChest(string name, Transform parent, ChestCreator rewards)
        {
            Button b = Build.Button(name, parent);
            Build.Animator(b.gameObject);
            Build.Image("Opened", b.transform, false);
            Transform lockInfo = Build.UI("LockInfo", b.transform).transform;
            Build.Image("Lock", lockInfo);
            Build.Text("KeyCost", lockInfo);
            Build.Image("Key", lockInfo);
            Transform chestObject = Build.UI("ChestObject", Build.Image("Flow", b.transform).transform).transform;
            Build.Animator(chestObject.gameObject);
            var chest = b.Add<Chest>();
            chest.chestRewards = rewards;
            chest.lightMaskAnimator = Build.Animator(Build.UI("LightMask", chestObject).gameObject);
            return chest;
        }
    }
}
