// The match's controls and tools: the player's keys and attack buttons (on the player's prefab, so
// they reach its own character), the on-screen move buttons and joystick, the item slots with the
// goal blockers, and the in-match settings panel.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.OnScreen;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds one key binding and adds it to the KeyboardActions' list. A null press or release
        /// action is simply not wired. The key is returned so callers can add listeners that take
        /// arguments, as the run keys do.
        /// </summary>
        private static KeyboardKey Key(KeyboardActions keys, KeyCode code, UnityAction press, UnityAction up)
        {
            var key = new KeyboardKey { KeyCode = code };
            if (press != null) key.onKeyPress.AddPersistentListener(press);
            if (up != null) key.onKeyUP.AddPersistentListener(up);
            keys.Keys.Add(key);
            return key;
        }

        /// <summary>A control that calls one thing while pressed and another when released.</summary>
        private static GameObject HoldButton(string name, Transform parent, UnityAction down, UnityAction up)
        {
            // The hold control is an Image with PointerDown and PointerUp triggers rather than a
            // Button. down fires on touch and up fires on release.
            GameObject go = Build.Image(name, parent).gameObject;
            Build.OnPointer(go, EventTriggerType.PointerDown, down);
            Build.OnPointer(go, EventTriggerType.PointerUp, up);
            return go;
        }

        /// <summary>The player's keys (arrows or A/D to run, W/Up/Space to jump, K to attack, L for the power-up) and its attack buttons.</summary>
        private static void PlayerControls(GameObject player)
        {
            // The player must already carry InputController and Movement; otherwise the method
            // groups used below have no instance to bind to.
            var input = player.GetComponent<InputController>();
            var movement = player.GetComponent<Movement>();
            var keys = player.Add<KeyboardActions>();
            // Each run key passes its direction to Move on press and calls StopMove on release.
            // Pressing D calls Move(1), and LeftArrow calls Move(-1).
            foreach ((KeyCode code, float direction) in new[] { (KeyCode.A, -1f), (KeyCode.LeftArrow, -1f), (KeyCode.D, 1f), (KeyCode.RightArrow, 1f) })
                Key(keys, code, null, input.StopMove).onKeyPress.AddPersistentListener<float>(input.Move, direction);
            // Jump is wired to the key's release, not its press.
            foreach (KeyCode code in new[] { KeyCode.W, KeyCode.UpArrow, KeyCode.Space })
                Key(keys, code, null, input.Jump);
            // K starts the charge attack on press and releases it on key up; the Attack hold
            // button below does the same by touch.
            Key(keys, KeyCode.K, movement.StartChargeAttack, movement.ReleaseChargeAttack);
            // This object's name matters: PowerUpControls finds it with Find("PlayerControls"). It
            // carries its own Canvas so the buttons render under the player object.
            GameObject controls = Build.UI("PlayerControls", player.transform);
            controls.Add<Canvas>();
            HoldButton("Attack", controls.transform, movement.StartChargeAttack, movement.ReleaseChargeAttack);
        }

        /// <summary>The power-up key and button go to the character, which is added after its controls.</summary>
        private static void PowerUpControls(Character player)
        {
            // This needs the KeyboardActions added by PlayerControls. L calls StartPowerUp on
            // release.
            Key(player.GetComponent<KeyboardActions>(), KeyCode.L, null, player.StartPowerUp);
            Build.Button("PowerUp", player.transform.Find("PlayerControls"), player.StartPowerUp);

            // The elemental rain: its button releases the chosen elemental's bullets, which spare the player.
            var releaser = player.gameObject.Add<ElementalReleaser>();
            // The bullet prefab sits on BulletLayer, with a Rigidbody2D, a trigger circle collider
            // and a range of 3.
            releaser.elementalBullet = Engine.Asset(() =>
            {
                GameObject bullet = Build.Obj("ElementalBullet");
                bullet.layer = BulletLayer;
                bullet.Add<Rigidbody2D>();
                bullet.Add<CircleCollider2D>().isTrigger = true;
                return bullet.Add<ElementalBullet>().Set("range", 3f).gameObject;
            });
            // The player's transform is passed as the argument to StartRelease.
            Build.Button<Transform>("Elemental", player.transform.Find("PlayerControls"), releaser.StartRelease, player.transform);
        }

        /// <summary>The goal blockers: inactive covers over each half that the item raises; their close clip hides them.</summary>
        private static void BuildGoalBlockers()
        {
            foreach (string side in new[] { "Left", "Right" })
            {
                // The blockers are mirrored at x = -11 and x = 11, at GroundTop + 1.5, and are 20
                // wide by 0.4 high.
                GameObject blocker = Box(side + "GoalBlocker", null, new Vector2(side == "Left" ? -11 : 11, GroundTop + 1.5f), new Vector2(20, 0.4f), "Goal");
                blocker.SetActive(false);
                // The blockers are kept in MatchScene because BuildOnScreenControls hands them to
                // ItemController. This must run first, or those fields would be null.
                if (side == "Left") MatchScene.leftBlocker = blocker; else MatchScene.rightBlocker = blocker;
                blocker.Add<Disabler>();
                // The Close clip is 0.5 seconds long, and its event is at 0.5, so
                // Disabler.Deactivate runs at the clip's end.
                Build.Animator(blocker).AddState("Close", 0.5f, trigger: "Close").AddEvent(0.5f, nameof(Disabler.Deactivate));
            }
        }

        /// <summary>The move buttons and the joystick (hidden until the settings pick it) drive the local player; the item slots.</summary>
        private static void BuildOnScreenControls(Transform canvas, Transform controls)
        {
            // moveButtons and stick are stored in MatchScene for the settings panel, so this must
            // run before BuildSettingsPanel.
            GameObject buttons = MatchScene.moveButtons = Build.UI("MoveButtons", controls);
            var move = buttons.Add<MyOnScreenMoveButton>();
            // Both directions stop through the same Stop on release. Jump is a plain click.
            HoldButton("Left", buttons.transform, move.MoveLeft, move.Stop);
            HoldButton("Right", buttons.transform, move.MoveRight, move.Stop);
            Build.Button("Jump", buttons.transform, move.Jump);

            GameObject stick = MatchScene.stick = Build.UI("Stick", controls, false);
            RectTransform background = (RectTransform)Build.Image("StickBackground", stick.transform).transform;
            background.sizeDelta = new Vector2(200, 200);
            // FixedJoystick takes the 200 by 200 background image as its field.
            stick.Add<FixedJoystick>().Set("background", background);
            var handler = stick.Add<JoyStickHandler>();
            // The stick's drag events call the same MyOnScreenMoveButton methods as the buttons,
            // so both modes drive movement through one component.
            handler.OnDragLeft.AddPersistentListener(new UnityAction(move.MoveLeft));
            handler.OnDragRight.AddPersistentListener(new UnityAction(move.MoveRight));
            handler.OnDragUp.AddPersistentListener(new UnityAction(move.Jump));
            handler.OnDragEnd.AddPersistentListener(new UnityAction(move.Stop));

            GameObject items = Build.UI("Items", controls);
            var slots = new Transform[2];
            for (int i = 0; i < slots.Length; i++)
            {
                // Each slot is a button with two texts, "ItemSlot0Name" and "ItemSlot0Count" for
                // slot 0.
                slots[i] = Build.Button("ItemSlot" + i, items.transform).transform;
                Build.Text("ItemSlot" + i + "Name", slots[i]);
                Build.Text("ItemSlot" + i + "Count", slots[i]);
            }
            // GameObjects are set into fields named ...Collider; Set goes by the field name alone.
            items.Add<ItemController>().Set("itemSlot", slots)
                .Set("leftGoalBlockerCollider", MatchScene.leftBlocker).Set("rightGoalBlockerCollider", MatchScene.rightBlocker)
                .Set("shield", Assets.Sprite("shield")).Set("goalKeeper", Assets.Sprite("goal-blocker"))
                .Set("shieldSfx", Assets.Clip("shield")).Set("goalBlockerSfx", Assets.Clip("goal-blocker"));
        }

        /// <summary>The in-match settings: the character's values, the ball's size, the bot and its difficulty, the control mode.</summary>
        private static void BuildSettingsPanel(Transform canvas)
        {
            // The panel starts hidden; the Settings button on the canvas opens it with true.
            GameObject panel = Build.UI("SettingsPanel", canvas, false);
            Transform t = panel.transform;
            Build.Button<bool>("Settings", canvas, panel.SetActive, true);
            // PositionManager is a root object of its own, not a child of the panel.
            GameObject positions = Build.Obj("PositionManager");
            var settings = panel.Add<SettingManager>();
            // These local helpers name their objects by suffix: Field("Speed") builds "SpeedField"
            // holding an InputField.
            InputField Field(string name) => Build.UI(name + "Field", t).Add<InputField>();
            Toggle Switch(string name) => Build.UI(name + "Toggle", t).Add<Toggle>();
            GameObject ballAvatar = Build.UI("BallAvatar", t);
            // This reads MatchScene.ball, stick, moveButtons and bot, so those must be built
            // before this panel. The ball size slider is built with 10 and 300.
            settings.Set("ball", MatchScene.ball.gameObject).Set("ballAvatar", ballAvatar)
                .Set("stick", MatchScene.stick).Set("moveButtons", MatchScene.moveButtons)
                .Set("curveAttackBtn", Build.UI("CurveAttack", t)).Set("stickMoodToggle", Switch("Stick")).Set("aiToggle", Switch("Bot"))
                .Set("stickForm", Switch("StickForm")).Set("resetCharctersPosition", Switch("ResetPositions"))
                .Set("ballSizeText", Build.LegacyText("BallSize", t)).Set("ballSizeSlider", Build.Slider("BallSizeSlider", t, 10, 300))
                .Set("aiCharacter", MatchScene.bot).Set("positionManager", positions.Add<PositionManager>())
                .Set("aiErrorSlider", Build.Slider("BotErrorSlider", t));
            // Each entry names a SettingManager field and an input named after it: "basicXForce"
            // becomes "BasicXForceField", with the first letter upper-cased.
            foreach (string name in new[] { "basicXForce", "basicYForce", "curveXForce", "curveYForce", "speed", "jumpSpeed", "ballRang", "powerUpBulletCount",
                "powerUpForceX", "powerUpForceY", "weaponRangeX", "weaponRangeY", "fireRate", "resistance", "gravity", "jumpMass" })
                settings.Set(name, Field(char.ToUpper(name[0]) + name.Substring(1)));
            // The toggle and slider are read back from the fields just set. Their listeners are
            // parameterless UnityActions, so the handlers get no value from the event.
            settings.Get<Toggle>("stickMoodToggle").onValueChanged.AddPersistentListener(new UnityAction(settings.ChangeMoveInputMood));
            settings.Get<Slider>("ballSizeSlider").onValueChanged.AddPersistentListener(new UnityAction(settings.ChangeBallSizeSlider));
            Build.Button("SaveSettings", t, settings.SaveSettings);
            // The difficulty buttons pass "E", "N" or "H" to ChangeDefuclty.
            foreach ((string name, string mode) in new[] { ("Easy", "E"), ("Normal", "N"), ("Hard", "H") })
                Build.Button<string>(name, t, settings.ChangeDefuclty, mode);
            // CloseSettings hides the panel with false.
            Build.Button<bool>("CloseSettings", t, panel.SetActive, false);
        }
    }
}
