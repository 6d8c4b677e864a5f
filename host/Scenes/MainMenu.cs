// The MainMenu scene: the header (level, XP, coins, gems, energy, mission bar, name), the name box,
// the arena platform and avatar, the Play button and the network canvas, the touch guards, and the
// post-match rewards; each panel of the menu is added by its own builder (MainMenu.*.cs).
using Spine.Unity;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The main menu's shared objects, which the panel builders wire to.</summary>
        public static partial class Menu
        {
            public static MainMenuUIController ui;
            public static NetworkMainMenuUiController network;
            public static GameObject searchingPanel;
            public static GameObject energyPanel;
        }

        private static void BuildMainMenu()
        {
            MainCamera();
            BuildNetworkManager();
            Transform canvas = Canvas();

            BuildHeader(canvas);
            BuildMenuController(canvas);
            BuildNameBox(canvas);
            BuildPlay(canvas);

            GameObject guard = Build.UI("TouchDeactivatorPanel", canvas);
            guard.Add<TouchDeactivatorPanel>().panel = Build.Image("TouchGuard", guard.transform).gameObject;
            // The touch blocker is a root object of its own: it keeps itself across scene loads.
            GameObject blocker = Build.UI("TouchBlocker");
            blocker.Add<Canvas>();
            blocker.Add<TouchBlocker>().Set("delay", 0.5f);

            // The panels of the menu's jobs, each in its own file; a later one may use an earlier one's objects.
            BuildDialogPanels(canvas);
            BuildRewarder(canvas);
            BuildCharacterPanels(canvas);
            BuildShopPanels(canvas);
            BuildDailyChestPanel(canvas);
            BuildProgressPanels(canvas);
            BuildOnlinePanels(canvas);
        }

        static partial void BuildDialogPanels(Transform canvas);
        static partial void BuildCharacterPanels(Transform canvas);
        static partial void BuildShopPanels(Transform canvas);
        static partial void BuildDailyChestPanel(Transform canvas);
        static partial void BuildProgressPanels(Transform canvas);
        static partial void BuildOnlinePanels(Transform canvas);

        /// <summary>The NetworkManager is persistent, so the menu brings one only when none exists yet.</summary>
        private static void BuildNetworkManager()
        {
            if (NetworkManager.Singleton != null) return;
            GameObject go = Build.Obj("NetworkManager");
            var manager = go.Add<NetworkManager>();
            go.Add<UnityTransport>();
            manager.NetworkConfig.PlayerPrefab = Engine.Asset(() =>
            {
                GameObject player = Build.Obj("NetworkPlayerRepresenter");
                player.Add<NetworkObject>();
                player.Add<NetworkPlayerRepresenter>();
                return player;
            });
        }

        private static void BuildHeader(Transform canvas)
        {
            GameObject header = Build.UI("Header", canvas);
            var ui = Menu.ui = header.Add<MainMenuUIController>();
            Image energyIcon = Build.Image("EnergyIcon", header.transform);
            Slider energySlider = Build.Slider("EnergySlider", header.transform);
            energySlider.fillRect.gameObject.Add<Image>();
            ui.Set("xpSlider", Build.Slider("XpSlider", header.transform))
                .Set("energySlider", energySlider)
                .Set("missionSlider", Build.Slider("MissionSlider", header.transform))
                .Set("energyIcon", energyIcon)
                .Set("energyIconEmpty", Assets.Sprite("energy-empty"))
                .Set("normalEnergyIcon", Assets.Sprite("energy"))
                .Set("lvlTxt", Build.Text("Level", header.transform))
                .Set("xpTxt", Build.Text("Xp", header.transform))
                .Set("playerName", Build.Text("PlayerName", header.transform))
                .Set("energyTxt", Build.Text("Energy", header.transform))
                .Set("missionTxt", Build.Text("Mission", header.transform))
                .Set("coin", Build.Text("Coin", header.transform))
                .Set("gem", Build.Text("Gem", header.transform))
                .Set("missionLight", Build.UI("MissionLight", header.transform))
                .Set("musicBg", Assets.Clip("menu-music", 60));

            GameObject trophies = Build.UI("Trophies", header.transform);
            trophies.Add<TrophySliderUiController>().Set("slider", Build.Slider("TrophySlider", trophies.transform));
        }

        /// <summary>The post-match rewards; a level-up on waking opens the DialogController's dialog, so it comes after the dialog panels.</summary>
        private static void BuildRewarder(Transform canvas)
        {
            var rewarder = Build.UI("Rewarder", canvas).Add<Rewarder>();
            rewarder.parent = rewarder.transform;
            rewarder.xp = FlyingIcon("XpIcon");
            rewarder.coin = FlyingIcon("CoinIcon");
            rewarder.trophy = FlyingIcon("TrophyIcon");
            rewarder.xpPoses = Poses("XpPose", rewarder.transform);
            rewarder.coinPoses = Poses("CoinPose", rewarder.transform);
            rewarder.trophyPoses = Poses("TrophyPose", rewarder.transform);
            rewarder.Set("xpCoinGain", Assets.Clip("xp-coin-gain"));
        }

        /// <summary>An icon that flies along a path to its counter after a match.</summary>
        private static GameObject FlyingIcon(string name) => Engine.Asset(() =>
        {
            GameObject icon = Build.Image(name, null).gameObject;
            var move = icon.Add<CurveMovementOnAPath>();
            move.time = 0.5f;
            move.scale = Vector3.one;
            return icon;
        });

        private static RectTransform[] Poses(string name, Transform parent)
        {
            var poses = new RectTransform[3];
            for (int i = 0; i < poses.Length; i++)
            {
                poses[i] = (RectTransform)Build.UI(name + i, parent).transform;
                poses[i].anchoredPosition = new Vector2(100 * i, 50 * i);
            }
            return poses;
        }

        /// <summary>Initialization and NetworkMainMenuUiController share one object; the avatar stands on the arena platform.</summary>
        private static void BuildMenuController(Transform canvas)
        {
            GameObject go = Build.UI("MenuController", canvas);
            var init = go.Add<Initialization>();
            var network = Menu.network = go.Add<NetworkMainMenuUiController>();
            init.Set("tutorialSceneName", Tutorial).Set("arenaSelector", Build.UI("ArenaSelector", go.transform, false));

            GameObject arena = Build.UI("Arena", canvas);
            Transform platformParent = Build.UI("PlatformRoot", Build.UI("PlatformHolder", arena.transform).transform).transform;
            GameObject platform = Build.Obj("Platform", platformParent);
            network.platform = platform.Add<SpriteRenderer>();
            GameObject avatar = Build.Obj("Avatar", arena.transform);
            var skeleton = avatar.Add<SkeletonMecanim>();
            skeleton.skeletonDataAsset = Assets.Data<CharactersScriptableObject>("Characters").characters[0].characterAsset;
            network.Set("player", skeleton)
                .Set("_userName", Build.Text("UserName", arena.transform))
                .Set("_nyxScriptableObject", Assets.Data<CharactersScriptableObject>("Characters").characters[0])
                .Set("_aiScriptableObject", ScriptableObject.CreateInstance<CreatAIScriptableCharacter>())
                .Set("bg", Build.Image("Background", canvas));
            GameObject nameInput = Build.UI("UserNamePanel", arena.transform, false);
            network._userNameInput = Build.Input("UserNameInput", nameInput.transform);
            network.mapSelector = Build.UI("MapSelector", go.transform).Add<Dropdown>();

            Menu.searchingPanel = network.searchingPanel = Build.UI("SearchingPanel", canvas, false);
            Menu.energyPanel = network.energyPanel = Build.UI("EnergyPanel", canvas, false);
            BuildSearchingPanel();
        }

        /// <summary>The first start's name box, saved inactive (Initialization shows it); its field and button are wired as the scene wires them.</summary>
        private static void BuildNameBox(Transform canvas)
        {
            GameObject go = Build.UI("NameBox", canvas, false);
            var nameBox = go.Add<NameBox>();
            TMPro.TMP_InputField field = Build.Input("NameField", go.transform);
            field.onValueChanged.AddPersistentListener(new UnityEngine.Events.UnityAction<string>(_ => nameBox.OnTextChanged()));
            Button submit = Build.Button("SubmitName", go.transform, nameBox.SetPlayerName);
            submit.interactable = false;
            nameBox.Set("nameField", field).Set("submitButton", submit);
            Menu.network.GetComponent<Initialization>().Set("nameBox", nameBox);
        }

        /// <summary>Play spends energy and opens the search; the network canvas holds the host/join/leave/server buttons.</summary>
        private static void BuildPlay(Transform canvas)
        {
            GameObject go = Build.UI("NetworkCanvas", canvas);
            var networkCanvas = go.Add<NetworkCanvasManager>();
            foreach (string name in new[] { "Host", "Join", "Leave", "Spare", "Server" })
                Build.Button(name, go.transform);
            Build.Button("Play", canvas, networkCanvas.StartPoint, true);
        }
    }
}
