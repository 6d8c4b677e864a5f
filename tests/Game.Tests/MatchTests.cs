using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The match against the bot, from the menu's Play to the result and back.</summary>
    public class MatchTests : GameTest
    {
        /// <summary>
        /// Starts the game with a named player, presses Play and waits until the intro has ended;
        /// without the bot its thinking is off, for rules the bot's play would blur.
        /// </summary>
        internal static void StartMatch(System.Action prepare = null, bool bot = true)
        {
            BootToMainMenu(() =>
            {
                PlayerPrefs.SetString("PlayerName", "Tester");
                prepare?.Invoke();
            });
            Random.InitState(1);
            Click("Play");
            Assert.True(Engine.RunUntil(() => GameHost.Scene() == Scenes.Match, 10), "the match did not load");
            Object.FindObjectOfType<EnemyAI>().enabled = bot;
            Assert.True(Engine.RunUntil(() => UIManager.instance != null && GameHost.Find("Begining") == null && !GameManager.instance.pause && Time.timeSinceLevelLoad > 2, 10), "the match did not start");
        }

        /// <summary>
        /// Throws the ball from x at the given speed, lets it land and, after a goal, come back;
        /// returns whether it bounced back up on the way.
        /// </summary>
        internal static bool DropBall(float x, float speed = 0)
        {
            Ball ball = Object.FindObjectOfType<Ball>();
            ball.transform.position = new Vector3(x, 0);
            Rigidbody2D body = ball.GetComponent<Rigidbody2D>();
            body.velocity = new Vector2(speed, 0);
            bool bounced = false;
            Engine.RunUntil(() => { bounced |= body.velocity.y > 1; return false; }, 2.5f);
            return bounced;
        }

        private static ScoreBoard Board => Object.FindObjectOfType<ScoreBoard>();

        [Fact]
        public void AWholeMatchFromPlayToTheRewards()
        {
            BootToMainMenu();
            Assert.Null(GameHost.Type("NameField", "Tester"));
            Click("SubmitName");
            Click("Play");
            GameHost.Wait(1);
            Assert.Equal("Tester", TextOf("SearchingName"));
            Assert.Equal(25, Prefs.GetEnergy(CharacterName.Nyx).energy);
            Assert.True(Engine.RunUntil(() => GameHost.Find("ResultTitle") != null, 140), "no result");
            Assert.Equal(Scenes.Match, GameHost.Scene());
            AudioSource music = AudioController.instance.transform.GetChild(0).GetComponent<AudioSource>();
            Assert.Equal("match-music", music.clip.name);
            int left = int.Parse(TextOf("ResultLeft")), right = int.Parse(TextOf("ResultRight"));
            (string title, int coins, int xp) = left > right ? ("YOU WON", 40, 30) : left < right ? ("YOU LOSE", 10, 5) : ("DRAW", 20, 10);
            Assert.Equal(title, TextOf("ResultTitle"));
            Assert.Equal("+" + coins, TextOf("ResultCoins"));
            Assert.Equal("Rival", TextOf("ResultOpponentName"));
            Click("Continue");
            Assert.True(Engine.RunUntil(() => GameHost.Scene() == Scenes.MainMenu, 5));
            GameHost.Wait(5);
            Assert.Equal(coins, Prefs.GetIntData(PlayerPrefsKeys.Coin));
            Assert.Equal(xp + "/50", TextOf("Xp"));
            Assert.Equal("menu-music", music.clip.name);
        }

        [Fact]
        public void ABallLandingOnASideScoresForTheOtherSide()
        {
            StartMatch(bot: false);
            Assert.True(DropBall(-8, -4), "the ball did not bounce");
            // One landing is one goal, however often the ball bounces; then the ball is back at its
            // start, at rest, and stays there until it is hit.
            GameHost.Wait(1);
            Assert.Equal("0", TextOf("LeftScore"));
            Assert.Equal("1", TextOf("RightScore"));
            Assert.Equal(new Vector3(0, Scenes.GroundTop + 0.5f), Object.FindObjectOfType<Ball>().transform.position);
            Assert.Equal(Vector2.zero, Object.FindObjectOfType<Ball>().GetComponent<Rigidbody2D>().velocity);
            DropBall(8);
            DropBall(12);
            Assert.Equal("2", TextOf("LeftScore"));
            Assert.Equal("1", TextOf("RightScore"));
            // The player's goals advance the Goal mission.
            Assert.Equal(2, Prefs.GetDailyQuests().missions.Find(m => m.eventName == QuestsEvenetName.Goal).earned);
            // A ball hit up from the centre line scores where it lands, not as it leaves.
            Object.FindObjectOfType<Ball>().GetComponent<Rigidbody2D>().velocity = new Vector2(-13, 6);
            GameHost.Wait(0.3f);
            Assert.Equal("1", TextOf("RightScore"));
            GameHost.Wait(1.5f);
            Assert.Equal("2", TextOf("RightScore"));
        }

        [Fact]
        public void TheClockOrLeavingEndsTheMatchAndTheResultPaysByTheScore()
        {
            // A win pays the arena's victory coins and trophies (30, give or take 3: the seed gives -3), applied back in the menu.
            StartMatch(bot: false);
            Assert.Null(GameHost.Find("ResultTitle"));
            // Fifteen jumps in the match complete the jump mission at the result.
            for (int i = 0; i < 15; i++) { GameHost.Key(KeyCode.Space); GameHost.Wait(1.5f); }
            DropBall(8);
            Board.SetTimer(1);
            Assert.True(Engine.RunUntil(() => GameHost.Find("ResultTitle") != null, 3), "the end of time did not open the result");
            Assert.Equal("YOU WON", TextOf("ResultTitle"));
            Assert.Equal("+40", TextOf("ResultCoins"));
            Assert.Equal("+27", TextOf("ResultTrophies"));
            Assert.Equal(AIPresetsScriptableObject.LastGameStatus.Win, EnemyAI.lastGameStatus);
            Assert.Equal((1, 1), (Prefs.GetIntData(PlayerPrefsKeys.WinStreak), Prefs.GetIntData(PlayerPrefsKeys.CurrentWinStreak)));
            Assert.Equal(15, Prefs.GetDailyQuests().missions.Find(m => m.eventName == QuestsEvenetName.Jump).earned);
            Click("Continue");
            Assert.True(Engine.RunUntil(() => GameHost.Scene() == Scenes.MainMenu, 5));
            GameHost.Wait(5);
            Assert.Equal(40, Prefs.GetIntData(PlayerPrefsKeys.Coin));
            Assert.Equal(27, Prefs.GetIntData(PlayerPrefsKeys.Trophy));

            // Leaving ends the match too; a loss pays the defeat coins and takes trophies.
            StartMatch(() => PlayerPrefs.SetInt("Trophy", 100), false);
            DropBall(-8);
            Click("Leave");
            Assert.True(Engine.RunUntil(() => GameHost.Find("ResultTitle") != null, 3), "leaving did not open the result");
            Assert.Equal("YOU LOSE", TextOf("ResultTitle"));
            Assert.Equal("+10", TextOf("ResultCoins"));
            Assert.Equal("-12", TextOf("ResultTrophies"));
            Click("Continue");
            Assert.True(Engine.RunUntil(() => GameHost.Scene() == Scenes.MainMenu, 5));
            GameHost.Wait(5);
            Assert.Equal(88, Prefs.GetIntData(PlayerPrefsKeys.Trophy));
        }

        [Fact]
        public void AnotherWinContinuesTheWinStreak()
        {
            StartMatch(() =>
            {
                PlayerPrefs.SetInt("WinStreak", 2);
                PlayerPrefs.SetInt("CurrentWinStreak", 2);
                PlayerPrefs.SetString("LastResult", "W");
            }, false);
            DropBall(8);
            Board.SetTimer(1);
            Assert.True(Engine.RunUntil(() => GameHost.Find("ResultTitle") != null, 3));
            Assert.Equal((3, 3), (Prefs.GetIntData(PlayerPrefsKeys.WinStreak), Prefs.GetIntData(PlayerPrefsKeys.CurrentWinStreak)));
        }
    }
}
