/*
 * Exercises the characters panel, the character level-up and the workbench from a main menu whose
 * save owns every character and skin. Each test clicks named UI objects, then reads back both the
 * shown texts and the saved values. Several tests change the save or the loaded character data
 * after the menu is up, so the panel, opened afterwards, shows the changed state. Costs are
 * checked as coin and card counts before and after, including clicks that must be refused and
 * leave the save as it was.
 */
using System.Linq;
using Host;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The characters panel, the character upgrade and the workbench, from the main menu.</summary>
    public class CharacterTests : GameTest
    {
        /// <summary>The main menu of a player who has named themself (the name box pauses time until then) and owns every character and skin.</summary>
        internal static void Menu(System.Action prepare = null) => BootToMainMenu(() =>
        {
            // The name must be set, or the name box would hold time at zero; prepare runs after
            // OwnAll, so any key it sets wins.
            PlayerPrefs.SetString("PlayerName", "Ana");
            OwnAll();
            prepare?.Invoke();
        });

        [Fact]
        public void PreviewPageSkinsAndSelect()
        {
            Menu();
            // Tyron not yet won: his card is marked and a tap on it does nothing.
            var owned = new CharactersDataWrapper();
            owned.characters.AddRange(Prefs.GetCharacters().Where(c => c.character != "Tyron"));
            PlayerPrefs.SetString("Characters", JsonUtility.ToJson(owned));
            // Emma's energy is saved as 20, stamped with the current UTC time, and shows as 20/30
            // once she is selected.
            Prefs.SetEnergy(new CharacterEnergyData { characterName = CharacterName.Emma, energy = 20, time = System.DateTime.UtcNow.ToBinary().ToString() });

            Click("Characters");
            Assert.Equal("NYX", TextOf("CharacterName"));
            Assert.Equal("Selected", TextOf("SelectLabel"));
            Assert.True(GameHost.Find("Option_TYRON").transform.Find("Locked").gameObject.activeSelf);
            Assert.False(GameHost.Find("Option_EMMA").transform.Find("Locked").gameObject.activeSelf);
            Click("Option_TYRON");
            Assert.Equal("NYX", TextOf("CharacterName"));

            Click("Option_EMMA");
            Assert.Equal("EMMA", TextOf("CharacterName"));
            Assert.Equal("Default", TextOf("SkinName"));
            Click("SkinRight");
            // Two steps reach Emma's last skin, so a third is refused.
            Click("SkinRight");
            Assert.Equal("SkinRight is not interactable", GameHost.Click("SkinRight"));
            Assert.Equal("Emma Shadow", TextOf("SkinName"));
            Click("Select");
            Assert.Equal("Selected", TextOf("SelectLabel"));
            Assert.Equal("20/30", TextOf("Energy"));
            Click("CloseCharacters");

            Assert.Equal("Emma", Prefs.GetActiveCharacter());
            Assert.Equal("ch-2", Prefs.GetActiveSkin(CharacterName.Emma));
            // Closing the panel applies the choice to the menu's player model as well as to the
            // save.
            Assert.Equal("Emma-skeleton", Scenes.Menu.network.Get<SkeletonMecanim>("player").skeletonDataAsset.name);
        }

        [Fact]
        public void ThePreviewedCharactersOwnSkinsArePaged()
        {
            Menu();
            // Tyron's skins in another order and one fewer than the current character's.
            CreatCharacterScriptableObject tyron = GameManager.instance.allCharactersData.characters.First(c => c.characterNickName == CharacterName.Tyron);
            // Tyron now has two skins, the former third and then the default; the page opens on
            // the default, the last one, so only SkinLeft moves, to Tyron Shadow.
            tyron.skins = new[] { tyron.skins[2], tyron.skins[0] };

            Click("Characters");
            Click("Option_TYRON");
            Assert.Equal("Default", TextOf("SkinName"));
            // Dots holds one more child than there are pages, so three children mean Tyron's two
            // skins, not the count of the character shown before him.
            Assert.Equal(2, GameHost.Find("Dots").transform.childCount - 1);
            Assert.Equal("SkinRight is not interactable", GameHost.Click("SkinRight"));
            Click("SkinLeft");
            Assert.Equal("Tyron Shadow", TextOf("SkinName"));
        }

        [Fact]
        public void UpgradeSpendsCoinsAndCardsOnlyWhenBothSuffice()
        {
            Menu(() =>
            {
                PlayerPrefs.SetInt("Coin", 300);
                PlayerPrefs.SetInt("PGD1400Card", 20);
            });
            Click("Characters");
            Click("Option_PGD1400");
            Assert.Equal("LEVEL 1", TextOf("CharacterLevel"));
            Click("Upgrade");
            Assert.Equal("20/20", TextOf("PopUpCards"));
            Click("LevelUp");
            // With 300 coins the level-up is refused, and neither coins nor cards are taken.
            Assert.Equal("Not enough coins", TextOf("NotEnoughCoinsText"));
            Assert.Equal(300, Prefs.GetIntData(PlayerPrefsKeys.Coin));
            Assert.Equal(20, Prefs.GetCharacterCardData("PGD1400"));

            Prefs.SetData(PlayerPrefsKeys.Coin, 200);
            Click("ClosePopUp");
            Click("Upgrade");
            Click("LevelUp");
            Assert.Equal("LEVEL 2", TextOf("CharacterLevel"));
            Assert.Equal("100", TextOf("Coin"));
            Assert.Equal(0, Prefs.GetCharacterCardData("PGD1400"));
            Assert.Equal(2, Prefs.GetCharacterLevel(CharacterName.PGD1400));
        }

        [Fact]
        public void AMaxLevelCharacterShowsItsOwnCardWithoutTheUpgradeLight()
        {
            Menu(() => PlayerPrefs.SetInt("NyxCard", 20));
            Prefs.SetCharacterLevel(CharacterName.Emma, 5);
            Click("Characters");
            // Nyx's 20 cards turn the upgrade light on. Previewing Emma at level 5 shows MAX
            // LEVEL, puts the light out, and shows her own card icon with the arrow off.
            Assert.NotNull(GameHost.Find("LevelUpLight"));
            Click("Option_EMMA");
            Assert.Equal("MAX LEVEL", TextOf("Cards"));
            Assert.Null(GameHost.Find("LevelUpLight"));
            Assert.Equal("Emma-card", GameHost.Find("CardIcon").GetComponent<Image>().sprite.name);
            Assert.Equal("arrow-off", GameHost.Find("CardArrow").GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void UpgradeCostsComeFromTheNextLevelAndStopAtTheTop()
        {
            Menu(() => PlayerPrefs.SetInt("Coin", 5000));
            CreatCharacterScriptableObject emma = GameManager.instance.allCharactersData.characters.First(c => c.characterNickName == CharacterName.Emma);
            UpgradeManager upgrades = GameManager.instance.upgradeManager;

            Prefs.SetCharacterCardData("Emma", 20);
            upgrades.UpgradeCharacter(emma);
            Assert.Equal(2, Prefs.GetCharacterLevel(CharacterName.Emma));
            // The coin cost is read from the entry of level 2, the level being reached.
            Assert.Equal(5000 - emma.GetLevel(2).coinNeeded, Prefs.GetIntData(PlayerPrefsKeys.Coin));
            Assert.Equal(0, Prefs.GetCharacterCardData("Emma"));

            // At the last level, even 1000 cards and ample coins must leave the level and the
            // coins as they were.
            Prefs.SetCharacterLevel(CharacterName.Emma, emma.Levels.Last().level);
            Prefs.SetCharacterCardData("Emma", 1000);
            int coins = Prefs.GetIntData(PlayerPrefsKeys.Coin);
            upgrades.UpgradeCharacter(emma);
            Assert.Equal(emma.Levels.Last().level, Prefs.GetCharacterLevel(CharacterName.Emma));
            Assert.Equal(coins, Prefs.GetIntData(PlayerPrefsKeys.Coin));
        }

        [Fact]
        public void WorkbenchUpgradesTheWeaponChoosesAnElementalAndEquipsAShield()
        {
            Menu(() =>
            {
                PlayerPrefs.SetInt("Coin", 600);
                PlayerPrefs.SetInt("Gem", 5);
                PlayerPrefs.SetInt("Shield", 2);
            });
            Click("Workbench");
            // Frost is refused at weapon level 1 and can be chosen once the bench is reopened
            // after the upgrades.
            Assert.Equal("Frost is not interactable", GameHost.Click("Frost"));
            Click("UpgradeWeapon");
            Click("UpgradeWeapon");
            Click("UpgradeWeapon");
            Assert.Equal("Level 3", TextOf("WeaponLevel"));
            // 600 - 200 - 300 = 100, so the third click, which would cost 400, is refused and the
            // weapon stays at level 3.
            Assert.Equal("100", TextOf("Coin"));
            Click("EquipShield");
            Assert.Equal("Shield", TextOf("Slot1Name"));
            Assert.Equal("1", TextOf("ShieldCount"));

            Click("CloseWorkbench");
            Click("Workbench");
            Click("Frost");
            Click("Solar");
            Assert.Equal("Chosen", TextOf("FrostChosen"));
            // Frost stays the chosen elemental after Solar is clicked, and the gems fall from 5 to
            // 2.
            Assert.Equal("2", TextOf("Gem"));
            Assert.Equal("Frost", Prefs.GetStringData(PlayerPrefsKeys.ChoosenElementalName));
            Assert.Equal(1, GameManager.instance.itemInUse.shield);
            Assert.Equal(-1, GameManager.instance.itemInUse.goalBlocker);
            // Equipping used one of the two saved shields, while the goal blocker slot stays at
            // -1.
            Assert.Equal(1, Prefs.GetIntData("Shield"));
        }

        [Fact]
        public void TheWeaponStopsAtItsLastLevelAndEachUpgradeIsPaid()
        {
            Menu(() => PlayerPrefs.SetInt("Coin", 5000));
            Click("Workbench");
            for (int i = 0; i < 5; i++) Click("UpgradeWeapon");
            Assert.Equal("Level 4", TextOf("WeaponLevel"));
            // Levels 2, 3 and 4 cost 200, 300 and 400, leaving 4100 coins; the last two clicks,
            // past level 4, cost nothing.
            Assert.Equal((5000 - 200 - 300 - 400).ToString(), TextOf("Coin"));
        }
    }
}
