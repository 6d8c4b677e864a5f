/*
 * Checks each character's energy, shown as a count out of 30. Play spends 5 or, when that is not
 * enough, opens an energy panel that refills with a drink or with gems. Energy also grows by one
 * point per regeneration interval. SetEnergy writes a character's record with a time backdated by
 * the given seconds, in the DateTime.ToBinary text form that the regeneration test parses back.
 * Each test starts from CharacterTests.Menu and then works on the saved records through Prefs.
 */
using System;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Energy per character: shown in the header, spent by Play, refilled over time, with a drink or with gems.</summary>
    public class EnergyTests : GameTest
    {
        /// <summary>
        /// The time is UtcNow minus secondsAgo, stored as the text of its ToBinary value.
        /// </summary>
        private static void SetEnergy(CharacterName character, int energy, double secondsAgo = 0) =>
            Prefs.SetEnergy(new CharacterEnergyData { characterName = character, energy = energy, time = DateTime.UtcNow.AddSeconds(-secondsAgo).ToBinary().ToString() });

        private static CharacterEnergyData Energy(CharacterName character) => Prefs.GetEnergy(character);

        [Fact]
        public void PlaySpendsEnergyOrOpensTheEnergyPanelWhichRefillsIt()
        {
            CharacterTests.Menu(() =>
            {
                PlayerPrefs.SetInt("Drink", 1);
                PlayerPrefs.SetInt("Gem", 10);
            });
            Assert.Equal("30/30", TextOf("Energy"));

            SetEnergy(CharacterName.Nyx, 3);
            // With 3 points, below the cost of 5, Play opens Nyx's energy panel instead of
            // searching and spends nothing.
            Click("Play");
            Assert.Equal("NYX", TextOf("EnergyCharacterName"));
            Assert.Equal(3, Energy(CharacterName.Nyx).energy);
            Assert.False(Scenes.Menu.searchingPanel.activeSelf);

            Click("UseDrink");
            // A drink adds 10 points: 3 becomes 13.
            Assert.Equal("13/30", TextOf("Energy"));
            Assert.Equal("13/30", TextOf("PanelEnergy"));
            Assert.Equal(0, Prefs.GetIntData(PlayerPrefsKeys.Drink));
            // With no drink left the button is not interactable, so the host's click returns that
            // message instead of null.
            Assert.Equal("UseDrink is not interactable", GameHost.Click("UseDrink"));

            Click("FillEnergy");
            Assert.Equal("Not enough gems: visit the shop", TextOf("ShopNotificationText"));
            Assert.Equal(13, Energy(CharacterName.Nyx).energy);
            Click("CloseShopNotification");
            Prefs.SetData(PlayerPrefsKeys.Gem, 10);
            Click("FillEnergy");
            Assert.Equal("30/30", TextOf("Energy"));
            // With 10 gems the fill reaches 30/30 and leaves 3, so it cost 7 here.
            Assert.Equal("3", TextOf("Gem"));
            Click("CloseEnergy");

            Click("Play");
            // At 30 points Play spends 5 and the searching panel opens within 3 s.
            Assert.Equal("25/30", TextOf("Energy"));
            Assert.True(Engine.RunUntil(() => Scenes.Menu.searchingPanel.activeSelf, 3));
            Assert.Equal(25, Energy(CharacterName.Nyx).energy);
        }

        [Fact]
        public void OnePointPerIntervalElapsedUpToTheCap()
        {
            CharacterTests.Menu();
            float interval = GameManager.instance.energyManager.regenerationTime;
            SetEnergy(CharacterName.Nyx, 10, 2 * interval + 100);
            SetEnergy(CharacterName.Emma, 29, 10 * interval);
            SetEnergy(CharacterName.Kirose, 10, interval - 60);
            // Nyx is two intervals and 100 s behind (10 + 2 = 12), Emma ten intervals behind but
            // capped at 30, Kirose less than one interval behind and unchanged; the 10 s wait lets
            // the regeneration run.
            GameHost.Wait(10);

            Assert.Equal(12, Energy(CharacterName.Nyx).energy);
            Assert.Equal("12/30", TextOf("Energy"));
            Assert.Equal(30, Energy(CharacterName.Emma).energy);
            Assert.Equal(10, Energy(CharacterName.Kirose).energy);
            // The part of an interval already run is kept for the next point.
            double due = (DateTime.FromBinary(long.Parse(Energy(CharacterName.Nyx).time)).AddSeconds(interval) - DateTime.UtcNow).TotalSeconds;
            // The leftover 100 s plus the 10 s waited still count toward the next point, which
            // falls due between interval − 110 and interval − 90 seconds from now.
            Assert.InRange(due, interval - 110, interval - 90);
        }

        [Fact]
        public void AMatchCostsFiveAndAFullCharactersClockStartsWithTheSpend()
        {
            CharacterTests.Menu();
            // Full for two hours: no refill is owed for that time.
            SetEnergy(CharacterName.Nyx, 30, 7200);
            // The menu's energy check and then the manager's status check, run directly, must
            // leave exactly 25: the cost of 5 taken from a full 30.
            Scenes.Menu.network.CheckEnergy();
            GameManager.instance.energyManager.CheckStatus();
            Assert.Equal(25, Energy(CharacterName.Nyx).energy);
        }
    }
}
