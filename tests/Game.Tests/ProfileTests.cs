/*
 * Checks the profile store Prefs on the GameManager brought up by Boot. SetData adds to the stored
 * int or float and SetRawData replaces it. A fresh named profile owns only the first character
 * with its first skin. Each unlocked character gets its own first skin even when the current
 * character's skins are reordered.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The profile's save rules, on the persistent GameManager the splash brings up.</summary>
    public class ProfileTests : GameTest
    {
        [Fact]
        public void SetDataAddsToAnIntWhileSetRawDataOverwritesIt()
        {
            Boot();
            // Zeroing the coins first gives the sums below a known base: 0 + 5 + 3 = 8.
            Prefs.SetRawData(PlayerPrefsKeys.Coin, 0);
            Prefs.SetData(PlayerPrefsKeys.Coin, 5);
            Prefs.SetData(PlayerPrefsKeys.Coin, 3);
            Assert.Equal(8, Prefs.GetIntData(PlayerPrefsKeys.Coin));

            Prefs.SetRawData(PlayerPrefsKeys.Coin, 2);
            Assert.Equal(2, Prefs.GetIntData(PlayerPrefsKeys.Coin));
        }

        [Fact]
        public void SetDataAddsToAFloatAsToAnInt()
        {
            Boot();
            Prefs.SetRawData(PlayerPrefsKeys.DailyMissionMedal, 25f);
            Prefs.SetData(PlayerPrefsKeys.DailyMissionMedal, 10f);
            Assert.Equal(35f, Prefs.GetFloatData(PlayerPrefsKeys.DailyMissionMedal));

            // A key outside PlayerPrefsKeys adds the same way, 1.5 + 2 = 3.5, read back straight
            // from PlayerPrefs.
            Prefs.SetData("Speed", 1.5f);
            Prefs.SetData("Speed", 2f);
            Assert.Equal(3.5f, PlayerPrefs.GetFloat("Speed"));
        }

        [Fact]
        public void AFreshProfileOwnsTheFirstCharacterAndEachUnlockAddsItsOwnFirstSkin()
        {
            BootToMainMenu(() => PlayerPrefs.SetString("PlayerName", "Ann"));
            Assert.Equal(new[] { "Nyx" }, Prefs.GetCharacters().Select(c => c.character));
            Assert.Equal(new[] { "ch-0" }, Prefs.GetSkins(CharacterName.Nyx));

            // The current character's skins in another order: the others still get their own first skin.
            CreatCharacterScriptableObject nyx = GameManager.instance.currentCharacter;
            // Swapping Nyx's first two skins checks that each character's first skin comes from
            // that character's own list, not the current one.
            nyx.skins = new[] { nyx.skins[1], nyx.skins[0], nyx.skins[2] };
            GameHost.Key(KeyCode.F2);
            Click("UnlockCharacters");
            Assert.Equal(5, Prefs.GetCharacters().Count);
            Assert.Equal(new[] { "ch-0" }, Prefs.GetSkins(CharacterName.Emma));
        }
    }
}
