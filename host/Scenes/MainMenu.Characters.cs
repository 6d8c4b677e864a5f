// The main menu's character panels: the characters panel (cards, preview, skins, stats, select),
// the upgrade panel and popup, the workbench (weapon, elementals, items) and the energy panel; and
// the header's energy bar, which follows the current character.
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        public static partial class Menu
        {
            public static GameObject charactersPanel;
            public static GameObject workbenchPanel;
            public static EnergyPanel energy;
        }

        static partial void BuildCharacterPanels(Transform canvas)
        {
            // The header's bar: the same text, slider and icon as the header's, for the current character.
            MainMenuUIController header = Menu.ui;
            header.Get<Slider>("energySlider").gameObject.Add<EnergyProgressBar>()
                .Set("energyIcon", header.Get<Image>("energyIcon")).Set("energySlider", header.Get<Slider>("energySlider"))
                .Set("energyText", header.Get<TMP_Text>("energyTxt"))
                .Set("energyIconEmpty", Assets.Sprite("energy-empty")).Set("normalEnergyIcon", Assets.Sprite("energy"));

            BuildEnergyPanel();
            BuildCharactersPanel(canvas);
            BuildWorkbench(canvas);
        }


        /// <summary>A panel, closed at the start, with the menu button that opens it and its own close button.</summary>
        private static GameObject Panel(string name, Transform canvas, string open, string close)
        {
            GameObject panel = Build.UI(name, canvas, false);
            Build.Button<bool>(open, canvas, panel.SetActive, true);
            Build.Button<bool>(close, panel.transform, panel.SetActive, false);
            return panel;
        }

        /// <summary>A button whose first child is its label.</summary>
        private static Button LabelButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick, string label)
        {
            Button b = Build.Button(name, parent, onClick);
            Build.Text(name + "Label", b.transform, label);
            return b;
        }

        private static EnergyProgressBar EnergyBar(string name, Transform parent)
        {
            GameObject go = Build.UI(name + "Bar", parent);
            return go.Add<EnergyProgressBar>()
                .Set("energyIcon", Build.Image(name + "Icon", go.transform)).Set("energySlider", Build.Slider(name + "Slider", go.transform))
                .Set("energyText", Build.Text(name, go.transform))
                .Set("energyIconEmpty", Assets.Sprite("energy-empty")).Set("normalEnergyIcon", Assets.Sprite("energy"));
        }

        private static void BuildEnergyPanel()
        {
            GameObject go = Menu.energyPanel;
            Transform p = go.transform;
            var panel = Menu.energy = go.Add<EnergyPanel>();
            panel.energyProgressBar = EnergyBar("PanelEnergy", p);
            GameObject shop = Build.UI("ShopNotification", p, false);
            Build.Text("ShopNotificationText", shop.transform, "Not enough gems: visit the shop");
            Build.Button<bool>("CloseShopNotification", shop.transform, shop.SetActive, false);
            panel.Set("remainingTime", Build.Text("RemainingTime", p))
                .Set("characterImage", Build.Image("EnergyCharacter", p))
                .Set("characterNameText", Build.Text("EnergyCharacterName", p))
                .Set("previousButton", Build.Button("PreviousCharacter", p, panel.OnPreviousButtonClicked))
                .Set("nextButton", Build.Button("NextCharacter", p, panel.OnNextButtonClicked))
                .Set("useDrinkButton", LabelButton("UseDrink", p, panel.OnUseEnergyDrink, ""))
                .Set("fillButton", LabelButton("FillEnergy", p, panel.OnFillEnergy, ""))
                .Set("shopNotification", shop)
                .Set("mainMenu", Menu.ui);
            Build.Button("CloseEnergy", p, panel.Close);
        }

        private static void BuildCharactersPanel(Transform canvas)
        {
            GameObject go = Menu.charactersPanel = Panel("CharacterPanel", canvas, "Characters", "CloseCharacters");
            Transform p = go.transform;
            var ui = go.Add<CharacterUIController>();

            GameObject scroll = Build.UI("CharacterScroll", p);
            var content = (RectTransform)Build.UI("Options", scroll.transform).transform;
            var scrollRect = scroll.Add<ScrollRect>();
            scrollRect.content = content;
            scroll.Add<MoveScrollViewToItem>().Set("content", content).Set("items", content)
                .Set("focusPos", Build.UI("FocusPoint", scroll.transform).transform)
                .Set("directon", MoveScrollViewToItem.ScrollDirection.Horizontal)
                .Set("defaultScale", Vector3.one).Set("distanceThreshold", 1f);

            GameObject preview = Build.Obj("CharacterPreview", p);
            var previewSkeleton = preview.Add<SkeletonMecanim>();
            GameObject skinLocked = Build.UI("SkinLocked", p, false);
            Build.Text("SkinLockedText", skinLocked.transform, "Skin locked");

            GameObject selector = Build.UI("SkinSelector", p);
            var skins = selector.Add<SkinSelector>();
            Transform dots = Build.UI("Dots", selector.transform).transform;
            Build.UI("DotsStart", dots);
            skins.Set("skinIndexIndicator", Build.Text("SkinIndex", selector.transform))
                .Set("shiftLeftButton", Build.Button("SkinLeft", selector.transform, skins.OnShiftLeft))
                .Set("shiftRightButton", Build.Button("SkinRight", selector.transform, skins.OnShiftRight))
                .Set("selectionPointParent", dots)
                .Set("selectionPointReference", Engine.Asset(() =>
                {
                    GameObject dot = Build.UI("Dot");
                    dot.Add<SkinSelectorSelectionPoint>().Set("image", dot.Add<Image>())
                        .Set("selectedSprite", Assets.Sprite("dot-on")).Set("unselectedSprite", Assets.Sprite("dot-off"));
                    return dot;
                }));

            ui.Set("networkMainMenuUiController", Menu.network).Set("mainMenuUIController", Menu.ui)
                .Set("speed", Build.Text("Speed", p)).Set("punchAmount", Build.Text("Punch", p))
                .Set("characterName", Build.Text("CharacterName", p))
                .Set("speedSlider", Build.Slider("SpeedSlider", p, 0, 100)).Set("speedUpdateSlider", Build.Slider("SpeedNextSlider", p, 0, 100))
                .Set("punchSlider", Build.Slider("PunchSlider", p, 0, 100)).Set("punchUpdateSlider", Build.Slider("PunchNextSlider", p, 0, 100))
                .Set("energyProgressBar", EnergyBar("CharacterEnergy", p))
                .Set("characterOptionReference", OptionPrefab())
                .Set("optionsContainer", content).Set("scrollView", scrollRect)
                .Set("characterIconRenderer", previewSkeleton)
                .Set("characterSelectButton", LabelButton("Select", p, ui.OnSelectButtonClicked, "Select"))
                .Set("skinSelector", skins).Set("skinNameText", Build.Text("SkinName", p))
                .Set("skinLockedImage", skinLocked.Add<SpriteRenderer>())
                .Set("energyPanel", Menu.energy)
                .Set("selectSfx", Assets.Clip("select"));
            Build.Button("CharacterEnergyButton", p, ui.OnSelectEnergyPanel);
            Build.Button("Upgrade", p, ui.OpenUpgradePanel);
            BuildUpgrade(ui, p);
        }

        /// <summary>A character card: icon, lock mark and level-up badge.</summary>
        private static CharacterOption OptionPrefab() => Engine.Asset(() =>
        {
            GameObject go = Build.UI("Option");
            Image background = go.Add<Image>();
            go.Add<CharacterSelectorScrollItem>();
            var option = go.Add<CharacterOption>();
            option.iconRenderer = Build.Image("CharacterIcon", go.transform);
            option.Set("backgroundImage", background).Set("lockedTint", Color.gray)
                .Set("lockSprite", Build.Text("Locked", go.transform, "LOCKED").gameObject)
                .Set("NotSelectedSprite", Assets.Sprite("card")).Set("SelectedSprite", Assets.Sprite("card-selected"));
            GameObject badge = Build.UI("Badge", go.transform);
            badge.Add<NotifierObject>();
            badge.Add<Notifier>().Set("leftPlaceholder", Build.Image("BadgeLeft", badge.transform, false))
                .Set("rightPlaceholder", Build.Image("BadgeRight", badge.transform, false));
            return option;
        });

        /// <summary>The previewed character's level and cards, and the popup that spends coins and cards.</summary>
        private static void BuildUpgrade(CharacterUIController ui, Transform p)
        {
            GameObject info = Build.UI("UpgradeInfo", p);
            Transform t = info.transform;
            Image cardIcon = Build.Image("CardIcon", t);
            Build.Animator(cardIcon.gameObject);
            var upgradePanel = info.Add<UpgradePanel>()
                .Set("levelText", Build.Text("CharacterLevel", t)).Set("cardSlider", Build.Slider("CardSlider", t))
                .Set("sliderText", Build.Text("Cards", t)).Set("arrow", Build.Image("CardArrow", t)).Set("filler", Build.Image("CardFiller", t))
                .Set("arrow_levelUpAvailable", Assets.Sprite("arrow-on")).Set("arrow_levelUpNotAvailable", Assets.Sprite("arrow-off"))
                .Set("filler_levelUpAvailable", Assets.Sprite("filler-on")).Set("filler_levelUpNotAvailable", Assets.Sprite("filler-off"))
                .Set("card", cardIcon).Set("iconAnimator", cardIcon.GetComponent<Animator>())
                .Set("lightEffect", Build.UI("LevelUpLight", t, false));

            GameObject go = Build.UI("UpgradePopUp", p, false);
            t = go.transform;
            var popUp = go.Add<UpgradePopUp>();
            Image arrow = Build.Image("PopUpArrow", t);
            Build.Animator(arrow.gameObject);
            GameObject notEnough = Build.UI("NotEnoughCoins", t, false);
            Build.Text("NotEnoughCoinsText", notEnough.transform, "Not enough coins");
            Button levelUp = Build.Button("LevelUp", t, popUp.Upgrade);
            popUp.Set("characterCard", Build.Image("PopUpCard", t)).Set("characterNameText", Build.Text("PopUpName", t))
                .Set("levelText", Build.Text("PopUpLevel", t)).Set("levelUpSlider", Build.Slider("PopUpSlider", t))
                .Set("sliderText", Build.Text("PopUpCards", t)).Set("arrowImage", arrow).Set("filler", Build.Image("PopUpFiller", t))
                .Set("onLevelUpAvailableFillerSprite", Assets.Sprite("filler-on")).Set("onLevelUpNotAvailableFilleSprite", Assets.Sprite("filler-off"))
                .Set("onLevelUpAvailableArrowSprite", Assets.Sprite("arrow-on")).Set("onLevelUpNotAvailableArrowSprite", Assets.Sprite("arrow-off"))
                .Set("levelUpButton", levelUp.GetComponent<Image>()).Set("levelUpButtonText", Build.Text("LevelUpLabel", levelUp.transform))
                .Set("levelUpButtonAvailableSprite", Assets.Sprite("button-on")).Set("levelUpButtonNotAvailableSprite", Assets.Sprite("button-off"))
                .Set("notEnoughCoinsPanel", notEnough).Set("upgradeButton", levelUp);
            Build.Button("ClosePopUp", t, popUp.Close);
            ui.Set("upgradePanel", upgradePanel).Set("upgradePopUp", popUp);
        }

        /// <summary>The workbench: the current character's weapon, the elementals, and the shield and goal-blocker items.</summary>
        private static void BuildWorkbench(Transform canvas)
        {
            GameObject go = Menu.workbenchPanel = Panel("WorkbenchPanel", canvas, "Workbench", "CloseWorkbench");
            Transform p = go.transform;
            var bench = go.Add<WorkbechPanelController>();
            Button upgrade = Build.Button("UpgradeWeapon", p, bench.WeaponUpgrade);
            bench.Set("weaponElementalCountStat", Build.Text("WeaponElementals", p)).Set("weaponMagazineStat", Build.Text("WeaponMagazine", p))
                .Set("weaponCoolDownStat", Build.Text("WeaponCoolDown", p)).Set("levelmonitor", Build.Text("WeaponLevel", p))
                .Set("upgradeCoinNeeded", Build.Text("WeaponUpgradeCost", upgrade.transform))
                .Set("upgradeBtn", upgrade.GetComponent<Image>()).Set("okGrayBtn", Assets.Sprite("ok-gray")).Set("normalOkBtn", Assets.Sprite("ok"))
                .Set("weaponImage", Build.Image("WeaponImage", p)).Set("weaponName", Build.Text("WeaponName", p))
                .Set("mainMenuUIController", Menu.ui).Set("upgradeSfx", Assets.Clip("weapon-upgrade"))
                .Set("shield", InventoryItem("Shield", p)).Set("goalBlocker", InventoryItem("GoalBlocker", p))
                .Set("shieldSprite", Assets.Sprite("shield")).Set("goalBlockerSprite", Assets.Sprite("goal-blocker"))
                .Set("itemSlotses", new[] { ItemSlot("Slot1", p), ItemSlot("Slot2", p) })
                .Set("solar", Elemental("Solar", p)).Set("frost", Elemental("Frost", p)).Set("posion", Elemental("Poison", p));
            Build.Button("CloseItem", p, bench.CloseLastItem);
        }

        /// <summary>An inventory entry: the owned count (child 0), its icon, and the equip button (child 2); tapping it opens it.</summary>
        private static TMP_Text InventoryItem(string name, Transform parent)
        {
            Button entry = Build.Button(name + "Item", parent);
            Build.Animator(entry.gameObject);
            TMP_Text count = Build.Text(name + "Count", entry.transform);
            Build.Image(name + "Icon", entry.transform);
            Build.Button("Equip" + name, entry.transform);
            return count;
        }

        /// <summary>An equip slot: the empty placeholder (child 0) and the equipped item's view (child 1).</summary>
        private static WorkbechPanelController.ItemSlots ItemSlot(string name, Transform parent)
        {
            Transform slot = Build.UI(name, parent).transform;
            Build.Text(name + "Empty", slot, "Empty");
            Transform view = Build.UI(name + "Item", slot, false).transform;
            return new WorkbechPanelController.ItemSlots
            {
                sprite = Build.Image(name + "Icon", view),
                itemName = Build.Text(name + "Name", view),
                itemcount = Build.Text(name + "Count", view)
            };
        }

        /// <summary>An elemental button: its label and its chosen mark (child 1); usable once the weapon allows it.</summary>
        private static Button Elemental(string name, Transform parent)
        {
            Button b = LabelButton(name, parent, null, name);
            Build.Text(name + "Chosen", b.transform, "Chosen", false);
            b.interactable = false;
            return b;
        }
    }
}
