/*
 * Boots the game from a cold start through the splash, the first-run name box, the main-menu
 * header and the offline dialog. After each step it checks the scene, the header texts, the saved
 * profile values and Time.timeScale. Save data is written in the setup callback before boot, so
 * each test starts from the save it describes. The connectivity check is switched on by an
 * environment variable only in the one test that needs it.
 */
using System;
using System.Threading;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 1-3: the splash, the offline dialog and the main menu's profile and header.</summary>
    public class BootTests : GameTest
    {
        [Fact]
        public void AFreshSaveGoesToTheTutorialWithThePersistentObjects()
        {
            Boot();
            Assert.Equal("Splash", GameHost.Scene());
            // With no save, the splash moves on to the tutorial; the persistent singletons must
            // exist by then, and only one GameManager may survive the scene changes.
            Assert.True(Engine.RunUntil(() => GameHost.Scene() == Scenes.Tutorial, 15));
            Assert.NotNull(GameManager.instance);
            Assert.NotNull(AudioController.instance);
            Assert.NotNull(InternetConnectivityCheck.instance);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<GameManager>());
        }

        [Fact]
        public void ASaveWithTheTutorialShownGoesToTheMainMenuWithItsHeader()
        {
            BootToMainMenu(() =>
            {
                PlayerPrefs.SetString("PlayerName", "Ann");
                PlayerPrefs.SetInt("Coin", 120);
                PlayerPrefs.SetInt("Gem", 15);
                PlayerPrefs.SetInt("Trophy", 250);
            });
            Assert.Equal("Ann", TextOf("PlayerName"));
            Assert.Equal("120", TextOf("Coin"));
            Assert.Equal("15", TextOf("Gem"));
            Assert.Equal("1", TextOf("Level"));
            Assert.Equal("0/100", TextOf("Mission"));
            Assert.Equal("Istanbul", GameManager.instance.currentArena.arenaName);
            // A saved name keeps the name box closed, unlike the fresh profile in the next test.
            Assert.Null(GameHost.Find("NameBox"));
        }

        [Fact]
        public void AFreshProfileIsCreatedAndTheNameBoxSavesAName()
        {
            BootToMainMenu();
            Assert.Equal("Nyx", Prefs.GetActiveCharacter());
            Assert.Equal("ch-0", Prefs.GetActiveSkin(CharacterName.Nyx));
            Assert.Equal(5, Prefs.GetDailyQuests().missions.Count);
            Assert.NotNull(GameHost.Find("NameBox"));
            // The open name box holds time at zero until a name is submitted.
            Assert.Equal(0, Time.timeScale);

            // A name of blanks leaves the submit button off.
            Assert.Null(GameHost.Type("NameField", "   "));
            // A name of blanks only counts as no name, so the button refuses the click.
            Assert.Contains("not interactable", GameHost.Click("SubmitName"));

            Assert.Null(GameHost.Type("NameField", "Ann"));
            Click("SubmitName");
            Assert.Equal("Ann", TextOf("PlayerName"));
            Assert.Null(GameHost.Find("NameBox"));
            Assert.Equal(1, Time.timeScale);

            // A second boot reads the saved name back, so the box stays closed.
            BootToMainMenu();
            Assert.Equal("Ann", TextOf("PlayerName"));
            Assert.Null(GameHost.Find("NameBox"));
        }

        [Fact]
        public void ASavedCharacterNoLongerInTheGameStillStartsTheMenu()
        {
            // An active character missing from the roster must not stop the daily quests or the
            // mission header from loading.
            BootToMainMenu(() => { OwnAll(); PlayerPrefs.SetString("ActiveCharacter", "Zed"); });
            Assert.Equal(5, Prefs.GetDailyQuests().missions.Count);
            Assert.Equal("0/100", TextOf("Mission"));
        }

        [Fact]
        public void WithTheConnectionCheckOnAFailedRequestOpensTheOfflineDialog()
        {
            // The variable is cleared in the finally block, so later tests boot without the check.
            Environment.SetEnvironmentVariable("HOST_CONNECTIVITY_CHECK", "1");
            try
            {
                Boot();
                // The request fails in real time, so frames are run while it does.
                var clock = System.Diagnostics.Stopwatch.StartNew();
                while (GameHost.Find("InternetConnectionDialog") == null && clock.Elapsed.TotalSeconds < 20)
                {
                    Engine.Step();
                    Thread.Sleep(2);
                }
                Assert.NotNull(GameHost.Find("InternetConnectionDialog"));
                GameHost.Wait(0.1f);
                // The dialog pauses time and keeps the game on the splash.
                Assert.Equal(0, Time.timeScale);
                Assert.Equal("Splash", GameHost.Scene());

                Click("Close");
                Assert.Equal(1, Time.timeScale);
                Assert.Equal("Splash", GameHost.Scene());
                Assert.Null(GameHost.Find("InternetConnectionDialog"));
            }
            finally { Environment.SetEnvironmentVariable("HOST_CONNECTIVITY_CHECK", null); }
        }
    }
}
