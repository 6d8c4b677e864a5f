/*
 * Drives the shop through its UI from the main menu, then checks both the saved preferences and
 * the on-screen labels after each action. Most tests seed a player name and a gem count through
 * OpenShopWith before the menu comes up. They then click shop elements by name and read Gems,
 * Coins and Cards back from the save. Purchases are checked for their gem cost, their saved
 * rewards and the reveal panels that follow. The last test calls the chest creator directly, with
 * Unity's random generator seeded so its draws repeat on every run.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 8 and 9: the shop, its gem purchases, the chest and skin reveals, and gem packs bought with money.</summary>
    public class ShopTests : GameTest
    {
        /// <summary>
        /// Everything is written inside BootToMainMenu's callback, so the name and gems are saved
        /// before the menu reads them. The optional prepare step runs last, so it can add more save
        /// data on top, such as owning every skin.
        /// </summary>
        private static void OpenShopWith(int gems, Action prepare = null)
        {
            BootToMainMenu(() =>
            {
                PlayerPrefs.SetString("PlayerName", "Ann");
                PlayerPrefs.SetInt("Gem", gems);
                prepare?.Invoke();
            });
            Click("Shop");
        }

        private static int Gems => Prefs.GetIntData(PlayerPrefsKeys.Gem);
        private static int Coins => Prefs.GetIntData(PlayerPrefsKeys.Coin);
        /// <summary>
        /// Sums the saved cards of every CharacterName, so a chest's cards count wherever they
        /// landed: 5 to one character and 2 to another give 7.
        /// </summary>
        private static int Cards => Enum.GetNames(typeof(CharacterName)).Sum(n => Prefs.GetCharacterCardData(n));

        [Fact]
        public void ANewPlayerShortOfGemsIsSentToTheGemsAndSpendsNothing()
        {
            // Nothing is seeded here, so the player starts with 0 gems and names themselves
            // through the prompt.
            BootToMainMenu();
            Assert.Null(GameHost.Type("NameField", "Ann"));
            Click("SubmitName");
            Click("Shop");
            Click("ShopChest0");
            Assert.Equal("Common Chest", TextOf("ChestPopUpTitle"));
            Click("BuyChest");
            Assert.NotNull(GameHost.Find("NotEnoughResources"));
            Assert.Null(GameHost.Find("ChestRewardPanel"));
            Click("CloseNotEnough");
            Click("CoinPack0");
            Click("BuyCoins");
            Assert.NotNull(GameHost.Find("NotEnoughResources"));
            // The tuple checks gems, coins and cards in one comparison, which confirms that
            // neither refused purchase changed the save.
            Assert.Equal((0, 0, 0), (Gems, Coins, Cards));
            Assert.Equal("0", TextOf("Coin"));

            // GetGems closes the warning and scrolls the shop to the gem section, which sits near
            // the middle of the scroll range.
            Click("GetGems");
            GameHost.Wait(1);
            Assert.Null(GameHost.Find("NotEnoughResources"));
            Assert.InRange(GameHost.Find("Scroll").GetComponent<ScrollRect>().horizontalNormalizedPosition, 0.39f, 0.61f);
        }

        [Fact]
        public void TabsAndHeaderLinksScrollToTheirSectionAndTheSkinOfferCountsDown()
        {
            OpenShopWith(0);
            // The countdown runs to 30 days after the saved start of the skin offer, also while the shop rests.
            TimeSpan left = Prefs.GetShopSkinSectionDateTime().AddDays(30) - DateTime.UtcNow;
            GameHost.Wait(0.1f);
            // Only the day count is compared, because hours and seconds tick on between computing
            // left and reading the label. The "00" format pads the count to two digits, so 7 days
            // reads "07 Days ".
            Assert.StartsWith(left.Days.ToString("00") + " Days ", TextOf("SkinOfferTime"));
            Click("CoinsTab");
            GameHost.Wait(1);
            // The coins section lies at the far right of the scroll, past 0.75.
            Assert.True(GameHost.Find("Scroll").GetComponent<ScrollRect>().horizontalNormalizedPosition > 0.75f);
            Assert.Equal("Selected", GameHost.Find("CoinsTab").GetComponent<Animator>().currentState);
            Assert.Equal("Unselected", GameHost.Find("SkinsTab").GetComponent<Animator>().currentState);
            Click("CloseShop");
            // The header's AddGems reopens the shop at the gems section. The offer still shows the
            // same day count, so reopening does not restart the offer.
            Click("AddGems");
            GameHost.Wait(1);
            Assert.InRange(GameHost.Find("Scroll").GetComponent<ScrollRect>().horizontalNormalizedPosition, 0.39f, 0.61f);
            Assert.StartsWith(left.Days.ToString("00") + " Days ", TextOf("SkinOfferTime"));
        }

        [Fact]
        public void BuyingAChestSpendsItsGemsSavesItsRewardsAndRevealsThemToTheSummary()
        {
            OpenShopWith(100);
            Click("ShopChest0");
            Click("BuyChest");
            // Common: 5 cards to one character and 2 to another, 100 coins ± 10 %, one item, one drink.
            Assert.Equal(70, Gems);
            // 100 coins ± 10 % allows any total from 90 to 110.
            Assert.InRange(Coins, 90, 110);
            Assert.Equal(7, Cards);
            // The single item is either a shield or a goal blocker, each saved under its own key,
            // so the two counts together make 1.
            Assert.Equal(1, PlayerPrefs.GetInt("Shield", 0) + PlayerPrefs.GetInt("GoalBlocker", 0));
            Assert.Equal(1, Prefs.GetIntData(PlayerPrefsKeys.Drink));
            Assert.Equal("70", TextOf("Gem"));

            Assert.NotNull(GameHost.Find("ChestRewardPanel"));
            Transform result = GameHost.Find("ChestUI").transform.Find("RewardResult");
            // Each reward plays its clip and moves on by itself; a tap skips the rest to the summary.
            Assert.True(Engine.RunUntil(() => result.childCount == 2, 10));
            // Once the first rewards have played, the header shows the saved coin total.
            Assert.Equal(Coins.ToString(), TextOf("Coin"));
            for (int i = 0; i < 3; i++) Click("SkipChest");
            // The two played rewards and the three skipped ones make the five rewards of a Common
            // chest: two card groups, coins, an item and a drink.
            Assert.Equal(5, result.childCount);
            Assert.NotNull(GameHost.Find("RewardResultMessage"));
            // A tap on the summary closes the panel after a one-second wait.
            Click("SkipChest");
            GameHost.Wait(1);
            Assert.Null(GameHost.Find("ChestRewardPanel"));
        }

        [Fact]
        public void CoinsCostTheirGemsToTheLastGem()
        {
            // The Pile of Coins costs exactly 10 gems and gives 500 coins, so a price equal to the
            // whole balance is accepted and leaves 0 gems.
            OpenShopWith(10);
            Click("CoinPack0");
            Assert.Equal("Pile of Coins", TextOf("CoinsPopUpTitle"));
            Click("BuyCoins");
            Assert.Equal((0, 500), (Gems, Coins));
            Assert.Equal("500", TextOf("Coin"));
            Assert.Equal("Purchased!", TextOf("CoinsPurchased"));
            Assert.Null(GameHost.Find("NotEnoughResources"));
        }

        [Fact]
        public void AGemPackIsGrantedOnlyWhenTheStorePays()
        {
            OpenShopWith(0);
            Click("GemPack0");
            Assert.Equal("$.99", TextOf("GemsPopUpPrice"));
            // The store has not been told to pay, so no gems are granted, and the button stays
            // pressable for another try.
            Click("BuyGems");
            GameHost.Wait(0.1f);
            Assert.Equal(0, Gems);
            Assert.True(GameHost.Find("BuyGems").GetComponent<Button>().interactable);

            // After this the next purchase succeeds, and the $.99 pack adds 80 gems to 0.
            StandInStore.PayNextPurchase();
            Click("BuyGems");
            GameHost.Wait(0.1f);
            Assert.Equal(80, Gems);
            Assert.Equal("80", TextOf("Gem"));
            Assert.Equal("Purchased!", TextOf("GemsPopUpPrice"));
        }

        [Fact]
        public void EverySkinIsOwnedSoNoneCanBeBought()
        {
            OpenShopWith(500, OwnAll);
            // GameHost.Click returns a message for a button it cannot press, and that message is
            // checked here.
            Assert.Contains("not interactable", GameHost.Click("ShopSkin0"));
            Assert.Equal("Owned", TextOf("Owned"));
            Assert.Null(GameHost.Find("SkinPrice"));
        }

        [Fact]
        public void ASkinMissingFromTheSaveIsBoughtAndRevealed()
        {
            BootToMainMenu(() =>
            {
                PlayerPrefs.SetString("PlayerName", "Ann");
                PlayerPrefs.SetInt("Gem", 60);
                OwnAll();
            });
            // A save that owns every skin but Emma's Neon.
            PlayerPrefs.SetString("Skins", PlayerPrefs.GetString("Skins").Replace("\"Emma\",\"skins\":[\"ch-0\",\"ch-1\",", "\"Emma\",\"skins\":[\"ch-0\","));
            // Checks that the edit to the saved skins took effect before the shop reads it.
            Assert.DoesNotContain("ch-1", Prefs.GetSkins(CharacterName.Emma));
            Click("Shop");
            // Neon costs 50, so 60 gems leave the 10 checked after buying.
            Assert.Equal("50", TextOf("SkinPrice"));
            Click("ShopSkin0");
            Assert.Equal("EMMA (Emma Neon)", TextOf("SkinPopUpName"));
            Click("BuySkin");

            Assert.Equal(10, Gems);
            Assert.Contains("ch-1", Prefs.GetSkins(CharacterName.Emma));
            // The skin is owned now, so its shop slot can no longer be pressed.
            Assert.Contains("not interactable", GameHost.Click("ShopSkin0"));
            Assert.NotNull(GameHost.Find("NewSkinReveal"));
            // The camera zooms in while the reveal starts, and it has zoomed back out by the time
            // the skip button appears.
            Assert.Equal("ZoomIn", GameHost.Find("NewSkinCamera").GetComponent<Animator>().currentState);
            Assert.True(Engine.RunUntil(() => GameHost.Find("SkipNewSkin") != null, 5));
            Assert.Equal("Emma ( Emma Neon )", TextOf("NewSkinName"));
            Assert.Equal("ZoomOut", GameHost.Find("NewSkinCamera").GetComponent<Animator>().currentState);
            // Precision 0 compares the avatar's resting height to the whole number only.
            Assert.Equal(-93, GameHost.Find("NewSkinAvatar").transform.localPosition.y, 0);
            Click("SkipNewSkin");
            Assert.Null(GameHost.Find("NewSkinReveal"));
        }

        [Fact]
        public void ChestCardsGoToDistinctCharactersAndItemsAndCoinsFollowTheChest()
        {
            Boot();
            // A fixed seed makes the 30 rounds below draw the same cards every run.
            UnityEngine.Random.InitState(1);
            var characters = GameManager.instance.allCharactersData;
            ChestCreator[] chests = Assets.Data<ShopDataScriptableObject>("ShopConfig").chests.chests;
            var guaranteed = new System.Collections.Generic.HashSet<CharacterName>();
            var commonSecond = new System.Collections.Generic.HashSet<CharacterName>();
            for (int i = 0; i < 30; i++)
            {
                foreach (ChestCreator chest in chests)
                {
                    // Tyron is passed as the owned character, so he must get the guaranteed cards.
                    // The number of characters drawn is one more than the chest type's value; an
                    // Epic gives Tyron plus three more parts, which makes four.
                    var owned = chest.GetCharacterCard(characters, CharacterName.Tyron);
                    Assert.Equal(chest.guaranteedCharacterCards, owned[CharacterName.Tyron]);
                    Assert.Equal((int)chest.type + 1, owned.Count);
                    Assert.DoesNotContain(CharacterName.Defult, owned.Keys);
                    // Collects every character that Common gave its second, smaller share to
                    // across the rounds.
                    if (chest.type == chestType.Common) commonSecond.UnionWith(owned.Keys.Where(c => c != CharacterName.Tyron));
                    // Without an owned character, the guaranteed share goes to one of the drawn
                    // characters instead.
                    var drawn = chest.GetCharacterCard(characters);
                    Assert.Equal(owned.Count, drawn.Count);
                    Assert.Contains(chest.guaranteedCharacterCards, drawn.Values);
                    guaranteed.Add(drawn.First(c => c.Value == chest.guaranteedCharacterCards).Key);
                    Assert.Equal(chest.itemCount, chest.GetItems().Values.Sum());
                    // Coin is checked against the configured coin value read through Get, allowing
                    // ± 10 %.
                    Assert.InRange(chest.Coin, 0.9f * chest.Get<int>("coin"), 1.1f * chest.Get<int>("coin"));
                }
                // Epic splits three more parts of 3 or more cards that add up to its guaranteed cards.
                var epic = chests[2].GetCharacterCard(characters, CharacterName.Tyron).Where(c => c.Key != CharacterName.Tyron).ToList();
                Assert.Equal(chests[2].guaranteedCharacterCards, epic.Sum(c => c.Value));
                Assert.All(epic, c => Assert.True(c.Value >= 3));
            }
            // Any character, the first in the list too, may get the guaranteed or the other cards.
            Assert.Equal(5, guaranteed.Count);
            Assert.Contains(CharacterName.Nyx, commonSecond);
        }
    }
}
