// The game's scenes in build order, each built in code by its builder, and the prefabs and
// persistent objects they share.
using System;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        public const string Splash = "Splash";
        public const string Tutorial = "GamePlayTutorial";
        public const string MainMenu = "MainMenu";
        public const string Match = "NewGame";

        /// <summary>Registers the scenes in build order.</summary>
        public static void Register()
        {
            Engine.AddScene(Splash, BuildSplash);
            Engine.AddScene(Tutorial, BuildTutorial);
            Engine.AddScene(MainMenu, BuildMainMenu);
            Engine.AddScene(Match, BuildMatch);
            Engine.AddScene(Assets.Data<PiratePanic.GameConfiguration>("GameConfiguration").Game, BuildDodge);
        }

        // The scenes of the tutorial, the match and the dodge mode, each in its own file.
        static partial void BuildTutorialScene();
        static partial void BuildMatchScene();
        static partial void BuildDodgeScene();

        private static void BuildTutorial() { MainCamera(); BuildTutorialScene(); }
        private static void BuildMatch() { MainCamera(); BuildMatchScene(); }
        private static void BuildDodge() { MainCamera(); BuildDodgeScene(); }

        /// <summary>A canvas: the root of a scene's UI.</summary>
        public static Transform Canvas(string name = "Canvas")
        {
            GameObject go = Build.UI(name);
            go.Add<Canvas>();
            return go.transform;
        }

        /// <summary>The main camera.</summary>
        public static Camera MainCamera()
        {
            GameObject go = Build.Obj("Main Camera");
            go.tag = "MainCamera";
            go.transform.position = new Vector3(0, 0, -10);
            Camera camera = go.Add<Camera>();
            camera.orthographicSize = 12;
            return camera;
        }
    }
}
