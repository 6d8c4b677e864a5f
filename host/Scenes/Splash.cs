// The Splash scene: the loading label and bar, the splash clip whose end calls OnEndSplashScene,
// and the persistent objects that come up here (GameManager with its sibling components,
// InternetConnectivityCheck with its dialog, analytics).
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The length of the splash clip, whose end calls OnEndSplashScene.</summary>
        public const float SplashClipLength = 2f;

        private static void BuildSplash()
        {
            MainCamera();
            Transform canvas = Canvas();

            GameObject splash = Build.UI("Splash", canvas);
            var controller = splash.Add<SplashController>();
            controller.Set("loading", Build.Text("Loading", splash.transform));
            controller.Set("loadingPercent", Build.Text("LoadingPercent", splash.transform));
            controller.Set("tutorialSceneName", Tutorial);
            controller.Set("mainMenu", MainMenu);
            controller.Set("sceneBar", Build.Slider("SceneBar", splash.transform));
            // The connection check is the scene's switch; the host turns it on only when asked.
            controller.Set("internetConnectivityCheck", Environment.GetEnvironmentVariable("HOST_CONNECTIVITY_CHECK") == "1");
            Build.Animator(splash).AddState("Splash", SplashClipLength, isDefault: true)
                .AddEvent(SplashClipLength, nameof(SplashController.OnEndSplashScene));

            BuildGameManager();
            BuildConnectivityCheck();
            Build.Obj("GameAnalytics").Add<GameAnalyticsManager>();
        }

        private static void BuildGameManager()
        {
            GameObject go = Build.Obj("GameManager");
            var gameManager = go.Add<GameManager>();
            go.Add<PoolManager>();
            go.Add<CurrencyController>();
            go.Add<LevelUpController>();
            var prefs = go.Add<PlayerPrefsManager>();
            go.Add<RewardController>();
            go.Add<UpgradeManager>().Set("upgradeSfx", Assets.Clip("upgrade"));
            go.Add<QuestsEvent>();
            go.Add<EnegryManager>().energySystemConfig = Assets.Data<EnergySystemScriptableObject>("EnergySystemConfig");
            go.Add<SeasonManager>();
            go.Add<TimerManager>();

            gameManager.allCharactersData = Assets.Data<CharactersScriptableObject>("Characters");
            gameManager.allArenasData = Assets.Data<TrophyRoadScriptableObject>("TrophyRoad");
            gameManager.aIPresets = Assets.Data<AIPresetsScriptableObject>("AIPresets");
            // The scene's GameManager starts with the default character, as its inspector holds.
            gameManager.currentCharacter = gameManager.allCharactersData.characters[0];
            gameManager.currentSkinKey = prefs.defaultSkin;
            gameManager.Set("audioController", AudioControllerPrefab());
            prefs.Set("arenas", gameManager.allArenasData.arenas.ToArray());
        }

        /// <summary>The AudioController prefab: the music source first, then the SFX channels.</summary>
        private static GameObject AudioControllerPrefab() => Engine.Asset(() =>
        {
            GameObject go = Build.Obj("AudioController");
            go.Add<AudioController>();
            Build.Obj("Music", go.transform).Add<AudioSource>().loop = true;
            for (int i = 1; i <= 4; i++) Build.Obj("Sfx" + i, go.transform).Add<AudioSource>();
            return go;
        });

        private static void BuildConnectivityCheck()
        {
            GameObject go = Build.Obj("InternetConnectivityCheck");
            var check = go.Add<InternetConnectivityCheck>();
            Transform canvas = Build.UI("ConnectionCanvas", go.transform).Add<Canvas>().transform;
            GameObject dialogObject = Build.UI("InternetConnectionDialog", canvas, false);
            var dialog = dialogObject.Add<InternetConnectionDialog>();
            Build.Text("Message", dialogObject.transform, "No internet connection");
            Build.Button("Close", dialogObject.transform, dialog.Close);
            check.Set("connectionDialog", dialog);
        }
    }
}
