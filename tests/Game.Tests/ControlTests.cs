/*
 * Drives a running match through the host's key, click and wait commands, and checks the local
 * player's movement, weapons, elemental attack, items and the settings panel by reading
 * transforms, rigidbody velocities, saved prefs and on-screen texts. Each test except the last
 * starts through MatchTests.StartMatch, which boots to the menu, presses Play and waits for the
 * intro to end. Passing bot: false disables the EnemyAI so its play does not move the ball or the
 * bot under the measurements. Player and Body look the local player up on every read, so they
 * follow the new object after a second StartMatch in the same test.
 */
using System.Linq;
using Host;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Game.Tests.MatchTests;

namespace Game.Tests
{
    /// <summary>In the running match: the player's controls, weapons, items and the settings panel.</summary>
    public class ControlTests : GameTest
    {
        /// <summary>
        /// Goes from the NetworkManager's local player object through its NetworkPlayerRepresenter
        /// to the scene object; it is evaluated on each access, so it only works once a match has
        /// loaded.
        /// </summary>
        private static GameObject Player => NetworkManager.Singleton.SpawnManager.GetLocalPlayerObject().GetComponent<NetworkPlayerRepresenter>().playerGameObject;
        private static Rigidbody2D Body => Player.GetComponent<Rigidbody2D>();

        [Fact]
        public void KeysRunTurnAndDoubleJumpThePlayer()
        {
            StartMatch();
            // y is kept as the ground height that the jumps must come back to.
            float x = Player.transform.position.x, y = Player.transform.position.y;
            GameHost.Key(KeyCode.D, 0.5f);
            Assert.True(Player.transform.position.x > x + 5);
            // A horizontal velocity of zero right after the key is released shows the run stops at
            // once, with no momentum carried over.
            Assert.Equal(0, Body.velocity.x);
            x = Player.transform.position.x;
            GameHost.Key(KeyCode.LeftArrow, 0.2f);
            Assert.True(Player.transform.position.x < x - 2);
            // Facing left is a 180 degree rotation about y, compared to one decimal place.
            Assert.Equal(180, Player.transform.eulerAngles.y, 1);

            // Space, W and UpArrow all act as jump here: the first jump from the ground, then two
            // presses in the air.
            GameHost.Key(KeyCode.Space);
            GameHost.Wait(0.2f);
            Assert.True(Player.transform.position.y > y + 2);
            float falling = Body.velocity.y;
            GameHost.Key(KeyCode.W);
            // The second jump must add more than 5 to the vertical speed read just before it.
            Assert.True(Body.velocity.y > falling + 5, "no double jump");
            GameHost.Wait(0.1f);
            falling = Body.velocity.y;
            GameHost.Key(KeyCode.UpArrow);
            // A third press in the air must add nothing, so the speed keeps dropping under
            // gravity: only two jumps are allowed before landing.
            Assert.True(Body.velocity.y < falling, "a third jump in the air");
            GameHost.Wait(2);
            // Back at the starting height to one decimal with grounded set, which lets the jump
            // count start over.
            Assert.Equal(y, Player.transform.position.y, 1);
            Assert.True(Player.GetComponent<Character>().grounded);

            // Knocked into the air (as a hit does) after that landing, the player jumps again.
            Body.velocity = new Vector2(0, 20);
            GameHost.Wait(0.2f);
            falling = Body.velocity.y;
            GameHost.Key(KeyCode.Space);
            // This only passes if the landing above reset the count, since the player is in the
            // air and has already used both jumps.
            Assert.True(Body.velocity.y > falling + 5, "no jump after the landing");
            GameHost.Wait(2);
            // A double jump falls as fast as a single one.
            float Fall() { Engine.RunUntil(() => Body.velocity.y < 0, 2); float v = Body.velocity.y; GameHost.Wait(0.1f); return v - Body.velocity.y; }
            // Fall waits up to 2 s for the peak (vertical speed below zero), then returns how much
            // the speed drops in the next 0.1 s, a measure of gravity; the single jump's value
            // must equal the double jump's to two decimals.
            GameHost.Key(KeyCode.Space);
            float single = Fall();
            GameHost.Wait(2);
            GameHost.Key(KeyCode.Space);
            GameHost.Wait(0.2f);
            GameHost.Key(KeyCode.W);
            Assert.Equal(single, Fall(), 2);
        }

