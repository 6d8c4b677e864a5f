using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// A test starts the game the way the host does, with its own save folder, and drives it
    /// through the host's commands.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        private readonly string m_SaveFolder;

        protected GameTest()
        {
            m_SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", m_SaveFolder);
            s_Exceptions.Clear();
        }

        public void Dispose()
        {
            Assert.True(s_Exceptions.Count == 0, $"the game logged {s_Exceptions.Count} exceptions: " + string.Join("; ", System.Linq.Enumerable.Distinct(s_Exceptions)));
            try { Directory.Delete(m_SaveFolder, true); }
            catch (IOException) { }
        }

        /// <summary>Starts the game on a fresh save, or on one the given call prepares.</summary>
        protected static void Boot(Action prepare = null)
        {
            GameHost.Boot(prepare);
            Application.logMessageReceived += (message, stack, type) =>
            {
                if (type == LogType.Exception) s_Exceptions.Add(message);
            };
        }

        /// <summary>What the game logged as exceptions; a test fails on any.</summary>
        private static readonly System.Collections.Generic.List<string> s_Exceptions = new System.Collections.Generic.List<string>();

        /// <summary>Starts the game on a save where the tutorial was shown and waits for the main menu.</summary>
        protected static void BootToMainMenu(Action prepare = null)
        {
            Boot(() =>
            {
                PlayerPrefs.SetInt("TutorialShown", 1);
                prepare?.Invoke();
            });
            Assert.True(Engine.RunUntil(() => GameHost.Scene() == Scenes.MainMenu, 20), "the main menu did not load");
            GameHost.Wait(1);
        }

        /// <summary>Prepares a save that owns every character and each of its three skins, as a debug build's start leaves it.</summary>
        protected static void OwnAll()
        {
            var owned = new CharactersDataWrapper();
            var skins = new SkinsDataWrapper();
            foreach (string c in new[] { "Nyx", "Emma", "Kirose", "Tyron", "PGD1400" })
            {
                owned.characters.Add(new CharacterData { character = c, activeSkin = "ch-0", currentLevel = 1 });
                foreach (string skin in new[] { "ch-0", "ch-1", "ch-2" }) skins.AddSkin(c, skin);
            }
            PlayerPrefs.SetString("Characters", JsonUtility.ToJson(owned));
            PlayerPrefs.SetString("Skins", JsonUtility.ToJson(skins));
        }

        /// <summary>The text of the active text object of that name.</summary>
        protected static string TextOf(string name)
        {
            GameObject go = GameHost.Find(name);
            Assert.True(go != null, $"no active object named {name}");
            var tmp = go.GetComponent<TMPro.TMP_Text>();
            return tmp != null ? tmp.text : go.GetComponent<UnityEngine.UI.Text>().text;
        }

        protected static void Click(string name, float hold = 0) => Assert.Null(GameHost.Click(name, hold));

        protected static PlayerPrefsManager Prefs => GameManager.instance.playerPrefsManager;
    }
}
