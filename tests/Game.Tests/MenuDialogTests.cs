/*
 * Boots to the main menu on prepared saves and checks its dialogs: settings with volumes, renaming
 * and the website link, the profile, the social friend list, the privacy policy, the language
 * switch, notification badges, the level-up rule, the F2 debug panel, audio and analytics. Most
 * tests prepare the save before the boot, then click through the dialogs and read texts, slider
 * values, audio sources, saved prefs and the links recorded in Application.openedUrls. Active is
 * true only while an object of that name is found active, and Type fails the test when the host
 * reports an error.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main menu's dialogs, language, badges, audio, analytics and developer panel.</summary>
    public class MenuDialogTests : GameTest
    {
        private static void Named() => PlayerPrefs.SetString("PlayerName", "Sam");

        private static bool Active(string name) => GameHost.Find(name) != null;

        /// <summary>
        /// Child 0 is read as the music source and children 1 to 4 as effect sources by the audio
        /// tests below.
        /// </summary>
        private static AudioSource Source(int i) => AudioController.instance.transform.GetChild(i).GetComponent<AudioSource>();

        private static float SliderOf(string name) => GameHost.Find(name).GetComponent<Slider>().value;

        private static void Type(string name, string text) => Assert.Null(GameHost.Type(name, text));

        [Fact]
        public void SettingsSaveAndApplyVolumesRenameAndOpenLinks()
        {
            BootToMainMenu(Named);
            Click("Settings");
            // A fresh save starts the music slider at 0.3.
            Assert.Equal(0.3f, SliderOf("MusicVolume"), 3);
            Type("MusicVolume", "0.5");
            Type("SfxVolume", "0");
            Type("RenameField", "AVeryLongPlayerNameIndeed");
            Click("Rename");
            Click("Website");
            // A sound effect volume of 0 turns its icon red.
            Assert.Equal(Color.red, GameHost.Find("SfxVolumeIcon").GetComponent<Image>().color);
            Click("CloseSettings");
            GameHost.Wait(0.5f);

            Assert.False(Active("SettingPanel(Clone)"));
            // The 25-letter name is shown cut to its first 17 characters.
            Assert.Equal("AVeryLongPlayerNa", TextOf("PlayerName"));
            Assert.Equal(0.5f, Prefs.GetFloatData(PlayerPrefsKeys.MusicVolume), 3);
            Assert.Equal(0.5f, Source(0).volume, 3);
            // Closing saves the music volume to the prefs and applies both volumes to the audio
            // sources.
            Assert.Equal(0f, Source(1).volume);
            Assert.Equal(new[] { Scenes.WebsiteUrl }, Application.openedUrls);
        }

        [Fact]
        public void ProfileShowsLevelArenaRecordsAndSkins()
        {
            BootToMainMenu(() =>
            {
                Named();
                OwnAll();
                PlayerPrefs.SetInt("Trophy", 250);
                PlayerPrefs.SetInt("Games", 4);
                PlayerPrefs.SetInt("Wins", 3);
            });
            Click("Profile");
            Assert.Equal("Sam", TextOf("ProfileName"));
            // 250 trophies place the player in the Istanbul arena, and 3 wins out of 4 games make
            // 75%.
            Assert.Equal("Istanbul", TextOf("CurrentArena"));
            Assert.Equal("250", TextOf("Trophies"));
            Assert.Equal("75%", TextOf("WinRate"));
            // Only skins past a character's starting two get a box: owning ch-0 to ch-2 for each
            // of five characters gives one box each, five in all.
            Assert.Equal(5, Engine.LoadedGameObjects().Count(g => g.activeInHierarchy && g.name == "SkinBox(Clone)"));
            Assert.False(Active("NoSkins"));
            Click("CloseProfile");
            GameHost.Wait(0.5f);
            Assert.False(Active("ProfilePanel(Clone)"));
        }

        [Fact]
        public void ProfileShowsASkinInItsOwnCharactersSlot()
        {
            BootToMainMenu(Named);
            // Emma has no saved skins, Kirose one past the starting two.
            PlayerPrefs.SetString("Skins", "{\"skins\":[{\"characterName\":\"Nyx\",\"skins\":[\"ch-0\"]},{\"characterName\":\"Kirose\",\"skins\":[\"ch-0\",\"ch-2\"]}]}");
            Click("Profile");
            GameObject box = Engine.LoadedGameObjects().Single(g => g.activeInHierarchy && g.name == "SkinBox(Clone)");
            CreatCharacterScriptableObject kirose = GameManager.instance.allCharactersData.characters.Single(c => c.characterNickName == CharacterName.Kirose);
            // The single box shows Kirose's third skin image, the one at index 2.
            Assert.Same(kirose.skins[2].skinImage.texture, box.GetComponent<RawImage>().texture);
        }

        [Fact]
        public void SocialOpensOneFriendAtATime()
        {
            BootToMainMenu(Named);
            Click("Social");
            Click("Friend1");
            Click("Friend0");
            // After Friend1 and then Friend0 are opened, the open friend's button is named Open
            // and Friend1 has its own name back, so only one friend is open at a time.
            Assert.Equal(new[] { "Open", "Friend1", "Friend2" }, GameHost.Find("Friends").GetComponentsInChildren<Button>().Select(b => b.name));
            Assert.Equal("OpenFriendBTN", GameHost.Find("Open").GetComponent<Animator>().currentState);
            Click("Open");
            // Clicking Open closes it again.
            Assert.False(Active("Open"));
        }

        [Fact]
        public void PrivacyPolicyIsAcceptedOnce()
        {
            BootToMainMenu(Named);
            Click("PolicyLink");
            Click("AcceptPolicy");
            Assert.False(Active("PrivacyPolicy"));
            // Accepting hides the policy; the policy link opened its address.
            Assert.Equal(new[] { Scenes.PrivacyPolicyUrl }, Application.openedUrls);
            GameHost.Wait(0.1f);

            BootToMainMenu();
            // Booting again on the same save does not show the policy, so the acceptance was
            // saved.
            Assert.False(Active("PrivacyPolicy"));
        }

        [Fact]
        public void LanguageButtonsSwitchTheLabels()
        {
            BootToMainMenu(Named);
            Assert.Equal("font-latin", GameHost.Find("SettingsLabel").GetComponent<TMPro.TMP_Text>().font.name);
            Click("Settings");
            Click("Farsi");
            Assert.Equal("پروفایل", TextOf("ProfileLabel"));
            // A second Farsi click keeps the Farsi labels, and English brings the English ones
            // back.
            Click("Farsi");
            Assert.Equal("پروفایل", TextOf("ProfileLabel"));
            Click("English");
            Assert.Equal("Profile", TextOf("ProfileLabel"));
        }

        /// <summary>A save after a match: its result, Emma's keys and whether the daily chest board was ever set up.</summary>
        private static void AfterMatch(string result, bool boardSetUp, int emmaKeys)
        {
            Named();
            PlayerPrefs.SetString("LastResult", result);
            PlayerPrefs.SetInt("EmmaKey", emmaKeys);
            // The saved queue marks the board as set up; deleting the key marks it as never set
            // up.
            if (boardSetUp) PlayerPrefs.SetString("DailyChestCharacterQueue", "{\"queue\":[1,2,3,4,5],\"timeStamp\":\"2024-01-01\"}");
            else PlayerPrefs.DeleteKey("DailyChestCharacterQueue");
        }

        [Fact]
        public void DailyChestBadgeShowsAfterAWinWithEnoughKeys()
        {
            BootToMainMenu(() => AfterMatch("W", true, 2));
            Assert.True(Active("DailyChestBadgeRight"));
            Assert.Equal("badge-levelup", GameHost.Find("DailyChestBadgeRight").GetComponent<Image>().sprite.name);
            // Popping the DAILYCHEST notification hides the badge.
            NotificationManager.instance.Pop("DAILYCHEST");
            Assert.False(Active("DailyChestBadgeRight"));
            GameHost.Wait(0.1f);

            // Each following boot changes one condition of the first: a loss, no keys, or a board
            // that was never set up, and each hides the badge.
            BootToMainMenu(() => AfterMatch("L", true, 2));
            Assert.False(Active("DailyChestBadgeRight"));
            BootToMainMenu(() => AfterMatch("W", true, 0));
            Assert.False(Active("DailyChestBadgeRight"));
            BootToMainMenu(() => AfterMatch("W", false, 2));
            Assert.False(Active("DailyChestBadgeRight"));
        }

        [Fact]
        public void LevelUpBadgeShowsWhileACharacterCanLevelUp()
        {
            BootToMainMenu(() =>
            {
                Named();
                // A saved notification with the id CHARACTER|CARD|Emma shows the characters badge
                // when the menu loads.
                PlayerPrefs.SetString("Notifications", "{\"notifications\":[{\"Id\":\"CHARACTER|CARD|Emma\",\"TimeStamp\":\"\",\"Priority\":0}]}");
            });
            Assert.True(Active("CharactersBadgeRight"));
            NotificationManager.instance.Push(new Notification("DAILYCHEST"));
            Assert.True(Active("CharactersBadgeRight"));
            // Pushing an unrelated DAILYCHEST notification keeps the badge, and popping its own id
            // hides it.
            NotificationManager.instance.Pop("CHARACTER|CARD|Emma");
            Assert.False(Active("CharactersBadgeRight"));
        }

        [Fact]
        public void TheLevelUpRuleNeedsCardsAndCoinsForTheNextLevel()
        {
            BootToMainMenu(() => { Named(); OwnAll(); });
            NotificationHelper helper = NotificationHelper.instance;
            Prefs.SetCharacterCardData("Emma", 20);
            Prefs.SetData(PlayerPrefsKeys.Coin, 399);
            Assert.False(helper.CheckLevelUpNotificationForCharacter(CharacterName.Emma));
            Prefs.SetData(PlayerPrefsKeys.Coin, 1);
            Assert.True(helper.CheckLevelUpNotificationForCharacter(CharacterName.Emma));
            // Nyx has no cards in this save, so the rule is false for him.
            Assert.False(helper.CheckLevelUpNotificationForCharacter(CharacterName.Nyx));
        }

        [Fact]
        public void F2DebugPanelAddsToTheSave()
        {
            BootToMainMenu(Named);
            GameHost.Key(KeyCode.F2);
            Type("DebugItem", "Coin");
            Type("DebugAmount", "120");
            Click("AddItem");
            // A non-numeric amount adds nothing, so the coin total stays at 120.
            Type("DebugAmount", "lots");
            Click("AddItem");
            Type("DebugItem", "Trophy");
            Type("DebugAmount", "100");
            Click("AddItem");
            // Adding 100 trophies moves TrophySlider to 0.5.
            Assert.Equal(0.5f, SliderOf("TrophySlider"), 3);
            Type("DebugCharacter", "Emma");
            Type("DebugCount", "4");
            Click("SetKeys");
            // Count 4 sets Emma's keys to 4 and adds 4 cards to the 0 she had.
            Click("AddCards");
            Click("CloseDebug");

            Assert.False(Active("DebugPanel"));
            Assert.Equal("120", TextOf("Coin"));
            Assert.Equal(4, Prefs.GetCharacterKeyData("Emma"));
            Assert.Equal(4, Prefs.GetCharacterCardData("Emma"));
            GameHost.Key(KeyCode.F2);
            Assert.True(Active("DebugPanel"));
            // F2 toggles the panel: the first press opens it, the second closes it.
            GameHost.Key(KeyCode.F2);
            Assert.False(Active("DebugPanel"));
        }

        [Fact]
        public void MenuMusicPlaysAtTheSavedVolumeAndButtonsClick()
        {
            BootToMainMenu(() =>
            {
                Named();
                PlayerPrefs.SetFloat("MusicVolume", 0.4f);
                PlayerPrefs.SetFloat("SfxVolume", 0.6f);
            });
            Assert.True(Source(0).isPlaying);
            Assert.Equal("menu-music", Source(0).clip.name);
            Assert.Equal(0.4f, Source(0).volume, 3);
            Click("Profile");
            // The click sound is found on one of the four effect sources and plays at the saved
            // effect volume.
            AudioSource sfx = Enumerable.Range(1, 4).Select(Source).First(s => s.played.Any(c => c.name == "click"));
            Assert.Equal(0.6f, sfx.volume, 3);

            // With the effect volume saved at 0, every effect source is silent after a click.
            BootToMainMenu(() => { Named(); PlayerPrefs.SetFloat("SfxVolume", 0f); });
            Click("Profile");
            Assert.All(Enumerable.Range(1, 4).Select(Source), s => Assert.Equal(0f, s.volume));
        }

        [Fact]
        public void AnalyticsStartsWithTheGame()
        {
            var logs = new List<string>();
            // The handler is added in the prepare call, before the game starts, so the startup log
            // line is caught.
            Boot(() => Application.logMessageReceived += (m, s, t) => logs.Add(m));
            GameHost.Wait(0.1f);
            Assert.Contains("GameAnalytics: initialized", logs);
        }
    }
}
