/*
 * Boots a fresh game into the tutorial scene and plays it with the on-screen buttons, then reads
 * the player's transform, the hint objects and the lives and clock labels. PlayHints walks through
 * the three triggers that start the ball waves and then sets the lives directly. Tests can then
 * either be hit quickly or survive a whole session. The tutorial's end shows as the return to the
 * main menu and as the saved TutorialShown flag, which a second boot honours.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The first start's tutorial: buttons, hints, ball waves, lives and its end.</summary>
    public class TutorialTests : GameTest
    {
        private static Transform Player => GameHost.Find("Player").transform;

        private static void BootToTutorial()
        {
            Boot();
            // Waits up to 20 seconds for the scene, then half a second more before the first
            // input.
            Assert.True(Engine.RunUntil(() => GameHost.Scene() == Scenes.Tutorial, 20), "the tutorial did not load");
            GameHost.Wait(0.5f);
        }

        /// <summary>Walks into the right and left triggers and jumps into the block: the waves start.</summary>
        private static void PlayHints(int lives = 3)
        {
            Click("Right", 1);
            Click("Left", 2);
            Click("Jump");
            GameHost.Wait(1);
            // Lives are set only after the waves have started, overriding the starting three.
            Object.FindObjectOfType<TutorialHealthManager>().lives = lives;
        }

        [Fact]
        public void ButtonsMoveAndJumpThePlayerAndEachTriggerReachedShowsTheNextHint()
        {
            BootToTutorial();
            Assert.Equal("Hold Right to walk to the right", TextOf("MoveRightHint"));

            Click("Right", 0.2f);
            float x = Player.position.x;
            // Holding Right for 0.2 seconds moves the player between 2 and 5 units.
            Assert.InRange(x, 2f, 5f);
            GameHost.Wait(0.3f);
            // The player stops on release, so x holds to two decimals.
            Assert.Equal(x, Player.position.x, 2);
            Click("Left", 0.1f);
            Assert.True(Player.position.x < x - 1);

            Click("Jump");
            GameHost.Wait(0.2f);
            // A jump rises more than 2 units above the resting height and is back down, to one
            // decimal, within 2 seconds.
            Assert.True(Player.position.y > Scenes.TutorialPlayerY + 2);
            GameHost.Wait(2);
            Assert.Equal(Scenes.TutorialPlayerY, Player.position.y, 1);
            Assert.Null(GameHost.Find("MoveRightHint"));
            Assert.NotNull(GameHost.Find("MoveLeftHint"));

            Click("Right", 1);
            Assert.NotNull(GameHost.Find("JumpHint"));
            Assert.Equal("3", TextOf("Lives"));
        }

        [Fact]
        public void WavesSpawnOnTheRightCrossTheFieldAndFollowEachOther()
        {
            BootToTutorial();
            // 99 lives keep the player alive while the waves are watched.
            PlayHints(lives: 99);
            Assert.Null(GameHost.Find("JumpHint"));

            GameObject first = GameHost.Find("balls");
            Assert.NotNull(first);
            float least = first.transform.position.x;
            Assert.True(least > 7, "the first column comes from the right");
            // Tracks the first column's smallest x each frame until it is destroyed. It must get
            // there within 8 seconds and pass below -20.
            bool crossed = Engine.RunUntil(() =>
            {
                if (first == null) return true;
                least = Mathf.Min(least, first.transform.position.x);
                return false;
            }, 8);
            Assert.True(crossed && least < -20, $"the first column ends at {least}");
            Assert.True(Engine.RunUntil(() => GameHost.Find("balls") != null, 5), "no later wave");
        }

        [Fact]
        public void AHitCostsOneLifeAndRespawnsThePlayerBlinking()
        {
            BootToTutorial();
            PlayHints();
            // Lives start at 3, so a hit within 10 seconds shows 2.
            Assert.True(Engine.RunUntil(() => TextOf("Lives") == "2", 10), "the player was not hit");

            // The player respawns at x 0.
            Assert.Equal(0, Player.position.x, 1);
            var look = Player.GetComponent<Renderer>();
            bool blinked = false;
            // Samples the renderer every frame for 1.9 seconds; a single hidden frame counts as a
            // blink.
            Engine.RunUntil(() => { blinked |= !look.enabled; return false; }, 1.9f);
            Assert.True(blinked);
            Assert.Equal("2", TextOf("Lives"));
            GameHost.Wait(0.2f);
            Assert.True(look.enabled);
        }

        [Fact]
        public void LosingAllLivesEndsItForGoodAndOpensTheMenu()
        {
            BootToTutorial();
            PlayHints();
            // With 3 lives, the waves must end the tutorial within 30 seconds.
            Assert.True(Engine.RunUntil(() => GameHost.Scene() == Scenes.MainMenu, 30), "the tutorial did not end");
            Assert.Equal(1, Prefs.GetIntData(PlayerPrefsKeys.TutorialShown));
            GameHost.Wait(0.1f);

            // A second boot goes straight to the menu, because the flag is saved.
            Boot();
            Assert.True(Engine.RunUntil(() => GameHost.Scene() == Scenes.MainMenu, 20), "the second start did not open the menu");
        }

        [Fact]
        public void TheSessionClockRunningOutEndsIt()
        {
            BootToTutorial();
            PlayHints(lives: 99);
            // The clock reads 44 right after the hints, and the 46-second allowance covers it
            // running out.
            Assert.Equal("44", TextOf("SessionTime"));
            Assert.True(Engine.RunUntil(() => GameHost.Scene() == Scenes.MainMenu, 46), "the clock did not end it");
            Assert.Equal(1, Prefs.GetIntData(PlayerPrefsKeys.TutorialShown));
        }
    }
}
