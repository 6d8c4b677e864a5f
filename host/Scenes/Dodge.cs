// The Nakama dodge scene (GameConfiguration's "game"): the match controller and its remote-player
// prefab, the players' data and physics layers, the ball waves and their sync, the round clock,
// the map, the search and begin panels, and the ground the players stand on.
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Host
{
    public static partial class Scenes
    {
        public const int PlayerLayer = 8, BallLayer = 9, RebornLayer = 10;

        static partial void BuildDodgeScene()
        {
            Transform canvas = Canvas();
            GameObject search = Build.UI("SearchPanel", canvas);
            Build.Text("Searching", search.transform, "Searching for players");
            GameObject beginner = Build.UI("Beginner", canvas, false);
            Build.Text("GetReady", beginner.transform, "Dodge the balls!");
            GameObject result = Build.UI("ResultPanel", canvas, false);
            Build.Text("RoundOver", result.transform, "Round over");
            TextMeshProUGUI clock = Build.Text("Clock", canvas);

            var controller = Build.Obj("MultiplayerController").Add<MultiplayerController>();
            controller.NakamaConnection = Assets.Data<NakamaConnection>("NakamaConnection");
            controller.NetworkRemotePlayerPrefab = Engine.Asset(RemotePlayer);

            GameObject game = Build.Obj("Game");
            game.Add<GamePhysicsManager>().Set("ColliderLayer", BallLayer).Set("PlayerLayer", PlayerLayer).Set("RebornLayer", RebornLayer);
            game.Add<GamePlayersDataManager>().Set("initialHealth", 3)
                .Set("ColliderLayer", BallLayer).Set("PlayerLayer", PlayerLayer).Set("RebornLayer", RebornLayer);
            game.Add<MapManager>();
            game.Add<GameUIHandler>().Set("_beginner", beginner).Set("searchPanel", search);

            GameObject waves = Build.Obj("BallManager");
            var balls = waves.Add<BallManager>();
            waves.Add<BallNetworkLocalSync>();
            Engine.Asset(() =>
            {
                balls.ball = Ball("Ball");
                balls.windBall = Ball("WindBall");
                return balls.fireBall = Ball("FireBall");
            });
            balls.ballFloor = 1;
            balls.min = -14;
            balls.max = 14;
            balls.time = 5;
            balls.spawntime = 4;
            Build.Obj("RemoteBall").Add<BallNetworkRemoteSync>().Add<SpriteRenderer>().sprite = Assets.Sprite("ball");

            var session = Build.Obj("SessionManager").Add<SessionManager>().Set("timer", 60f);
            session.resultPanel = result;
            session.onActiveSession.AddPersistentListener(new UnityAction<string>(clock.SetText));
            session.onStepChange.AddPersistentListener(new UnityAction<float>(balls.SpeedUp));
            session.onSessionEnd.AddPersistentListener(new UnityAction(balls.StopMove));
            session.onSessionEnd.AddPersistentListener(new UnityAction<bool>(session.ActivateResultPanel), true);

            GameObject ground = Build.Obj("Ground");
            ground.transform.position = new Vector3(0, -0.5f, 0);
            ground.Add<BoxCollider2D>().size = new Vector2(40, 1);
        }

        /// <summary>Another session's player: the character (child 0) that the balls hit, and its label.</summary>
        private static GameObject RemotePlayer()
        {
            GameObject player = Build.Obj("RemotePlayer");
            player.Add<PlayerNetworkRemoteSync>();
            GameObject character = Build.Obj("Character", player.transform);
            character.layer = PlayerLayer;
            character.Add<Rigidbody2D>();
            character.Add<SpriteRenderer>().sprite = Assets.Sprite("character");
            character.Add<BoxCollider2D>().size = new Vector2(1, 2);
            character.Add<PlayerCollisionHandler>().Set("ColliderLayer", BallLayer);
            Build.Text("Opponent", player.transform, "Opponent");
            return player;
        }

        private static GameObject Ball(string name)
        {
            GameObject ball = Build.Obj(name);
            ball.layer = BallLayer;
            ball.Add<SpriteRenderer>().sprite = Assets.Sprite(name);
            ball.Add<CircleCollider2D>().isTrigger = true;
            ball.Add<LifeHandler>();
            return ball;
        }
    }
}
