// The main menu's dialogs (DialogController's prefabs in DialogNames order: settings, reward,
// social, profile, level-up) and the buttons that open them, the language switch, the badges
// (NotificationManager, NotificationHelper, NotifierObject/Notifier), the privacy policy and the
// developer panel that F2 toggles.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        public static partial class Menu
        {
            /// <summary>Its line1/line2/line3 are the daily chest board's chests: the board's builder sets them.</summary>
            public static NotificationHelper notificationHelper;
            /// <summary>The button click sound (SFXPlayer's clip).</summary>
            public static AudioClip clickSfx;
        }

        /// <summary>
        /// Opened by the settings dialog's Website button, which passes it to
        /// SettingDialog.OpenUrl.
        /// </summary>
        public const string WebsiteUrl = "https://example.com";
        public const string PrivacyPolicyUrl = "https://example.com/privacy";

        /// <summary>
        /// The order of steps matters. The click clip is loaded before any Sfx call copies it into
        /// a button. The notifications come first, so Menu.notificationHelper exists. The debug
        /// panel comes last and reads Menu.ui, which must already be assigned.
        /// </summary>
        static partial void BuildDialogPanels(Transform canvas)
        {
            Menu.clickSfx = Assets.Clip("click", 0.2f);
            // This sets Menu.notificationHelper. The daily chest board's builder hands its three
            // chest rows to that helper, so this step must run before that builder uses it.
            BuildNotifications(canvas);

            // Index 0 is Farsi and index 1 is English, matching each TextChecker source built by
            // DialogButton. For the Settings button, source[0] is the Farsi caption and source[1]
            // is "Settings".
            var language = Build.UI("LanguageManager", canvas).Add<LanguageManager>();
            // currentLanguage stays 1: English, the second listed; every TextChecker's source follows this order.
            language.LanguageId = new List<int> { (int)LanguageNames.Farsi, (int)LanguageNames.English };

            // The array order is the DialogNames order, so adding or moving a dialog means
            // changing the enum and this array together.
            var controller = Build.UI("DialogController", canvas).Add<DialogController>();
            controller.dialogs = new Dialog[] { SettingPanel(), RewardPanel(), SocialPanel(), ProfilePanel(), LevelUpPanel() };
            // Only the Settings label is kept, because it alone gets the locale font events below.
            // The Profile and Social labels keep their default font.
            TextMeshProUGUI settings = DialogButton("Settings", canvas, DialogNames.SettingPanel, "تنظیمات");
            DialogButton("Profile", canvas, DialogNames.ProfilePanel, "پروفایل");
            DialogButton("Social", canvas, DialogNames.SocialPanel, "دوستان");

            // The caption's font follows the selected locale, as the Localization font table gives it.
            var font = settings.Add<LocalizeStringEvent>().Add<LocalizeTMProFontEvent>();
            // Both font assets are empty runtime instances from Font that carry only a name. The
            // keys are locale codes, so selecting "en" or "fa" picks the matching asset.
            font.AssetReference.SetAsset("en", Font("font-latin"));
            font.AssetReference.SetAsset("fa", Font("font-persian"));
            // CreateDelegate binds the label's font setter as an instance delegate, so each
            // reported asset lands in settings.font. A name that did not match would throw
            // ArgumentException while the menu is built.
            font.OnUpdateAsset.AddPersistentListener((UnityAction<TMP_FontAsset>)Delegate.CreateDelegate(typeof(UnityAction<TMP_FontAsset>), settings, "set_font"));

            BuildPrivacyPolicy(canvas);
            BuildDebugPanel(canvas);
        }

        /// <summary>
        /// Builds a button with the click sound that opens the given dialog, and a label whose text
        /// starts as the English name. The label is returned so the caller can add components.
        /// </summary>
        private static TextMeshProUGUI DialogButton(string name, Transform parent, DialogNames dialog, string farsi)
        {
            Button button = Sfx(Build.Button(name, parent));
            button.Add<OpenButtonDialog>().dialogName = dialog;
            TextMeshProUGUI label = Build.Text(name + "Label", button.transform, name);
            // This array is indexed by LanguageManager's list order, Farsi first and English
            // second, so both orders must stay in step.
            label.Add<TextChecker>().source = new[] { farsi, name };
            return label;
        }

        private static Button Sfx(Button button)
        {
            button.Add<SFXPlayer>().Set("clip", Menu.clickSfx);
            return button;
        }

        private static TMP_FontAsset Font(string name)
        {
            // Each call makes a new, empty font asset with only its name set, so the two locales
            // never share an instance.
            var font = ScriptableObject.CreateInstance<TMP_FontAsset>();
            font.name = name;
            return font;
        }

        #region Dialogs

        /// <summary>A dialog prefab: a canvas with its Dialog, an Animator for the "close" trigger and the hiding clip.</summary>
        private static Dialog DialogPrefab<T>(string name, Action<T, Transform> fill) where T : Dialog => Engine.Asset(() =>
        {
            GameObject go = Build.UI(name);
            go.Add<Canvas>();
            Build.Animator(go);
            T dialog = go.Add<T>();
            dialog.hidingAnimation = Assets.AnimationClip("dialog-hide", 0.3f);
            dialog.Set("onEnableSfx", Assets.Clip("dialog-open"));
            // The fill runs last, after the Dialog, its hiding clip and its opening sound are set,
            // so it can bind buttons to the dialog's methods and set its fields.
            fill(dialog, go.transform);
            return dialog;
        });

        private static Dialog SettingPanel() => DialogPrefab<SettingDialog>("SettingPanel", (d, t) =>
        {
            // The Rename button below passes this field's textComponent to ChangeName, not the
            // field itself.
            TMP_InputField field = Build.Input("RenameField", t);
            Button debug = Build.Button("DebugButton", t);
            debug.onClick.AddPersistentListener((UnityAction)debug.Add<DebugPanelButton>().OnOpen);
            d.Set("music", VolumeSlider("MusicVolume", t)).Set("sfx", VolumeSlider("SfxVolume", t))
                .Set("nameBox", field).Set("debug", debug.gameObject);
            Sfx(Build.Button<TMP_Text>("Rename", t, d.ChangeName, field.textComponent));
            // One button per language, named by the enum's ToString (for example "Farsi" and
            // "English"), each carrying its language for ChangeLanguageButton.
            foreach (LanguageNames language in new[] { LanguageNames.Farsi, LanguageNames.English })
                Sfx(Build.Button(language.ToString(), t)).Add<ChangeLanguageButton>().languageNames = language;
            Sfx(Build.Button<string>("Website", t, d.OpenUrl, WebsiteUrl));
            Build.Button("CloseSettings", t, d.CloseBtn);
        });

        /// <summary>A slider laid out as the settings dialog reads it: child 2/0/0 is the handle's icon.</summary>
        private static Slider VolumeSlider(string name, Transform parent)
        {
            Slider slider = Build.Slider(name, parent);
            // Background is created before HandleSlideArea, and this creation order sets the
            // sibling indexes behind the 2/0/0 path. Swapping these lines moves the icon off that
            // path.
            Build.UI("Background", slider.transform);
            Build.Image(name + "Icon", Build.UI("Handle", Build.UI("HandleSlideArea", slider.transform).transform).transform);
            return slider;
        }

        private static Dialog RewardPanel() => DialogPrefab<RewardDialog>("RewardPanel", (d, t) =>
        {
            Build.Text("RewardMessage", t, "Reward");
            Build.Button("CloseReward", t, d.BtnClose);
        });

        private static Dialog SocialPanel() => DialogPrefab<SocialDialog>("SocialPanel", (d, t) =>
        {
            Transform list = Build.UI("Friends", t).transform;
            // Three fixed friend entries. For i = 0 this makes Friend0, labelled "Player 1", and
            // each button passes its own Animator to FriendButton.
            for (int i = 0; i < 3; i++)
            {
                Button friend = Build.Button("Friend" + i, list);
                friend.onClick.AddPersistentListener<Animator>(d.FriendButton, Build.Animator(friend.gameObject));
                Build.Text("FriendName" + i, friend.transform, "Player " + (i + 1));
            }
            Build.Button("CloseSocial", t, d.CloseBtn);
        });

        private static Dialog ProfilePanel() => DialogPrefab<ProfileDialog>("ProfilePanel", (d, t) =>
        {
            // Each pair is a ProfileDialog field and the name of the text built for it; the
            // "games" field, for example, gets the text named Games.
            var texts = new[] { ("lvlText", "ProfileLevel"), ("playerName", "ProfileName"), ("currentTrophyName", "CurrentArena"),
                ("highestTrophyName", "HighestArena"), ("currentTrophy", "Trophies"), ("highestTrophy", "HighestTrophies"),
                ("winStreak", "WinStreak"), ("games", "Games"), ("winRate", "WinRate"), ("goals", "Goals"),
                ("goalStreak", "GoalRecord"), ("registeration", "Registered"), ("favoriteSkinName", "FavoriteSkin") };
            foreach ((string field, string name) in texts) d.Set(field, Build.Text(name, t));
            // For the skins array below, a character with skins ch-0, ch-1 and one more gives that
            // skin's image plus two skin-slot sprites. A character with five further skins gives
            // only the first three, so each character always yields exactly three entries.
            var characters = Assets.Data<CharactersScriptableObject>("Characters");
            // Three sprites a character, in character order: its skins past the two starting ones.
            Sprite[] skins = characters.characters.SelectMany(c => c.skins.Where(s => s.skinKey != "ch-0" && s.skinKey != "ch-1")
                .Select(s => s.skinImage).Concat(Enumerable.Repeat(Assets.Sprite("skin-slot"), 3)).Take(3)).ToArray();
            d.Set("currentTrophyPlatform", Build.Image("CurrentArenaIcon", t)).Set("highestTrophyPlatform", Build.Image("HighestArenaIcon", t))
                .Set("favoriteSkinFrame", Build.Image("FavoriteSkinFrame", t)).Set("noSkins", Build.Text("NoSkins", t, "No skins yet").gameObject)
                .Set("_characters", characters).Set("skins", skins);
            d.skinBox = Build.UI("SkinBox", Build.UI("Skins", t).transform, false);
            d.skinBox.Add<RawImage>();
            Build.Button("CloseProfile", t, d.CloseBtn);
        });

        private static Dialog LevelUpPanel() => DialogPrefab<LevelUpDialog>("LevelUpPanel", (d, t) =>
        {
            d.Set("level", Build.Text("LevelUpLevel", t)).Set("coinCount", Build.Text("LevelUpCoins", t)).Set("drinkCount", Build.Text("LevelUpDrinks", t));
            Build.Button("CloseLevelUp", t, d.CloseBtn);
        });

        #endregion

        #region Badges

        /// <summary>The notification list, its rules and the menu's badges; the manager wakes before the badges read it.</summary>
        private static void BuildNotifications(Transform canvas)
        {
            // NotificationManager and NotificationHelper sit on the same object, which is created
            // before both badges.
            GameObject go = Build.UI("Notifications", canvas);
            var manager = go.Add<NotificationManager>();
            manager.levelUpIconSprite = Assets.Sprite("badge-levelup");
            manager.GeneralIconSprite = Assets.Sprite("badge-general");
            Menu.notificationHelper = go.Add<NotificationHelper>();
            Badge("DailyChestBadge", canvas, "DAILYCHEST");
            Badge("CharactersBadge", canvas, "CHARACTER");
        }

        /// <summary>A badge: the daily chest button's ("DAILYCHEST") or the characters button's (any "CHARACTER|..." level-up).</summary>
        private static void Badge(string name, Transform parent, string id)
        {
            GameObject go = Build.UI(name, parent);
            // Each badge carries a left and a right placeholder image, each with a "!" mark, and
            // its NotificationId on a second component.
            go.Add<Notifier>().Set("leftPlaceholder", BadgeImage(name + "Left", go.transform)).Set("rightPlaceholder", BadgeImage(name + "Right", go.transform));
            go.Add<NotifierObject>().NotificationId = id;
        }

        private static Image BadgeImage(string name, Transform parent)
        {
            Image image = Build.Image(name, parent);
            Build.Text(name + "Mark", image.transform, "!");
            return image;
        }

        #endregion

        private static void BuildPrivacyPolicy(Transform canvas)
        {
            GameObject go = Build.UI("PrivacyPolicy", canvas);
            var policy = go.Add<PrivacyPolicyUiController>();
            Build.Text("PolicyText", go.transform, "Please read and accept the privacy policy.");
            Build.Button<string>("PolicyLink", go.transform, policy.OpenLink, PrivacyPolicyUrl);
            // Accept saves the consent; the scene's button also hides the panel.
            Build.Button("AcceptPolicy", go.transform, policy.Accept).onClick.AddPersistentListener<bool>(go.SetActive, false);
        }

        /// <summary>The developer panel, inactive until F2 (GameManager) or its settings button opens it.</summary>
        private static void BuildDebugPanel(Transform canvas)
        {
            GameObject go = Build.UI("DebugPanel", canvas, false);
            var panel = go.Add<DebugPanel>();
            // Option indexes follow this list, 0 for Coin up to 5 for DailyQuestBarValue, so
            // reordering it changes which entry each index selects.
            panel.playerItemsDropDown = Dropdown("DebugItem", go.transform, "Coin", "Gem", "Energy Drink", "Trophy", "XP", "DailyQuestBarValue");
            panel.playerItemAmount = Build.Input("DebugAmount", go.transform);
            // One option per character in the Characters asset's order, each showing its nickname.
            panel.keyCharacterDropDown = Dropdown("DebugCharacter", go.transform,
                Assets.Data<CharactersScriptableObject>("Characters").characters.Select(c => c.characterNickName.ToString()).ToArray());
            panel.key_Text = Build.Input("DebugCount", go.transform);
            panel.mainMenuController = Menu.ui;
            // GetComponentInChildren searches only active objects by default and returns null when
            // none is found. The trophy slider must therefore be active under Menu.ui when this
            // runs.
            panel.trophySlider = Menu.ui.GetComponentInChildren<TrophySliderUiController>();
            panel.chest = ScriptableObject.CreateInstance<ChestCreator>();
            panel.chest.itemCount = 2;
            var buttons = new (string, UnityAction)[] { ("AddItem", panel.SetPlayerItems), ("SetKeys", panel.SetKey), ("AddCards", panel.AddCard),
                ("UnlockCharacters", panel.AddAllCharacters), ("UnlockSkins", panel.AddAllSkinsToCurrentCharacter),
                ("LogItems", panel.GetItems), ("LogCards", panel.GetCards), ("CloseDebug", panel.ClosePanel) };
            foreach ((string name, UnityAction call) in buttons) Sfx(Build.Button(name, go.transform, call));
        }

        private static TMP_Dropdown Dropdown(string name, Transform parent, params string[] options)
        {
            // The caption is assigned before the options are added, so RefreshShownValue can write
            // the selected option into it; for DebugItem that is Coin, at index 0.
            var dropdown = Build.UI(name, parent).Add<TMP_Dropdown>();
            dropdown.captionText = Build.Text(name + "Caption", dropdown.transform);
            dropdown.AddOptions(options.ToList());
            dropdown.RefreshShownValue();
            return dropdown;
        }
    }
}