        [Fact]
        public void OnScreenButtonsAndTheJoystickMoveThePlayer()
        {
            StartMatch();
            float x = Player.transform.position.x;
            // The hold keeps the on-screen Left button pressed for 0.2 s; like the key, it must
            // move the player more than 2 units and leave no horizontal velocity.
            Click("Left", 0.2f);
            Assert.True(Player.transform.position.x < x - 2);
            Assert.Equal(0, Body.velocity.x);
            Click("Jump");
            Assert.True(Body.velocity.y > 0);
            GameHost.Wait(2);

            Click("Settings");
            // StickToggle swaps the move buttons for the joystick; Find returns only active
            // objects, so null means the buttons are hidden.
            Click("StickToggle");
            Assert.Null(GameHost.Find("MoveButtons"));
            Click("CloseSettings");
            x = Player.transform.position.x;
            var stick = Object.FindObjectOfType<Joystick>();
            // The handlers are called directly with a press at x = 150, which must run the player
            // more than 2 units right in 0.2 s; releasing the stick stops the run within 0.1 s.
            stick.OnPointerDown(new PointerEventData(null) { position = new Vector2(150, 0) });
            GameHost.Wait(0.2f);
            Assert.True(Player.transform.position.x > x + 2);
            stick.OnPointerUp(new PointerEventData(null));
            GameHost.Wait(0.1f);
            Assert.Equal(0, Body.velocity.x);
        }

        [Fact]
        public void AnAttackMovesTheBallAndABulletKnocksTheBotBack()
        {
            StartMatch(bot: false);
            Ball ball = Object.FindObjectOfType<Ball>();
            // The ball is placed 1.5 units right of the player and 1 unit lower, then given 0.1 s
            // to settle before the attack.
            ball.transform.position = Player.transform.position + new Vector3(1.5f, -1);
            GameHost.Wait(0.1f);
            Click("Attack");
            GameHost.Wait(0.3f);
            Assert.True(ball.transform.position.x > Player.transform.position.x + 4, "the ball was not hit");
            Assert.True(ball.transform.position.y > Scenes.GroundTop + 2);

            // A second match in the same test: every character is owned and Emma is active, and
            // she carries a Handgun.
            StartMatch(() => { OwnAll(); PlayerPrefs.SetString("ActiveCharacter", "Emma"); }, false);
            Assert.NotNull(Player.GetComponentInChildren<Handgun>());
            GameObject bot = Object.FindObjectOfType<EnemyAI>().gameObject;
            // The bot starts 4 units to the right; after the shot it must be past 4.5 units,
            // pushed at least half a unit back.
            bot.transform.position = Player.transform.position + new Vector3(4, 0);
            GameHost.Key(KeyCode.K);
            GameHost.Wait(0.05f);
            Assert.Contains(Engine.LoadedGameObjects(), g => g.activeInHierarchy && g.GetComponent<HandGunBullet>() != null);
            GameHost.Wait(0.2f);
            Assert.True(bot.transform.position.x > Player.transform.position.x + 4.5f, "the bot was not knocked back");

            // The power-up's first shot, then one per bullet of its loaded magazine and of each spare one.
            Character emma = Player.GetComponent<Character>();
            int shots = 0;
            // Each OnReadyToAttack raise is counted whatever its argument, and the 12 s wait after
            // L must leave time for every shot.
            emma.powerUpWeapon.OnReadyToAttack += type => shots++;
            GameHost.Key(KeyCode.L);
            GameHost.Wait(12);
            // Example: with 6 bullets and 2 spare magazines the count is 1 + 6 × (2 + 1) = 19.
            Assert.Equal(1 + emma.characterScriptableCharacterData.powerUpBulletCount * (emma.characterScriptableCharacterData.magazineCount + 1), shots);
        }

