// The GamePlayTutorial scene: the field (ground, edge walls, the hint triggers), the player with its
// ground and side sensors, the on-screen Left/Right/Jump buttons, the ball waves, the lives, clock
// and score labels, the hints and the GameplayToturialManger that runs them.
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Where the player stands (and respawns, TutorialPlayerCollisionHandler) and the ground's top.</summary>
        public const float TutorialPlayerY = -8.28f, TutorialGroundTop = -9.53f;

        /// <summary>
        /// Builds the scene in dependency order: field, hints and triggers, player, buttons, and
        /// then the TutorialManager object. That object's director is handed the hints, the ball,
        /// time and health components, and the player's input controller, all of which must already
        /// exist.
        /// </summary>
        static partial void BuildTutorialScene()
        {
            // Layer creates either name if it is missing, so both indices are valid before the
            // player, its sensors and the ball template are placed on them.
            int playerLayer = Layer("Player"), ballLayer = Layer("Ball");
            Transform canvas = Canvas();

            // The ground is 2 high and centred 1 below TutorialGroundTop, so its top edge lands
            // exactly there: -9.53 - 1 + 1 = -9.53. Its 48-unit width spans x from -24 to 24, the
            // same range as balls.min and balls.max.
            TutorialBlock("Ground", new Vector2(0, TutorialGroundTop - 1), new Vector2(48, 2));
            TutorialBlock("LeftWall", new Vector2(-20, 0), new Vector2(1, 40));
            TutorialBlock("RightWall", new Vector2(20, 0), new Vector2(1, 40));
            // The hints follow the triggers the player reaches: walk right, walk left, then jump.
            var hints = new[]
            {
                Build.Text("MoveRightHint", canvas, "Hold Right to walk to the right", false).gameObject,
                Build.Text("MoveLeftHint", canvas, "Now hold Left to walk back", false).gameObject,
                Build.Text("JumpHint", canvas, "Tap Jump to reach the block above", false).gameObject,
            };
            // Both walk triggers are 3 high and centred 1.5 above the ground top, so they stand on
            // the ground 8 units to either side of the player's start.
            TutorialHintTrigger("RightTrigger", new Vector2(8, TutorialGroundTop + 1.5f), new Vector2(1, 3));
            TutorialHintTrigger("LeftTrigger", new Vector2(-8, TutorialGroundTop + 1.5f), new Vector2(1, 3));
            // The jump trigger is a 38-unit bar whose underside sits at -3, which is 6.53 above
            // the ground top. It is almost as wide as the gap between the walls' inner faces at
            // ±19.5.
            TutorialHintTrigger("JumpTrigger", new Vector2(0, -2.5f), new Vector2(38, 1));

            // The player must exist before the director is wired, because the last step reads its
            // ToturialInputController.
            GameObject player = TutorialPlayer(playerLayer, ballLayer);
            foreach (string name in new[] { "Left", "Right", "Jump" }) TutorialButton(name, canvas);

            GameObject manager = Build.Obj("TutorialManager");
            var balls = manager.Add<TutorialBallManager>();
            // The ball template has a trigger circle and a kinematic body, so gravity does not
            // pull it. It sits on the ball layer, the one handed to the player's collision handler
            // as ColliderLayer.
            balls.ball = Engine.Asset(() =>
            {
                GameObject ball = Build.Obj("Ball");
                ball.layer = ballLayer;
                ball.Add<SpriteRenderer>();
                ball.Add<CircleCollider2D>().isTrigger = true;
                ball.Add<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                ball.Add<Ball>();
                ball.Add<LifeHandler>();
                return ball;
            });
            balls.ballSize = 1.6f;
            // ballFloor sits 0.2 below the player's standing height: -8.28 - 0.2 = -8.48.
            balls.ballFloor = TutorialPlayerY - 0.2f;
            balls.min = -24;
            balls.max = 24;
            balls.pausePosition = 7;
            balls.time = 6;
            balls.spawntime = 4;

            // The session clock and the score board's timer both start from 45. Each string the
            // time manager raises through onActiveSession is written to the SessionTime label.
            var time = manager.Add<TutorialTimeManager>().Set("timer", 45);
            time.onActiveSession.AddPersistentListener(new UnityAction<string>(Build.Text("SessionTime", canvas).SetText));
            var health = manager.Add<TutorialHealthManager>().Set("livesText", Build.Text("Lives", canvas));
            health.lives = 3;

            GameObject board = Build.UI("ScoreBoard", canvas);
            board.Add<ToturialScoreBoard>()
                .Set("leftGoal", Build.Text("LeftGoal", board.transform, "0"))
                .Set("rightGoal", Build.Text("RightGoal", board.transform, "0"))
                .Set("gameTimer", Build.Text("GameTimer", board.transform))
                .Set("goalEffectOnBoardLeft", Build.Obj("GoalEffectLeft", board.transform).Add<ParticleSystem>())
                .Set("goalEffectOnBoardRight", Build.Obj("GoalEffectRight", board.transform).Add<ParticleSystem>())
                .Set("timer", 45f);

            // The blocker ignores raycasts so the buttons keep working. It has to be in the scene,
            // because the director reaches it through TouchBlockerToturial.instance when the
            // tutorial ends.
            Image blocker = Build.Image("TouchBlockerToturial", canvas);
            blocker.raycastTarget = false;
            blocker.Add<TouchBlockerToturial>();

            // The director shows the hints in the array's order: right, left, then jump. It loads
            // mainMenuScene at the end.
            var director = manager.Add<GameplayToturialManger>()
                .Set("hints", hints).Set("ballManager", balls).Set("timeManager", time).Set("healthManager", health)
                .Set("mainMenuScene", MainMenu);
            director.playerInputController = player.GetComponent<ToturialInputController>();
        }

        /// <summary>The project's layer of that name, added to the layer list when missing.</summary>
        public static int Layer(string name)
        {
            // NameToLayer returns -1 for an unknown name. The name is then appended and looked up
            // again, so the new index is returned, and a repeated call finds the name without
            // appending it twice.
            if (LayerMask.NameToLayer(name) < 0) Physics2D.layerNames = Physics2D.layerNames.Append(name).ToArray();
            return LayerMask.NameToLayer(name);
        }

        /// <summary>
        /// The box is left solid and gets no rigidbody. CollideSensor counts only non-trigger
        /// colliders, so the ground and walls register on the player's sensors.
        /// </summary>
        private static GameObject TutorialBlock(string name, Vector2 position, Vector2 size)
        {
            GameObject go = Build.Obj(name);
            go.transform.position = position;
            go.Add<BoxCollider2D>().size = size;
            return go;
        }

        /// <summary>A block that the player runs or jumps into, which shows the next hint.</summary>
        private static void TutorialHintTrigger(string name, Vector2 position, Vector2 size) =>
            TutorialBlock(name, position, size).Add<ToturialTrigger>().Set("targetTag", "Player");

        /// <summary>The player: a BasicCharacter moved by ToturialMovement, with the ground sensor and then the side sensor as children.</summary>
        private static GameObject TutorialPlayer(int playerLayer, int ballLayer)
        {
            GameObject go = Build.Obj("Player");
            go.tag = "Player";
            go.layer = playerLayer;
            go.transform.position = new Vector3(0, TutorialPlayerY, 0);
            CreatCharacterScriptableObject data = Assets.Data<CharactersScriptableObject>("Characters").characters[0];
            go.Add<SkeletonMecanim>().skeletonDataAsset = data.characterAsset;
            var character = go.Add<BasicCharacter>();
            character.characterScriptableCharacterData = data;
            // The default and equipped weapon are one child copy of the character's weapon prefab;
            // a second, inactive copy becomes the power-up weapon.
            character.equippedWeapon = character.defaultWeapon = Object.Instantiate(data.myWeapon.gameObject, go.transform).GetComponent<Weapon>();
            GameObject powerUp = Object.Instantiate(data.myWeapon.gameObject, go.transform);
            powerUp.SetActive(false);
            character.powerUpWeapon = powerUp.GetComponent<Weapon>();
            var body = go.Add<Rigidbody2D>();
            body.gravityScale = 7;
            body.freezeRotation = true;
            // Half of the 2.5 height is 1.25, so a body at y -8.28 has its bottom at -9.53,
            // exactly TutorialGroundTop, and the player starts resting on the ground.
            go.Add<BoxCollider2D>().size = new Vector2(1.5f, 2.5f);
            go.Add<SpriteRenderer>();
            go.Add<Animator>();
            go.Add<NetworkPlayer>();
            go.Add<ToturialMovement>();
            go.Add<ToturialInputController>();
            go.Add<CharacterAnimController>();
            go.Add<TutorialPlayerCollisionHandler>().Set("PlayerLayer", playerLayer).Set("ColliderLayer", ballLayer);
            // Order matters: the first CollideSensor child is the ground sensor and the second is
            // the side sensor. The ground box sits at the body's bottom edge and is narrower than
            // it. The side box lies just past the right edge and spans local y -0.4 to 1.0, clear
            // of the bottom at -1.25.
            TutorialSensor("GroundSensor", go, new Vector2(0, -1.25f), new Vector2(1.2f, 0.3f));
            TutorialSensor("SideSensor", go, new Vector2(0.85f, 0.3f), new Vector2(0.3f, 1.4f));
            return go;
        }

        private static void TutorialSensor(string name, GameObject player, Vector2 position, Vector2 size)
        {
            GameObject go = Build.Obj(name, player.transform);
            go.layer = player.layer;
            go.transform.localPosition = position;
            var box = go.Add<BoxCollider2D>();
            box.isTrigger = true;
            box.size = size;
            go.Add<CollideSensor>();
        }

        /// <summary>An on-screen button, wired as its EventTrigger is: Left/Right move while held, Jump jumps on press.</summary>
        private static void TutorialButton(string name, Transform canvas)
        {
            GameObject go = Build.Image(name, canvas).gameObject;
            var button = go.Add<TutorialMyOnScreenMoveButton>();
            // Jump fires once on press. Left and Right start moving on press and call Stop on
            // release. Any name other than Jump or Left is wired as MoveRight.
            Build.OnPointer(go, EventTriggerType.PointerDown, name == "Jump" ? button.Jump : name == "Left" ? button.MoveLeft : button.MoveRight);
            if (name != "Jump") Build.OnPointer(go, EventTriggerType.PointerUp, button.Stop);
        }
    }
}
