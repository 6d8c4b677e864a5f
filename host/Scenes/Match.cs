// The NewGame scene: the field (ground and walls tagged Ground, a ball sensor over each half), the
// ball, the bot, the spawner of the player's character, the camera rig whose Animator states pick
// the live virtual camera, the match music, and the match UI (scoreboard, intro, controls, items,
// result panel).
using System.Linq;
using Cinemachine;
using Spine.Unity;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The length of the intro clip, whose end starts the match; the end zoom's camera states.</summary>
        public const float IntroClipLength = 3f;
        /// <summary>
        /// The ground's top surface sits at this height, and the field is laid out from it: the
        /// ground box is centred one unit lower and is two tall, so it spans -10 to -8; the ball
        /// starts at -7.5 with radius 0.5, and the characters at -6.5 with bodies three tall, so
        /// each rests with its lowest point at -8.
        /// </summary>
        public const float GroundTop = -8f;
        /// <summary>
        /// Each name becomes an Animator state, a child object named name plus "Camera", and the
        /// hash "Base Layer." plus name; index 0 is the default state and the camera that reports
        /// the end of its blend.
        /// </summary>
        public static readonly string[] CameraStates = { "Start", "Mide", "Right", "Left" };
        /// <summary>The characters' sensors and the bullets are on layers that do not meet, as the project's physics settings keep them.</summary>
        public const int SensorLayer = 20, BulletLayer = 21;

        /// <summary>The match's shared objects, which the parts of its builder wire to.</summary>
        public static class MatchScene
        {
            /// <summary>
            /// Set in BuildMatchScene before BuildMatchUI, which builds the match UI under it.
            /// </summary>
            public static Transform canvas;
            /// <summary>
            /// Set by BuildField; BuildBot reads it, so the field must be built before the bot.
            /// </summary>
            public static Ball ball;
            /// <summary>
            /// Set by BuildMatchUI; BuildCameraRig wires to it, so the rig must come after the UI.
            /// </summary>
            public static UIManager ui;
            /// <summary>
            /// Set by BuildBot.
            /// </summary>
            public static Character bot;
            public static GameObject leftBlocker, rightBlocker, stick, moveButtons;
        }

        /// <summary>
        /// The order of these steps matters: the ball exists before the bot aims at it, and the
        /// UIManager exists before the camera rig wires its end zoom.
        /// </summary>
        static partial void BuildMatchScene()
        {
            // The persistent GameManager's inspector holds the bot's character, skin and name.
            GameManager gm = GameManager.instance;
            // The bot takes the first character's data and its skin keyed "ch-1"; First throws
            // when that character has no such skin.
            CreatCharacterScriptableObject opponent = gm.allCharactersData.characters[0];
            CharacterSkin skin = opponent.skins.First(s => s.skinKey == "ch-1");
            gm.opponentCharacter = opponent;
            // The skin view model copies the names straight from the chosen skin, so the bot's
            // skin and the one shown for the opponent match.
            gm.OpponentSkinDetails = new CharacterSkinViewModel { skinName = skin.skinName, mainSkinKey = skin.skinKey, alternativeSkinKey = skin.alternativeSkinKey };
            gm.opponentName = "Rival";

            // Makes the two layers ignore each other here, so bullets pass through the characters'
            // sensors instead of setting them off.
            Physics2D.IgnoreLayerCollision(SensorLayer, BulletLayer);
            Build.Obj("ScoreManager").Add<ScoreManager>();
            Build.Obj("GameplayMusic").Add<GameplayMusic>().music = Assets.Clip("match-music", 60);
            BuildField();
            BuildGoalBlockers();
            BuildBot(opponent, skin.skinKey);
            GameObject spawner = Build.Obj("NetworkGameSceneManager");
            spawner.Add<NetworkObject>();
            // The player prefab is built from the GameManager's current character and skin as they
            // are when the scene is built.
            spawner.Add<NetworkGameSceneManager>().Set("playerPrefab", PlayerPrefab(gm.currentCharacter, gm.currentSkinKey));
            MatchScene.canvas = Canvas();
            BuildMatchUI(MatchScene.canvas);
            // After BuildMatchUI, because the rig wires the end of its zoom to MatchScene.ui.
            BuildCameraRig();
            BuildSettingsPanel(MatchScene.canvas);
        }

        /// <summary>
        /// Places a box collider at a position local to its parent; by default it is a solid,
        /// untagged collider, and trigger makes it a sensor instead.
        /// </summary>
        private static GameObject Box(string name, Transform parent, Vector2 position, Vector2 size, string tag = "Untagged", bool trigger = false)
        {
            GameObject go = Build.Obj(name, parent);
            go.tag = tag;
            go.transform.localPosition = position;
            var box = go.Add<BoxCollider2D>();
            box.size = size;
            box.isTrigger = trigger;
            return go;
        }

        /// <summary>The ground and walls the ball bounces on, the ball sensors, and the ball resting at the centre line.</summary>
        private static void BuildField()
        {
            Transform field = Build.Obj("Field").transform;
            // Forty-six wide, from -23 to 23, so it reaches under both walls, which are two wide
            // and centred at x -22 and 22.
            Box("Ground", field, new Vector2(0, GroundTop - 1), new Vector2(46, 2), "Ground");
            Box("LeftWall", field, new Vector2(-22, 5), new Vector2(2, 30), "Ground");
            Box("RightWall", field, new Vector2(22, 5), new Vector2(2, 30), "Ground");
            // Above the height the elemental rain starts from (ElementalReleaser drops it from y 23).
            Box("Ceiling", field, new Vector2(0, 25), new Vector2(46, 2), "Ground");
            // The ball sensors reach just above the ground, so a landing enters them and a ball hit up from the centre line does not.
            Box("LeftSensor", field, new Vector2(-11, GroundTop), new Vector2(20, 0.4f), trigger: true).Add<BallCollideSensor>();
            Box("RightSensor", field, new Vector2(11, GroundTop), new Vector2(20, 0.4f), trigger: true).Add<BallCollideSensor>();

            GameObject go = Build.Obj("Ball");
            go.tag = "Ball";
            // Half a unit above the ground's top, the ball's radius, so it rests on the ground at
            // the centre line.
            go.transform.position = new Vector3(0, GroundTop + 0.5f);
            go.Add<NetworkObject>();
            go.Add<Rigidbody2D>();
            go.Add<CircleCollider2D>().radius = 0.5f;
            go.Add<AudioSource>();
            // The End state is reached only through the "End" trigger and lasts half a second.
            Build.Animator(go).AddState("End", 0.5f, trigger: "End");
            go.Add<BallAnimationController>();
            // Set returns the Ball, so the stored reference is the component the chain configured.
            MatchScene.ball = go.Add<Ball>().Set("resetTimer", 1f).Set("shoot", Assets.Clip("ball-shoot"))
                .Set("collideWithZamin", Assets.Clip("ball-ground")).Set("goalSfx", Assets.Clip("goal"));
        }

        /// <summary>
        /// A character as the player's prefab and the bot share it: body, sensors (ground first, then
        /// side), the shield as child 0 and the weapon and power-up weapon as the last two children.
        /// </summary>
        private static T CharacterBody<T>(string name, CreatCharacterScriptableObject data, string skinKey, float x, System.Action<GameObject> controls = null) where T : Character
        {
            GameObject go = Build.Obj(name);
            go.tag = "Player";
            // One and a half units above the ground's top, half of the three-unit body, so the
            // character stands on the ground.
            go.transform.position = new Vector3(x, GroundTop + 1.5f);
            var body = go.Add<Rigidbody2D>();
            body.gravityScale = data.gravity;
            // The body keeps upright; the collider box does not tip over when it hits the ball or
            // walls.
            body.freezeRotation = true;
            go.Add<BoxCollider2D>().size = new Vector2(1.5f, 3);
            Build.Animator(go);
            var skeleton = go.Add<SkeletonMecanim>();
            skeleton.skeletonDataAsset = data.characterAsset;
            skeleton.initialSkinName = skinKey;
            Build.Obj("Shield", go.transform, false);
            // At local y -1.5, the bottom edge of the body, and 1.2 wide, narrower than the 1.5
            // body, so it touches the ground under the feet but not a wall at the side. The side
            // sensor at x 0.9 lies just past the body's half width of 0.75, on the side the
            // character faces.
            Box("GroundSensor", go.transform, new Vector2(0, -1.5f), new Vector2(1.2f, 0.3f), trigger: true).Add<CollideSensor>().gameObject.layer = SensorLayer;
            Box("SideSensor", go.transform, new Vector2(0.9f, 0.3f), new Vector2(0.4f, 2), trigger: true).Add<CollideSensor>().gameObject.layer = SensorLayer;
            go.Add<Movement>();
            go.Add<CharacterControl>();
            go.Add<InputController>();
            go.Add<CharacterAnimController>();
            // Runs before the character component is added, so whatever it adds is already on the
            // object by then.
            controls?.Invoke(go);
            var character = go.Add<T>();
            character.characterScriptableCharacterData = data;
            character.skinName = skinKey;
            // Two separate copies of the character's weapon: the first starts as both the equipped
            // and the default weapon, and the second, kept inactive, serves as the power-up
            // weapon.
            Weapon weapon = Object.Instantiate(data.myWeapon.gameObject, go.transform).GetComponent<Weapon>();
            GameObject powerUp = Object.Instantiate(data.myWeapon.gameObject, go.transform);
            powerUp.SetActive(false);
            character.equippedWeapon = character.defaultWeapon = weapon;
            character.powerUpWeapon = powerUp.GetComponent<Weapon>();
            return character;
        }

        /// <summary>The player's character as NetworkGameSceneManager spawns it for each client, on the left half.</summary>
        private static GameObject PlayerPrefab(CreatCharacterScriptableObject data, string skinKey) => Engine.Asset(() =>
        {
            // Starts at x -10, mirroring the bot at 10; only the player's body gets
            // PlayerControls, and its power-up controls are added once the character exists.
            BasicCharacter player = CharacterBody<BasicCharacter>("Player", data, skinKey, -10, PlayerControls);
            player.Add<NetworkObject>();
            player.Add<NetworkPlayer>();
            PowerUpControls(player);
            return player.gameObject;
        });

        /// <summary>The bot on the right half, facing the player, with its defence position.</summary>
        private static void BuildBot(CreatCharacterScriptableObject data, string skinKey)
        {
            // The bot's defence point is at x 15, deeper in its own half than its start at 10, and
            // at the same height as the characters.
            Transform defence = Build.Obj("DefPosition").transform;
            defence.position = new Vector3(15, GroundTop + 1.5f);
            BasicCharacter bot = CharacterBody<BasicCharacter>("Bot", data, skinKey, 10);
            // A half turn about y mirrors the bot to face left, toward the player, and puts its
            // side sensor on that side.
            bot.transform.eulerAngles = new Vector3(0, 180, 0);
            bot.Add<NetworkObject>();
            // A fresh AI data object made for this match, carrying the bot character's range and
            // skin.
            var aiData = ScriptableObject.CreateInstance<CreatAIScriptableCharacter>();
            aiData.range = data.range;
            aiData.skinName = skinKey;
            var ai = bot.Add<EnemyAI>();
            ai.ballTransform = MatchScene.ball.transform;
            ai.aiScriptableCharacterData = aiData;
            ai.Set("defPosition", defence);
            MatchScene.bot = bot;
        }

        /// <summary>
        /// The camera rig: its Animator's states (Start at first, Mide for play) pick the live virtual
        /// camera; the Start camera going live again is the end zoom, which opens the result.
        /// </summary>
        private static void BuildCameraRig()
        {
            GameObject rig = Build.Obj("CameraRig");
            Animator animator = Build.Animator(rig);
            var driven = rig.Add<CinemachineStateDrivenCamera>();
            driven.m_AnimatedTarget = animator;
            var cameras = new CinemachineVirtualCamera[CameraStates.Length];
            for (int i = 0; i < cameras.Length; i++)
            {
                // Each state is one second long; only the first, Start, is the default, so the
                // match opens on the Start camera.
                animator.AddState(CameraStates[i], 1, isDefault: i == 0);
                GameObject cam = Build.Obj(CameraStates[i] + "Camera", rig.transform);
                cameras[i] = cam.Add<CinemachineVirtualCamera>();
                Build.Obj("Noise", cam.transform).Add<CinemachineBasicMultiChannelPerlin>();
            }
            // Each instruction matches a state by its full path hash; the "Base Layer." prefix
            // must match the Animator's layer name, or no camera is ever chosen.
            driven.m_Instructions = cameras.Select((c, i) => new CinemachineStateDrivenCamera.Instruction
                { m_FullHash = Animator.StringToHash("Base Layer." + CameraStates[i]), m_VirtualCamera = c }).ToArray();
            // The end of a blend onto the Start camera calls UIManager.OnEndOfZoom.
            cameras[0].Add<OnEndBlendManager>().onBlendEnd.AddPersistentListener(new UnityAction(MatchScene.ui.OnEndOfZoom));
            // CameraBlending receives the cameras in CameraStates order.
            rig.Add<CameraBlending>().Set("_virtualCamera", cameras);
        }

        private static void BuildMatchUI(Transform canvas)
        {
            GameObject boardObject = Build.UI("ScoreBoard", canvas);
            var board = boardObject.Add<ScoreBoard>();
            boardObject.Add<OnEndTimeDisabler>();
            // Both score texts start at "0" before any goal is counted.
            board.Set("leftGoal", Build.Text("LeftScore", boardObject.transform, "0"))
                .Set("rightGoal", Build.Text("RightScore", boardObject.transform, "0"))
                .Set("gameTimer", Build.Text("Timer", boardObject.transform));

            GameObject controls = Build.UI("Controls", canvas);
            Animator controlsAnimator = Build.Animator(controls);
            // The FadeOut clip calls DeactivateAnimator at its end, half a second in; the Animator
            // starts disabled.
            controlsAnimator.AddState("FadeOut", 0.5f).AddEvent(0.5f, nameof(UIStickController.DeactivateAnimator));
            controlsAnimator.enabled = false;
            controls.Add<UIStickController>();
            controls.Add<OnEndTimeDisabler>();
            Image rage = Build.Image("RageBar", controls.transform);
            // The rage bar starts empty.
            rage.fillAmount = 0;
            Image powerUp = Build.Image("PowerUpFill", controls.transform);

            GameObject begining = Build.UI("Begining", canvas, false);
            GameObject intro = Build.UI("Intro", begining.transform);
            var introUI = intro.Add<GamePlayBeginingUI>();
            introUI.Set("myName", Build.Text("IntroPlayerName", intro.transform)).Set("opponentName", Build.Text("IntroOpponentName", intro.transform));
            // The intro's events fire at 1 s (Shake), 2 s (PlayIdle), 2.5 s (EndOfBegining) and 3
            // s (DisablePanel), the end of the clip.
            Build.Animator(intro).AddState("Intro", IntroClipLength, isDefault: true)
                .AddEvent(1, nameof(GamePlayBeginingUI.Shake)).AddEvent(2, nameof(GamePlayBeginingUI.PlayIdle))
                .AddEvent(2.5f, nameof(GamePlayBeginingUI.EndOfBegining)).AddEvent(IntroClipLength, nameof(GamePlayBeginingUI.DisablePanel));

            GameObject guard = Build.UI("TouchDeactivatorPanel", canvas);
            guard.Add<TouchDeactivatorPanel>().panel = Build.Image("TouchGuard", guard.transform).gameObject;
            Build.Obj("VFX").Add<VFXController>().Set("paperFalling", Build.Obj("PaperFalling").Add<ParticleSystem>());
            // The result panel is built before the UIManager exists, so its button is returned and
            // wired to the UIManager further down.
            Button resultButton = BuildResultPanel(canvas);
            BuildOnScreenControls(canvas, controls.transform);

            var ui = MatchScene.ui = Build.UI("UIManager", canvas).Add<UIManager>();
            ui.rageBar = rage;
            ui.cScoreBoard = board;
            ui.Set("uiControllers", controlsAnimator).Set("number", Build.Animator(Build.UI("Number", canvas)))
                .Set("attackBtn", Build.Image("AttackIcon", controls.transform)).Set("powerUpBtn", powerUp)
                .Set("curveSprite", Assets.Sprite("curve-attack")).Set("basicSprite", Assets.Sprite("basic-attack"))
                .Set("begining", begining);
            // The intro's game-start event calls UIManager.StartGame, so play begins when the
            // intro says so.
            introUI.onGameStart.AddPersistentListener(new UnityAction(ui.StartGame));
            Build.Button("Leave", controls.transform, ui.EndGame);
            // Continue calls UIManager.LoadScene with the MainMenu scene name stored as the
            // listener's argument.
            resultButton.onClick.AddPersistentListener<string>(ui.LoadScene, MainMenu);
        }

        /// <summary>The result: title, score, rewards, both avatars; its button returns to the menu.</summary>
        private static Button BuildResultPanel(Transform canvas)
        {
            // Saved inactive, so the result stays hidden until it is opened.
            GameObject go = Build.UI("ResultPanel", canvas, false);
            go.Add<Image>().material = Assets.Material("result-blur");
            // WinOpen calls PaperFall at its end after one second; LoseOpen has no event.
            Build.Animator(go).AddState("WinOpen", 1).AddEvent(1, nameof(ResultPanel.PaperFall));
            Build.Animator(go).AddState("LoseOpen", 1);
            GameObject main = Build.UI("ResultMain", go.transform);
            Transform t = main.transform;
            var vcam = Build.Obj("ResultCamera", go.transform).Add<CinemachineVirtualCamera>();
            // The lowest possible priority keeps the result camera below every other virtual
            // camera, so priority alone never makes it live.
            vcam.Priority = int.MinValue;
            vcam.Add<CinemachineBasicMultiChannelPerlin>();
            // Each avatar is a skeleton with its own Animator, under ResultMain.
            SkeletonMecanim Avatar(string name)
            {
                var s = Build.Obj(name, t).Add<SkeletonMecanim>();
                Build.Animator(s.gameObject);
                return s;
            }
            go.Add<ResultPanel>()
                .Set("rightPoint", Build.Text("ResultRight", t)).Set("leftPoint", Build.Text("ResultLeft", t))
                .Set("coinReward", Build.Text("ResultCoins", t)).Set("trophyReward", Build.Text("ResultTrophies", t))
                .Set("keyReward", Build.Text("ResultKeys", t)).Set("TittelBG", Build.Image("ResultTitleBackground", t))
                .Set("tittelBG_win", Assets.Sprite("title-win")).Set("tittelBG_lose", Assets.Sprite("title-lose"))
                .Set("tittel", Build.Text("ResultTitle", t)).Set("_virtualCamera", vcam)
                .Set("characterKeys", new[] { "Nyx", "Emma", "Kirose", "Tyron", "PGD1400" }.Select(n => Assets.Sprite(n + "-key")).ToArray())
                .Set("keyAvatar", Build.Image("ResultKeyAvatar", t)).Set("opponent", Avatar("ResultOpponent")).Set("player", Avatar("ResultPlayer"))
                .Set("playerName", Build.Text("ResultPlayerName", t)).Set("opponentName", Build.Text("ResultOpponentName", t))
                .Set("loseSfx", Assets.Clip("lose")).Set("winSfx", Assets.Clip("win")).Set("draw", Assets.Clip("draw"))
                .Set("mainPanel", main);
            // The Continue button sits inside ResultMain; the caller wires it.
            return Build.Button("Continue", t);
        }
    }
}
