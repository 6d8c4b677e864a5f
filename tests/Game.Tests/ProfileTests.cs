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
            Prefs.SetRawData(PlayerPrefsKeys.Coin, 0);
            Prefs.SetData(PlayerPrefsKeys.Coin, 5);
            Prefs.SetData(PlayerPrefsKeys.Coin, 3);
            Assert.Equal(8, Prefs.GetIntData(PlayerPrefsKeys.Coin));

            Prefs.SetRawData(PlayerPrefsKeys.Coin, 2);
            Assert.Equal(2, Prefs.GetIntData(PlayerPrefsKeys.Coin));
        }

        [Fact]
        public void AFloatKeyIsNotReadAsAnIntSoSetDataReplacesAFloat()
        {
            Boot();
            // SetData adds the stored value read as an int; a float key reads as the default there.
            Prefs.SetData(PlayerPrefsKeys.MusicVolume, 0.3f);
            Prefs.SetData(PlayerPrefsKeys.MusicVolume, 0.5f);
            Assert.Equal(0.5f, Prefs.GetFloatData(PlayerPrefsKeys.MusicVolume), 3);
            Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsKeys.MusicVolume.ToString(), 0));
        }

        [Fact]
        public void TheSaveOutlivesTheSession()
        {
            Boot();
            Prefs.SetData(PlayerPrefsKeys.Gem, 7);
            GameHost.Wait(0.1f);

            Boot();
            Assert.Equal(7, Prefs.GetIntData(PlayerPrefsKeys.Gem));
        }
    }
}
