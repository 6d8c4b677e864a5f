// The main menu's shop: the panel with its four sections and tabs, the skin, chest, coin and gem
// pop-ups (the gem pop-up is a prefab with an IAPButton), the not-enough-resources pop-up, the
// chest reveal (ChestRewardPanel, ChestUI, RewardItem prefabs with their placeholder clips), the
// new-skin reveal (UnlockNewSkin with its camera blending) and the IAPManager with the shop data.
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        public static partial class Menu
        {
            public static ShopPanelConroller shop;
            /// <summary>The chest reveal, shared by the shop, the daily chests and the daily missions.</summary>
            public static ChestRewardPanel chestRewardPanel;
        }

        /// <summary>The open clip's event starts the first reward; a reward's release clip ends with its event.</summary>
        public const float ChestOpenEvent = 0.5f, RewardReleaseClip = 1f;

        /// <summary>
        /// Order matters here: the chest reveal is built before the shop panel so the local
        /// chestPanel can be handed to the shop below. The shop reads Menu.ui, which BuildHeader
        /// fills earlier in BuildMainMenu; if this ran before that, mainMenuUIController would stay
        /// null.
        /// </summary>
        static partial void BuildShopPanels(Transform canvas)
        {
            // IAPManager is a root object with no canvas parent, carrying both the IAPListener and
            // the IAPManager, whose shopData is loaded from the "ShopConfig" asset.
            GameObject iap = Build.Obj("IAPManager");
            iap.Add<IAPListener>();
            iap.Add<IAPManager>().shopData = Assets.Data<ShopDataScriptableObject>("ShopConfig");

            // Stored in Menu as well as the local so that other builders can reach the same
            // instance; the local is passed into the shop's chestRewardPanel field further down.
            ChestRewardPanel chestPanel = Menu.chestRewardPanel = BuildChestRewardPanel(canvas);
            BuildUnlockNewSkin(canvas);

            // Built with false like the pop-ups; the Shop button below shows it by calling
            // SetActive(true), and CloseShop hides it again with false.
            GameObject panel = Build.UI("ShopPanel", canvas, false);
            var shop = Menu.shop = panel.Add<ShopPanelConroller>();
            Build.Button<bool>("Shop", canvas, panel.SetActive, true);
            Build.Button<bool>("CloseShop", panel.transform, panel.SetActive, false);
            // ShopLinks sits on the canvas rather than inside the panel, and its shop field points
            // at the controller above, so AddGems and AddCoins can jump into a section from
            // outside the shop.
            var links = Build.UI("ShopLinks", canvas).Add<MoveToShopSection>().Set("shop", shop);
            // The section is passed as a string built with nameof, so it always spells a
            // ShopSection member; renaming a member renames the argument with it.
            Build.Button<string>("AddGems", links.transform, links.MoveTo, nameof(ShopPanelConroller.ShopSection.Gems));
            Build.Button<string>("AddCoins", links.transform, links.MoveTo, nameof(ShopPanelConroller.ShopSection.Coins));

            Transform t = panel.transform;
            // The three arrays are matched by index: tab i gets tabNames[i] and calls moves[i]. So
            // GemsTab (index 2) calls MoveToSectionResources. The Animators go to the shop as
            // sectionsBtn in the same order.
            var tabs = new Animator[4];
            string[] tabNames = { "SkinsTab", "ChestsTab", "GemsTab", "CoinsTab" };
            UnityEngine.Events.UnityAction[] moves = { shop.MoveToSectionSkins, shop.MoveToSectionChests, shop.MoveToSectionResources, shop.MoveToSectionCoins };
            for (int i = 0; i < 4; i++) tabs[i] = Build.Button(tabNames[i], t, moves[i]).Add<Animator>();

            // The Scroll object holds Content. The cast to RectTransform assumes Build.UI gives UI
            // objects a RectTransform, because ScrollRect.content needs one.
            Transform content = Build.UI("Content", Build.UI("Scroll", t).transform).transform;
            var scroll = content.parent.gameObject.Add<ScrollRect>();
            scroll.content = (RectTransform)content;

            var skins = new ShopSkin[3];
            var chests = new ShopChest[3];
            var gemPacks = new ShopGemPack[3];
            var coinPacks = new ShopCoinPack[3];
            // Each pass adds four children to Content in turn, so the children alternate
            // ShopSkin0, ShopChest0, GemPack0, CoinPack0, ShopSkin1, and so on, rather than being
            // grouped by section.
            for (int i = 0; i < 3; i++)
            {
                Button b = Build.Button("ShopSkin" + i, content);
                var skin = skins[i] = b.Add<ShopSkin>();
                // A persistent listener is saved with the button, so a click calls this card's
                // Select.
                b.onClick.AddPersistentListener(new UnityEngine.Events.UnityAction(skin.Select));
                skin.skinImage = Build.Image("SkinImage", b.transform);
                skin.gemIcon = Build.Image("GemIcon", b.transform);
                skin.amount = Build.Text("SkinPrice", b.transform);
                // The description starts with the text "Owned" and is built with false, like the
                // shop's other hidden parts.
                skin.description = Build.Text("Owned", b.transform, "Owned", false);

                b = Build.Button("ShopChest" + i, content);
                var chest = chests[i] = b.Add<ShopChest>();
                b.onClick.AddPersistentListener(new UnityEngine.Events.UnityAction(chest.Select));
                // Each string passed to Set names a field of that component, so the spelling and
                // case must match it exactly; the chest uses "titleText" while the packs use
                // "TitleText".
                chest.Set("titleText", Build.Text("ChestTitle", b.transform)).Set("lidImage", Build.Image("Lid", b.transform))
                    .Set("bodyImage", Build.Image("Body", b.transform)).Set("amountText", Build.Text("ChestPrice", b.transform));

                b = Build.Button("GemPack" + i, content);
                var gems = gemPacks[i] = b.Add<ShopGemPack>();
                b.onClick.AddPersistentListener(new UnityEngine.Events.UnityAction(gems.Select));
                gems.Set("TitleText", Build.Text("GemPackTitle", b.transform)).Set("costText", Build.Text("GemPackPrice", b.transform))
                    .Set("amountText", Build.Text("GemPackAmount", b.transform)).Set("icon", Build.Image("Icon", b.transform));

                b = Build.Button("CoinPack" + i, content);
                var coins = coinPacks[i] = b.Add<ShopCoinPack>();
                b.onClick.AddPersistentListener(new UnityEngine.Events.UnityAction(coins.Select));
                coins.Set("TitleText", Build.Text("CoinPackTitle", b.transform)).Set("costText", Build.Text("CoinPackPrice", b.transform))
                    .Set("amountText", Build.Text("CoinPackAmount", b.transform)).Set("icon", Build.Image("Icon", b.transform));
            }

            // Menu.ui must already be set at this point (see the method's order above).
            shop.mainMenuUIController = Menu.ui;
            // The four sections at the quarters of the scroll.
            shop.Set("chestsSection", 0.25f).Set("resourcesSection", 0.5f).Set("CoinsSection", 1f);
            // The pop-ups are built on the canvas and wired straight into the shop. The gem pop-up
            // is different: it is a prefab from GemsPopUpPrefab, and the shop keeps only a
            // reference to it.
            shop.Set("scroll", scroll).Set("chestRewardPanel", chestPanel).Set("sectionsBtn", tabs)
                .Set("shopSkins", skins).Set("shopChests", chests).Set("gemPacks", gemPacks).Set("coinPacks", coinPacks)
                .Set("shopSkinTimeOut", Build.Text("SkinOfferTime", t))
                .Set("notEnoughResourcesPopUp", NotEnoughResourcesPopUp(canvas))
                .Set("skinPopUp", SkinPopUp(canvas)).Set("chestPopUp", ChestPopUp(canvas))
                .Set("coinsPopUp", CoinsPopUp(canvas)).Set("gemPopUpReference", GemsPopUpPrefab());
        }

        /// <summary>
        /// The pop-up starts hidden. GetGems calls the pop-up's MoveToSection, and CloseNotEnough
        /// hides it with SetActive(false).
        /// </summary>
        private static NotEnoughResourcesPopUp NotEnoughResourcesPopUp(Transform canvas)
        {
            GameObject go = Build.UI("NotEnoughResources", canvas, false);
            var popUp = go.Add<NotEnoughResourcesPopUp>();
            Build.Text("NotEnoughMessage", go.transform, "Not enough gems");
            Build.Button("GetGems", go.transform, popUp.MoveToSection);
            Build.Button<bool>("CloseNotEnough", go.transform, go.SetActive, false);
            return popUp;
        }

        private static SkinPopUp SkinPopUp(Transform canvas)
        {
            GameObject go = Build.UI("SkinPopUp", canvas, false);
            var popUp = go.Add<SkinPopUp>();
            // errorMessageFormat has one {0} placeholder, so a composite format with one argument
            // fills it; formatting with "Gold" gives "Unlock Gold first". The errorText starts
            // empty and is built with false.
            popUp.Set("errorMessageFormat", "Unlock {0} first").Set("skinImage", Build.Image("SkinPopUpImage", go.transform))
                .Set("skinName", Build.Text("SkinPopUpName", go.transform)).Set("amountText", Build.Text("SkinPopUpPrice", go.transform))
                .Set("errorText", Build.Text("SkinPopUpError", go.transform, "", false))
                .Set("purchaseButton", Build.Button("BuySkin", go.transform, popUp.OnPurchase));
            // This pop-up closes through its own Close method rather than SetActive, which the
            // other pop-ups do too.
            Build.Button("CloseSkinPopUp", go.transform, popUp.Close);
            return popUp;
        }

        private static ChestPopUp ChestPopUp(Transform canvas)
        {
            GameObject go = Build.UI("ChestPopUp", canvas, false);
            var popUp = go.Add<ChestPopUp>();
            // The chest pop-up draws the chest from two images, lid and body, like the ShopChest
            // cards.
            popUp.Set("chestLidImage", Build.Image("ChestPopUpLid", go.transform)).Set("chestBodyImage", Build.Image("ChestPopUpBody", go.transform))
                .Set("amountText", Build.Text("ChestPopUpPrice", go.transform)).Set("titleText", Build.Text("ChestPopUpTitle", go.transform))
                .Set("errorText", Build.Text("ChestPopUpError", go.transform, "", false))
                .Set("purchaseButton", Build.Button("BuyChest", go.transform, popUp.OnPurchase));
            Build.Button("CloseChestPopUp", go.transform, popUp.Close);
            return popUp;
        }

        private static CoinsPopUp CoinsPopUp(Transform canvas)
        {
            GameObject go = Build.UI("CoinsPopUp", canvas, false);
            var popUp = go.Add<CoinsPopUp>();
            // Unlike the gem pop-up's plain string, purchasedMessageText is a text object that
            // starts with "Purchased!". The price icon is an image named CoinsPopUpGemIcon, wired
            // as currencyIcon.
            popUp.Set("icon", Build.Image("CoinsPopUpIcon", go.transform)).Set("titleText", Build.Text("CoinsPopUpTitle", go.transform))
                .Set("costText", Build.Text("CoinsPopUpPrice", go.transform)).Set("amountText", Build.Text("CoinsPopUpAmount", go.transform))
                .Set("errorText", Build.Text("CoinsPopUpError", go.transform, "", false))
                .Set("purchasedMessageText", Build.Text("CoinsPurchased", go.transform, "Purchased!", false))
                .Set("currencyIcon", Build.Image("CoinsPopUpGemIcon", go.transform))
                .Set("amountPanel", Build.UI("AmountPanel", go.transform).transform)
                .Set("purchaseButton", Build.Button("BuyCoins", go.transform, popUp.OnPurchase));
            Build.Button("CloseCoinsPopUp", go.transform, popUp.Close);
            return popUp;
        }

        /// <summary>The gem pop-up the shop instantiates per pack: its purchase button carries the IAPButton.</summary>
        private static GemsPopUp GemsPopUpPrefab() => Engine.Asset(() =>
        {
            // Built with no parent, so the prefab stands alone until the shop instantiates it.
            GameObject go = Build.UI("GemsPopUp");
            var popUp = go.Add<GemsPopUp>();
            Button buy = Build.Button("BuyGems", go.transform, popUp.OnPurchase);
            // The IAPButton sits on the same button that calls OnPurchase and is wired as
            // purchaseButton.
            buy.Add<IAPButton>();
            popUp.Set("purchasedMessage", "Purchased!").Set("titleText", Build.Text("GemsPopUpTitle", go.transform))
                .Set("icon", Build.Image("GemsPopUpIcon", go.transform)).Set("amountText", Build.Text("GemsPopUpAmount", go.transform))
                .Set("costText", Build.Text("GemsPopUpPrice", go.transform)).Set("errorText", Build.Text("GemsPopUpError", go.transform, "", false))
                .Set("purchaseButton", buy);
            Build.Button("CloseGemsPopUp", go.transform, popUp.Close);
            return popUp;
        });

        /// <summary>
        /// The chest reveal. ChestUI's open clip fires Anim_OnOpen; each reward plays its release clip
        /// and moves on by its own timer; a tap anywhere skips, and after the summary closes.
        /// </summary>
        private static ChestRewardPanel BuildChestRewardPanel(Transform canvas)
        {
            // Hidden when built, like the other pop-ups.
            GameObject go = Build.UI("ChestRewardPanel", canvas, false);
            var panel = go.Add<ChestRewardPanel>();
            // SkipChest is added as the first child, and later UI siblings draw above earlier
            // ones. So the chest, message and rewards cover the skip button where they overlap.
            Build.Button("SkipChest", go.transform, panel.Skip);
            panel.rewardContainer = Build.UI("RewardContainer", go.transform).transform;

            GameObject ui = Build.UI("ChestUI", go.transform);
            var chestUI = panel.chestUI = ui.Add<ChestUI>();
            // The open clip is 1 second long, and its event sits at ChestOpenEvent (0.5), so
            // Anim_OnOpen fires halfway through. nameof keeps the event's method name in step with
            // ChestUI.
            Build.Animator(ui).AddState("Chest_Open", 1, trigger: "Open").AddEvent(ChestOpenEvent, nameof(ChestUI.Anim_OnOpen));
            chestUI.lid = Build.Image("ChestLid", ui.transform);
            chestUI.body = Build.Image("ChestBody", ui.transform);
            // The chest UI and the panel both get the same Menu.ui controller in one chained
            // assignment.
            chestUI.mainMenuController = panel.mainMenuController = Menu.ui;
            // rewardResultPanelMessage is given the text's Transform, not the text component,
            // since that is what the field is set to here.
            chestUI.Set("rewardResultPanel", Build.UI("RewardResult", ui.transform).transform)
                .Set("rewardResultPanelMessage", Build.Text("RewardResultMessage", ui.transform, "Tap to continue").transform);

            panel.message = Build.Text("ChestMessage", go.transform, "Tap to open");
            // Each RewardPrefab call builds its own prefab under a different name, giving five
            // separate reward templates.
            panel.cardRewardPrefab = RewardPrefab("CardReward");
            panel.coinRewardPrefab = RewardPrefab("CoinReward");
            panel.itemRewardPrefab = RewardPrefab("ItemReward");
            panel.energyDrinkRewardPrefab = RewardPrefab("DrinkReward");
            panel.gemRewardPrefab = RewardPrefab("GemReward");
            // One light sprite and one opening sound for each of the common, rare and epic chests,
            // plus a click sound, all set by field name.
            panel.Set("noorOnChest", Build.Image("ChestLight", go.transform))
                .Set("commonLight", Assets.Sprite("light-common")).Set("rareLight", Assets.Sprite("light-rare")).Set("epicLight", Assets.Sprite("light-epic"))
                .Set("commonSfxChestOpen", Assets.Clip("chest-common")).Set("rareSfxChestOpen", Assets.Clip("chest-rare"))
                .Set("epicSfxChestOpen", Assets.Clip("chest-epic")).Set("sfxChestClicked", Assets.Clip("chest-click"));
            return panel;
        }

        /// <summary>
        /// The reward template is built without a parent so it can be instantiated into the panel's
        /// rewardContainer.
        /// </summary>
        private static RewardItem RewardPrefab(string name) => Engine.Asset(() =>
        {
            GameObject go = Build.UI(name);
            var item = go.Add<RewardItem>();
            Image image = Build.Image("RewardImage", go.transform);
            // The image uses the shared "reward" material.
            image.material = Assets.Material("reward");
            item.countText = Build.Text("RewardCount", go.transform);
            item.description = Build.Text("RewardName", go.transform);
            item.Set("image", image).Set("goalBlockerSprite", Assets.Sprite("goal-blocker")).Set("sheildSprite", Assets.Sprite("shield"))
                .Set("coinSprite", Assets.Sprite("coin")).Set("openSfx", Assets.Clip("reward-open"));
            // The release clip is RewardReleaseClip (1) seconds long, and its event is at the same
            // 1, so Anim_OnAnimationEnded fires on the clip's last moment.
            Build.Animator(go).AddState("Reward_Release", RewardReleaseClip, trigger: "Release")
                .AddEvent(RewardReleaseClip, nameof(RewardItem.Anim_OnAnimationEnded));
            return item;
        });

        /// <summary>The new-skin reveal: the avatar drops in under the blending camera; its skip panel closes it.</summary>
        private static void BuildUnlockNewSkin(Transform canvas)
        {
            // Built with false and only activated at the end. Unity defers Awake and OnEnable on
            // inactive objects, so UnlockNewSkin first runs after all its fields below are set.
            GameObject go = Build.UI("UnlockNewSkin", canvas, false);
            var unlock = go.Add<UnlockNewSkin>();
            // The reveal root stays hidden even after the outer object is activated.
            GameObject root = Build.UI("NewSkinReveal", go.transform, false);
            GameObject avatar = Build.UI("NewSkinAvatar", root.transform);
            // The avatar's starting place, (-67, 300), in the root's local space.
            avatar.transform.localPosition = new Vector3(-67, 300, 0);
            avatar.Add<Spine.Unity.SkeletonMecanim>();
            Build.Animator(avatar).AddState("Ground", 0.5f, trigger: "Ground");
            // FloatingSurfing is added disabled, so it does nothing until something enables it.
            avatar.Add<FloatingSurfing>().enabled = false;

            // The camera is built with false and given an Animator without states; its blending
            // component is wired to UnlockNewSkin as blendingCamera.
            GameObject camera = Build.Obj("NewSkinCamera", go.transform, false);
            Build.Animator(camera);
            var blending = camera.Add<NewSkinUnlockCameraBlending>();

            GameObject skipPanel = Build.UI("NewSkinSkipPanel", root.transform, false);
            // One tap runs three persistent listeners, each passing false: it hides the reveal
            // root, the skip panel and the camera.
            Button skip = Build.Button<bool>("SkipNewSkin", skipPanel.transform, root.SetActive, false);
            skip.onClick.AddPersistentListener(new UnityEngine.Events.UnityAction<bool>(skipPanel.SetActive), false);
            skip.onClick.AddPersistentListener(new UnityEngine.Events.UnityAction<bool>(camera.SetActive), false);

            unlock.Set("avatar", avatar.transform).Set("speed", 800f)
                .Set("movementEffect", Build.UI("MovementEffect", root.transform, false))
                .Set("lightingImpact", Build.UI("LightingImpact", root.transform, false))
                .Set("shownEffect", Build.Obj("ShownEffect", root.transform).Add<ParticleSystem>())
                .Set("newSkinName", Build.Text("NewSkinName", root.transform, "", false))
                .Set("skipPanel", skipPanel).Set("blendingCamera", blending);
            // Activation comes last; see the note where the object is built.
            go.SetActive(true);
        }
    }
}
