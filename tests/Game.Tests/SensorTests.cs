using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game's sensors on the engine's 2D physics: a ball landing on a side, a character's feet.</summary>
    public class SensorTests : GameTest
    {
        private static GameObject Ground(Vector2 position, Vector2 size)
        {
            var ground = new GameObject("Ground") { tag = "Ground" };
            ground.transform.position = position;
            ground.AddComponent<BoxCollider2D>().size = size;
            return ground;
        }

        [Fact]
        public void ABallLandingOnASideSensorReportsThatSide()
        {
            Boot();
            int side = 0;
            ScoreManager.OnBallCollision.AddListener(s => side = s);
            var sensor = Ground(new Vector2(-5, 0), new Vector2(8, 1));
            sensor.GetComponent<BoxCollider2D>().isTrigger = true;
            sensor.AddComponent<BallCollideSensor>();

            var ball = new GameObject("Ball") { tag = "Ball" };
            ball.transform.position = new Vector3(-4, 5, 0);
            ball.AddComponent<CircleCollider2D>();
            ball.AddComponent<Rigidbody2D>();

            Assert.True(Engine.RunUntil(() => side != 0, 3));
            Assert.Equal(-1, side);
        }

        [Fact]
        public void AGroundSensorTouchesGroundExceptWhileDisabled()
        {
            Boot();
            Ground(Vector2.zero, new Vector2(20, 1));
            var body = new GameObject("Player");
            body.transform.position = new Vector3(0, 3, 0);
            body.AddComponent<Rigidbody2D>();
            body.AddComponent<BoxCollider2D>();
            var feet = new GameObject("GroundSensor");
            feet.transform.SetParent(body.transform, false);
            feet.transform.localPosition = new Vector3(0, -0.55f, 0);
            var trigger = feet.AddComponent<BoxCollider2D>();
            trigger.isTrigger = true;
            trigger.size = new Vector2(0.8f, 0.2f);
            var sensor = feet.AddComponent<CollideSensor>();

            Assert.False(sensor.State());
            Assert.True(Engine.RunUntil(sensor.State, 3), "the sensor never touched the ground");
            sensor.Disable(0.2f);
            Assert.False(sensor.State());
            GameHost.Wait(0.3f);
            Assert.True(sensor.State());
        }
    }
}
