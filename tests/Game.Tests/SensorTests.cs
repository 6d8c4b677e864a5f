using Host;
using Xunit;

namespace Game.Tests
{
    /// <summary>A character's ground sensor on the engine's 2D physics, in the match scene.</summary>
    public class SensorTests : GameTest
    {
        [Fact]
        public void AGroundSensorTouchesGroundExceptWhileDisabled()
        {
            MatchTests.StartMatch(bot: false);
            CollideSensor sensor = Scenes.MatchScene.bot.groundCollideSensor;
            Assert.True(sensor.State(), "the bot does not stand on the ground");
            sensor.Disable(0.2f);
            Assert.False(sensor.State());
            GameHost.Wait(0.3f);
            Assert.True(sensor.State());
        }
    }
}
