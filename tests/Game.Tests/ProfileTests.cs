using Host;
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
    }
}