        [Fact]
        public void TheElementalRainFreezesTheBotButSparesThePlayer()
        {
            StartMatch(() => PlayerPrefs.SetString("ChoosenElementalName", "Frost"), bot: false);
            Character bot = Object.FindObjectOfType<EnemyAI>().GetComponent<Character>();
            Character player = Player.GetComponent<Character>();
            // Each rain drops bullets at random across the field; one landing by the bot freezes it.
            for (int rain = 0; rain < 5 && !bot.Stun; rain++)
            {
                Click("Elemental");
                // At most five rains, each waiting up to 5 s for either side to be stunned, so a
                // stunned player also ends the wait and then fails the check below.
                Engine.RunUntil(() => bot.Stun || player.Stun, 5);
            }
            Assert.True(bot.Stun);
            Assert.False(player.Stun);
        }

        [Fact]
        public void AnItemIsSpentAndTakesEffect()
        {
            // The saved JSON gives two shields and one goal blocker, which slot 0 and slot 1 show
            // in that order.
            StartMatch(() => PlayerPrefs.SetString("ItemInUseName", "{\"shield\":2,\"goalBlocker\":1}"), false);
            Assert.Equal("Shield", TextOf("ItemSlot0Name"));
            Assert.Equal("2", TextOf("ItemSlot0Count"));
            Click("ItemSlot0");
            Assert.Equal("1", TextOf("ItemSlot0Count"));
            Assert.Equal(1, GameManager.instance.itemInUse.shield);
            // Using a shield lowers both the shown and the saved count to 1 and activates the
            // player's first child; it must be off again within 5.5 s.
            Assert.True(Player.transform.GetChild(0).gameObject.activeSelf, "no shield");
            GameHost.Wait(5.5f);
            Assert.False(Player.transform.GetChild(0).gameObject.activeSelf);

            Click("ItemSlot1");
            // Spending the last goal blocker leaves its saved count at -1, not 0, and removes its
            // slot.
            Assert.Equal(-1, GameManager.instance.itemInUse.goalBlocker);
            Assert.Null(GameHost.Find("ItemSlot1"));
            Assert.NotNull(GameHost.Find("LeftGoalBlocker"));
            // While LeftGoalBlocker stands, a ball dropped on the left side does not score; once
            // the blocker is gone within 5 s, the right score reads 1.
            DropBall(-8);
            Assert.Equal("0", TextOf("RightScore"));
            GameHost.Wait(5);
            Assert.Null(GameHost.Find("LeftGoalBlocker"));
            Assert.Equal("1", TextOf("RightScore"));
        }

        [Fact]
        public void TheSettingsPanelChangesTheCharacterAndTheBot()
        {
            // Opened before the intro, so the bot switched off there stays off as the match starts.
            BootToMainMenu(() => PlayerPrefs.SetString("PlayerName", "Tester"));
            // Play is pressed here instead of through StartMatch, so the settings are opened
            // before the intro runs.
            Click("Play");
            Assert.True(Engine.RunUntil(() => GameHost.Scene() == Scenes.Match, 10), "the match did not load");
            Click("Settings");
            Click("BotToggle");
            // Type returns null when the text was entered, so each field must accept its value.
            Assert.Null(GameHost.Type("SpeedField", "25"));
            Assert.Null(GameHost.Type("BasicXForceField", "20"));
            Click("Hard");
            Click("SaveSettings");
            Assert.Equal(25, GameManager.instance.currentCharacter.speed);
            Assert.Equal(25, Prefs.GetTestData().speed);
            // The basic force field sets the equipped weapon's x to 20; its y reads 10.
            Assert.Equal(new Vector2(20, 10), Player.GetComponent<Character>().equippedWeapon.Force);
            // Hard sets defuclty to 1 and 8; the true argument also finds the EnemyAI while it is
            // inactive, since the bot is switched off.
            Assert.Equal(new[] { 1, 8 }, Object.FindObjectOfType<EnemyAI>(true).defuclty.ToArray());
            Assert.True(Engine.RunUntil(() => GameHost.Find("Begining") != null, 10), "no intro");
            Assert.True(Engine.RunUntil(() => GameHost.Find("Begining") == null, 10), "the intro did not end");
            // The intro must first appear and then end; after that no active Bot object exists.
            Assert.Null(GameHost.Find("Bot"));
        }
    }
}
