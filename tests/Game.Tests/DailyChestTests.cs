/*
 * Drives the main menu's daily chest board: nine chests named DailyChest with row and column
 * digits, a saved queue of five characters, keys for each character and a refresh countdown. The
 * helpers read state from the save (a chest's JSON state and target character, a character's keys)
 * and from the screen (key labels, and whether a chest's frame sprite is goldFrame). BoardWithKeys
 * opens the board once so its queue is drawn and saved, gives keys to the second and third
 * characters of that queue, and reopens it so the new counts are shown. Tests then click chests,
 * skip the reward reveal with FinishReveal and check keys, chest states, cards, coins and the
 * queue after the countdown runs out.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 10: the daily chest board, its keys, its chests and its refresh.</summary>
    public class DailyChestTests : GameTest
    {
        /// <summary>
        /// The first digit is the row and the second the column, as the target character checks
        /// below show.
        /// </summary>
        private static readonly string[] Board = { "DailyChest11", "DailyChest12", "DailyChest13", "DailyChest21", "DailyChest22", "DailyChest23", "DailyChest31", "DailyChest32", "DailyChest33" };

        /// <summary>
        /// Copied from the save on each read, so a value taken before a refresh keeps the old
        /// order.
        /// </summary>
        private static CharacterName[] Queue => Prefs.GetDailyChestCharacterQueue().queue.ToArray();
        /// <summary>
        /// Parses the chest's saved JSON; the states seen here are Lock and Taken.
        /// </summary>
        private static string StateOf(string chest) => JsonUtility.FromJson<Chest.ChestImportantData>(PlayerPrefs.GetString(chest)).State;
        /// <summary>
        /// A chest counts as openable when its Image shows the sprite named goldFrame; the chest
        /// must be active to be found.
        /// </summary>
        private static bool Ready(string chest) => GameHost.Find(chest).GetComponent<Image>().sprite.name == "goldFrame";
        private static int Keys(CharacterName c) => Prefs.GetCharacterKeyData(c.ToString());

        private static void OpenBoard()
        {
            Click("DailyChests");
            Assert.True(Engine.RunUntil(() => GameHost.Find("ChestContainer") != null, 3));
            GameHost.Wait(1.5f);
            // The timer must still read 23:59, so every opening of the board in these tests falls
            // within a minute of its refresh.
            Assert.StartsWith("Refresh in 23:59:", TextOf("RefreshTimer"));
        }

        /// <summary>Opens the board once (a first board refreshes at once), then gives keys and opens it again.</summary>
        private static CharacterName[] BoardWithKeys(int columnZeroKeys, int rowOneKeys)
        {
            // On a new save the first opening refreshes the board at once and saves the queue the
            // keys are then given to.
            BootToMainMenu(() => PlayerPrefs.SetString("PlayerName", "Ann"));
            OpenBoard();
            Click("CloseDailyChests");
            CharacterName[] queue = Queue;
            // queue[1] owns the chests of column 0 (11 and 31), and queue[2] owns the next chest
            // in row 1 (12).
            Prefs.SetCharacterKeyData(queue[1].ToString(), columnZeroKeys);
            Prefs.SetCharacterKeyData(queue[2].ToString(), rowOneKeys);
            OpenBoard();
            return queue;
        }

        private static void FinishReveal()
        {
            // Skips at most 20 times, 0.7 s apart, and fails if the reward panel is still open
            // after that.
            for (int i = 0; i < 20 && GameHost.Find("ChestRewardPanel") != null; i++)
            {
                Click("SkipChest");
                GameHost.Wait(0.7f);
            }
            Assert.Null(GameHost.Find("ChestRewardPanel"));
        }

        [Fact]
        public void AFreshBoardDrawsFiveCharactersAndWithoutKeysNoChestOpens()
        {
            BootToMainMenu();
            // Here the name is typed and submitted on screen instead of being written to the save.
            Assert.Null(GameHost.Type("NameField", "Ann"));
            Click("SubmitName");
            OpenBoard();

            CharacterName[] queue = Queue;
            // Five distinct characters are drawn, and Defult is never among them.
            Assert.Equal(5, queue.Distinct().Count());
            Assert.DoesNotContain(CharacterName.Defult, queue);
            Assert.Equal("0", TextOf("NyxKeys"));
            Assert.Equal("0", TextOf("PGD1400Keys"));
            Assert.All(Board, c => Assert.Equal("Lock", StateOf(c)));
            Assert.All(Board, c => Assert.False(Ready(c)));
            // Row 2 is the fifth character's, rows 1 and 3 share the second in column 0.
            Assert.Equal(queue[4].ToString(), JsonUtility.FromJson<Chest.ChestImportantData>(PlayerPrefs.GetString("DailyChest22")).TargetCharacter);
            Assert.Equal(queue[1].ToString(), JsonUtility.FromJson<Chest.ChestImportantData>(PlayerPrefs.GetString("DailyChest31")).TargetCharacter);

            // With no keys, a click opens no reward panel, leaves the chest locked and pays no
            // coins.
            Click("DailyChest11");
            GameHost.Wait(0.5f);
            Assert.Null(GameHost.Find("ChestRewardPanel"));
            Assert.Equal("Lock", StateOf("DailyChest11"));
            Assert.Equal(0, Prefs.GetIntData(PlayerPrefsKeys.Coin));
        }

        [Fact]
        public void AReadyChestOpensSpendsItsKeysGrantsItsRewardsAndReadiesTheNext()
        {
            // One key for queue[1] and five for queue[2].
            CharacterName[] queue = BoardWithKeys(1, 5);
            // The first chest of a row needs only keys; the next one also needs the one before it taken.
            Assert.True(Ready("DailyChest11"));
            Assert.True(Ready("DailyChest31"));
            Assert.False(Ready("DailyChest12"));
            // 12 waits for 11 to be taken, and 21 belongs to row 2's character, queue[4], who has
            // no keys.
            Assert.False(Ready("DailyChest21"));
            Assert.Equal("1", TextOf(queue[1] + "Keys"));
            // Tapped while locked, it still opens once unlocked in this visit.
            Click("DailyChest12");

            Click("DailyChest11");
            Assert.Equal("Taken", StateOf("DailyChest11"));
            // Opening 11 spends its single key, both in the save and on the label.
            Assert.Equal(0, Keys(queue[1]));
            Assert.Equal("0", TextOf(queue[1] + "Keys"));
            // Common: its character's 5 cards and 2 to another, 100 coins ± 10 %, one item, one drink.
            Assert.Equal(5, Prefs.GetCharacterCardData(queue[1].ToString()));
            // Seven cards in all across every character: the 5 of the chest's own character plus
            // the 2 given to another.
            Assert.Equal(7, Enum.GetNames(typeof(CharacterName)).Sum(n => Prefs.GetCharacterCardData(n)));
            // 100 coins ± 10 % gives the range 90 to 110.
            Assert.InRange(Prefs.GetIntData(PlayerPrefsKeys.Coin), 90, 110);
            // Exactly one item, either a shield or a goal blocker.
            Assert.Equal(1, PlayerPrefs.GetInt("Shield", 0) + PlayerPrefs.GetInt("GoalBlocker", 0));
            Assert.Equal(1, Prefs.GetIntData(PlayerPrefsKeys.Drink));
            Assert.NotNull(GameHost.Find("ChestRewardPanel"));
            FinishReveal();

            // Its keys spent, the same character's chest in row 3 locks; row 1 goes on.
            Assert.False(Ready("DailyChest31"));
            Click("DailyChest31");
            Assert.Null(GameHost.Find("ChestRewardPanel"));
            // With 11 taken and queue[2] holding 5 keys, chest 12 is now ready.
            Assert.True(Ready("DailyChest12"));
            Click("DailyChest12");
            // Chest 12 spends 2 of queue[2]'s 5 keys and adds 16 cards to the earlier 7, 23 in
            // all.
            Assert.Equal(3, Keys(queue[2]));
            Assert.Equal("Taken", StateOf("DailyChest12"));
            Assert.Equal(7 + 16, Enum.GetNames(typeof(CharacterName)).Sum(n => Prefs.GetCharacterCardData(n)));
        }

        [Fact]
        public void AChestWithoutItsKeysStaysLockedOnTheNextVisit()
        {
            CharacterName[] queue = BoardWithKeys(1, 0);
            Click("DailyChest11");
            FinishReveal();
            Click("CloseDailyChests");
            OpenBoard();
            Assert.False(Ready("DailyChest31"));
            Click("DailyChest31");
            // Reopening the board does not bring back the spent key: the click changes neither the
            // keys nor the lock.
            Assert.Equal((0, "Lock"), (Keys(queue[1]), StateOf("DailyChest31")));
        }

        [Fact]
        public void KeysLeftAfterAChestStillOpenTheSameCharactersChestInAnotherRow()
        {
            CharacterName[] queue = BoardWithKeys(2, 0);
            Click("DailyChest11");
            FinishReveal();
            // Two keys minus the one chest 11 spent leaves one, enough for chest 31.
            Assert.Equal("1", TextOf(queue[1] + "Keys"));
            Assert.True(Ready("DailyChest31"));
            Click("DailyChest31");
            Assert.Equal((0, "Taken"), (Keys(queue[1]), StateOf("DailyChest31")));
        }

        [Fact]
        public void WhenTheCountdownEndsTheBoardTurnsToTheNextCharactersAndLocksAgain()
        {
            CharacterName[] queue = BoardWithKeys(1, 0);
            Click("DailyChest11");
            FinishReveal();
            Click("CloseDailyChests");
            var saved = Prefs.GetDailyChestCharacterQueue();
            saved.timeStamp = DateTime.UtcNow.AddDays(-2).ToString();
            // The queue's timestamp is moved two days back and written under its save key, so the
            // next opening finds the countdown over.
            PlayerPrefs.SetString("DailyChestCharacterQueue", JsonUtility.ToJson(saved));

            OpenBoard();
            // The queue rotates by one: [a, b, c, d, e] becomes [b, c, d, e, a].
            Assert.Equal(queue.Skip(1).Append(queue[0]), Queue);
            Assert.Equal("Lock", StateOf("DailyChest11"));
            // Chest 11 is locked again and now targets the old queue[2], which is the new
            // queue[1].
            Assert.Equal(queue[2].ToString(), JsonUtility.FromJson<Chest.ChestImportantData>(PlayerPrefs.GetString("DailyChest11")).TargetCharacter);
        }
    }
}
