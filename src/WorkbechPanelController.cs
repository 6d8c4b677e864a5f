/*
 * Drives the workbench panel for GameManager's current character. Each time the panel is shown,
 * OnEnable refreshes the upgrade button, weapon stats, elemental buttons and equipped item slots
 * from GameManager and the player-prefs manager. Start wires the inventory rows once: tapping a
 * row opens its animation and closes the one opened before it, and the row's equip button moves
 * one item from stock into use, up to two of each. WeaponUpgrade spends coins to apply the current
 * level's stat increments and raise the level, and ChangeElementalInUse spends three gems to
 * select an elemental.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WorkbechPanelController : MonoBehaviour
{
    /// <summary>
    /// Each stock label's parent carries the row's Button and Animator, and that parent's third
    /// child (GetChild(2)) is the row's equip button.
    /// </summary>
    [SerializeField] private TMP_Text shield;
    [SerializeField] private TMP_Text goalBlocker;
    [SerializeField] private TMP_Text smallArmor;
    [SerializeField] private TMP_Text mediumArmor;
    [SerializeField] private TMP_Text largeArmor;
    [SerializeField] private TMP_Text megaArmor;
    [SerializeField] private TMP_Text smallGoalBlocker;
    [SerializeField] private TMP_Text mediumGoalBlocker;
    [SerializeField] private TMP_Text largeGoalBlocker;
    [SerializeField] private TMP_Text megaGoalBlocker;
    [SerializeField] private TMP_Text weaponElementalCountStat;
    [SerializeField] private TMP_Text weaponMagazineStat;
    [SerializeField] private TMP_Text weaponCoolDownStat;
    [SerializeField] private TMP_Text levelmonitor;
    [SerializeField] private TMP_Text upgradeCoinNeeded;
    [SerializeField] private MainMenuUIController mainMenuUIController;

    [Serializable]
    public struct ItemSlots
    {
        public Image sprite;
        public TMP_Text itemName;
        public TMP_Text itemcount;
    }

    /// <summary>
    /// These are the two equipped-item slots. For each slot, itemName's parent is the filled view
    /// and that parent's first sibling (GetChild(0) of the container) is the empty placeholder. A
    /// cleared shield resets slot 0 and a cleared goal blocker resets slot 1.
    /// </summary>
    [SerializeField] private ItemSlots[] itemSlotses = new ItemSlots[2];
    /// <summary>
    /// This holds the Animator of the inventory row opened last. Every row tap closes it first, so
    /// these handlers leave at most one row open. It starts null until a row is tapped.
    /// </summary>
    private Animator _lastActiveItem;
    /// <summary>
    /// Child 1 of each elemental button is its selected marker.
    /// </summary>
    [SerializeField] private Button solar, frost, posion;
    [SerializeField] private Sprite shieldSprite, goalBlockerSprite;
    [SerializeField] private AudioClip upgradeSfx;
    [SerializeField] private Sprite okGrayBtn;
    [SerializeField] private Sprite normalOkBtn;
    /// <summary>
    /// The gray or normal sprite only shows whether an upgrade is possible. WeaponUpgrade repeats
    /// both checks itself.
    /// </summary>
    [SerializeField] private Image upgradeBtn;
    [SerializeField] private Image weaponImage;
    [SerializeField] private TMP_Text weaponName;

    private void OnEnable()
    {
        TouchDeactivatorPanel.instance.Deactivate();
        // An upgrade also reads Levels at the raised level, so upgrades stop one short of the last
        // entry and the button stays gray; this check also keeps the lookup below within Levels.
        if (GameManager.instance.currentCharacter.myWeapon.WeaponLevel >= GameManager.instance.currentCharacter.Levels.Length - 1)
        {
            upgradeBtn.sprite = okGrayBtn;
        }
        else if (GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Coin,0)
                 >= GameManager.instance.currentCharacter.Levels[GameManager.instance.currentCharacter.myWeapon.WeaponLevel].weaponCoinNeeded)
        {
            upgradeBtn.sprite = normalOkBtn;
        }
        else
        {
            upgradeBtn.sprite = okGrayBtn;
        }
        
        // InitWeaponStats indexes Levels[WeaponLevel] without its own check. The index stays valid
        // because WeaponUpgrade never raises the level past Levels.Length - 1.
        InitWeaponStats();

        InitElementalState();

        InitItems();
    }

    /// <summary>
    /// Listeners are added in Start, which runs once per object, so showing the panel again does
    /// not add duplicates. The elemental buttons are wired in OnEnable and need
    /// RemoveAllElementalListener for that reason.
    /// </summary>
    private void Start()
    {
        shield.transform.parent.GetComponent<Button>().onClick.AddListener((() =>
        {
            if (_lastActiveItem != null)
            {
                _lastActiveItem.Play("CloseInventoryItem");
            }

            _lastActiveItem = shield.transform.parent.GetComponent<Animator>();
            _lastActiveItem.Play("OpenInventoryItem");
        }));

        goalBlocker.transform.parent.GetComponent<Button>().onClick.AddListener((() =>
        {
            if (_lastActiveItem != null)
            {
                _lastActiveItem.Play("CloseInventoryItem");
            }
            _lastActiveItem = goalBlocker.transform.parent.GetComponent<Animator>();
            _lastActiveItem.Play("OpenInventoryItem");
        }));
        
        shield.transform.parent.GetChild(2).GetComponent<Button>().onClick.AddListener((() =>
        {
            if (_lastActiveItem != null)
            {
                _lastActiveItem.Play("CloseInventoryItem");
            }
            _lastActiveItem = shield.transform.parent.GetComponent<Animator>();
            _lastActiveItem.Play("OpenInventoryItem");

            // The row still opens when nothing can be equipped. Equipping stops when the stock is
            // zero or below, or when two shields are already in use.
            if (GameManager.instance.playerPrefsManager.GetIntData(ItemName.Shield.ToString()) <= 0 || GameManager.instance.itemInUse.shield >= 2) return;
            // A whole new ItemInUse is assigned, and goalBlocker is carried over. A shield count
            // of -1, which means none in use, becomes 1, then 2 on the next tap, after which the
            // check above blocks it.
            GameManager.instance.itemInUse = new GameManager.ItemInUse()
            {
                shield = GameManager.instance.itemInUse.shield < 0 ? 1 : GameManager.instance.itemInUse.shield + 1 ,
                goalBlocker = GameManager.instance.itemInUse.goalBlocker
            };
            // One shield is reported to SetData as -1 before InitItems redraws the counts and
            // slots.
            GameManager.instance.playerPrefsManager.SetData(ItemName.Shield.ToString(), -1);
            InitItems();
        }));
        
        goalBlocker.transform.parent.GetChild(2).GetComponent<Button>().onClick.AddListener((() =>
        {
            if (_lastActiveItem != null)
            {
                _lastActiveItem.Play("CloseInventoryItem");
            }
            _lastActiveItem = goalBlocker.transform.parent.GetComponent<Animator>();
            _lastActiveItem.Play("OpenInventoryItem");
            // The goal blocker follows the same rules as the shield: it needs positive stock and
            // fewer than two in use, and -1 becomes 1.
            if (GameManager.instance.playerPrefsManager.GetIntData(ItemName.GoalBlocker.ToString()) <= 0 || GameManager.instance.itemInUse.goalBlocker >= 2) return;
            GameManager.instance.itemInUse = new GameManager.ItemInUse()
            {
                shield = GameManager.instance.itemInUse.shield ,
                goalBlocker = GameManager.instance.itemInUse.goalBlocker < 0 ? 1 : GameManager.instance.itemInUse.goalBlocker + 1
            };
            GameManager.instance.playerPrefsManager.SetData(ItemName.GoalBlocker.ToString(), -1);
            InitItems();
        }));

    }

    private void InitItems()
    {
        // The stock counts are read first and written to the row labels before the slot state is
        // decided.
        var shieldCount = GameManager.instance.playerPrefsManager.GetIntData(ItemName.Shield.ToString());
        var goalBlockerCount = GameManager.instance.playerPrefsManager.GetIntData(ItemName.GoalBlocker.ToString());

        shield.text = shieldCount.ToString();
        goalBlocker.text = goalBlockerCount.ToString();

        // With no ItemInUseName key saved, both stock values are passed to SetData as 0, and both
        // slots are shown as empty placeholders.
        if (!UnityEngine.PlayerPrefs.HasKey(PlayerPrefsKeys.ItemInUseName.ToString()))
        {
            GameManager.instance.playerPrefsManager.SetData(ItemName.Shield.ToString(), 0);
            GameManager.instance.playerPrefsManager.SetData(ItemName.GoalBlocker.ToString(), 0);
            itemSlotses[0].itemName.transform.parent.parent.GetChild(0).gameObject.SetActive(true);
            itemSlotses[0].itemName.transform.parent.gameObject.SetActive(false);
            
            itemSlotses[1].itemName.transform.parent.parent.GetChild(0).gameObject.SetActive(true);
            itemSlotses[1].itemName.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            // In ItemInUse, -1 means no shield is equipped, so slot 0 falls back to its
            // placeholder.
            if (GameManager.instance.itemInUse.shield == -1)
            {
                itemSlotses[0].itemName.transform.parent.parent.GetChild(0).gameObject.SetActive(true);
                itemSlotses[0].itemName.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                foreach (var item in itemSlotses)
                {
                    // The shield takes the first slot whose filled view is hidden, or the slot
                    // already labelled Shield, so a redraw updates the count in place. For
                    // example, if slot 0 is empty and slot 1 shows GoalBlocker, the shield goes to
                    // slot 0, and break keeps it to one slot.
                    if (!item.itemcount.transform.parent.gameObject.activeInHierarchy || item.itemName.text == ItemName.Shield.ToString())
                    {
                        item.sprite.sprite = shieldSprite;
                        item.itemName.text = ItemName.Shield.ToString();
                        item.itemcount.text = GameManager.instance.itemInUse.shield.ToString();
                        var parent = item.itemcount.transform.parent;
                        parent.parent.GetChild(0).gameObject.SetActive(false);
                        parent.gameObject.SetActive(true);
                        break;
                    }
                }
            }

            if (GameManager.instance.itemInUse.goalBlocker == -1)
            {
                itemSlotses[1].itemName.transform.parent.parent.GetChild(0).gameObject.SetActive(true);
                itemSlotses[1].itemName.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                foreach (var item in itemSlotses)
                {
                    // The goal blocker uses the same search after the shield was placed, so it
                    // lands in whichever slot the shield left free or in the slot already labelled
                    // GoalBlocker.
                    if (!item.itemcount.transform.parent.gameObject.activeInHierarchy || item.itemName.text == ItemName.GoalBlocker.ToString())
                    {
                        item.sprite.sprite = goalBlockerSprite;   
                        item.itemName.text = ItemName.GoalBlocker.ToString();
                        item.itemcount.text = GameManager.instance.itemInUse.goalBlocker.ToString();
                        // Here parent is the slot container: child 1 is the filled view and child
                        // 0 is the placeholder.
                        var parent = item.itemcount.transform.parent.parent;
                        parent.GetChild(1).gameObject.SetActive(true);
                        parent.GetChild(0).gameObject.SetActive(false);
                        break;
                    }
                }
            } 
        }

    }

    private void InitWeaponStats()
    {
        foreach (var skin in GameManager.instance.currentCharacter.skins)
        {
            // The weapon image comes from the skin whose key matches the character's active skin.
            // If no skin matches, the previous image stays.
            if (skin.skinKey == GameManager.instance.playerPrefsManager.GetActiveSkin(GameManager.instance.currentCharacter.characterNickName))
            {
                Debug.Log(skin.skinName);
                weaponImage.sprite = skin.weaponImage;
                break;
            }
        }
        weaponName.text = GameManager.instance.currentCharacter.weaponName;
        weaponElementalCountStat.text = GameManager.instance.currentCharacter.myWeapon.ElementalCount.ToString();
        weaponMagazineStat.text = GameManager.instance.currentCharacter.myWeapon.MagazineCount.ToString();
        weaponCoolDownStat.text = GameManager.instance.currentCharacter.myWeapon.CoolDownTime + " sec";
        // The cost is shown in red when coins are short, for example with 80 coins against a cost
        // of 100. The sprite tag inserts the first sprite of the TextMesh Pro sprite asset.
        if (GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Coin)
            < GameManager.instance.currentCharacter.Levels[GameManager.instance.currentCharacter.myWeapon.WeaponLevel].weaponCoinNeeded)
        {
            upgradeCoinNeeded.text = "Upgrade \n<sprite index=0> <color=red>" + GameManager.instance.currentCharacter.Levels[GameManager.instance.currentCharacter.myWeapon.WeaponLevel].weaponCoinNeeded + "</color>";
        }
        else
        {
            upgradeCoinNeeded.text = "Upgrade \n<sprite index=0> " + GameManager.instance.currentCharacter.Levels[GameManager.instance.currentCharacter.myWeapon.WeaponLevel].weaponCoinNeeded;   
        }

        // The raw WeaponLevel value is shown with no offset.
        levelmonitor.text = ("Level " + GameManager.instance.currentCharacter.myWeapon.WeaponLevel);
    }
    
    private void InitElementalState()
    {
        // Elemental buttons unlock once the weapon is level 3 or higher; a chosen elemental is marked.
        if (GameManager.instance.currentCharacter.myWeapon.WeaponLevel >= 3)
        {
            solar.interactable = true;
            frost.interactable = true;
            posion.interactable = true;
            // The switch runs only when a choice is saved. Enum.Parse throws for a name that is
            // not an Elementals member, and a parsed value outside the three cases throws as well.
            if (UnityEngine.PlayerPrefs.HasKey(PlayerPrefsKeys.ChoosenElementalName.ToString()))
            switch (Enum.Parse<Elementals>(GameManager.instance.playerPrefsManager.GetStringData(PlayerPrefsKeys.ChoosenElementalName)))
            {
                case Elementals.Frost:
                    frost.transform.GetChild(1).gameObject.SetActive(true);
                    break;
                case Elementals.Solar:
                    solar.transform.GetChild(1).gameObject.SetActive(true);
                    break;
                case Elementals.Poison:
                    posion.transform.GetChild(1).gameObject.SetActive(true);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // OnEnable runs on every show, so old listeners are cleared first. Without this, one
            // click would call ChangeElementalInUse once per show and charge gems each time. Below
            // level 3 this method leaves interactable unchanged.
            RemoveAllElementalListener();
            solar.onClick.AddListener(() =>  ChangeElementalInUse(Elementals.Solar));
            frost.onClick.AddListener(() =>  ChangeElementalInUse(Elementals.Frost));
            posion.onClick.AddListener(() =>  ChangeElementalInUse(Elementals.Poison));
        }
    }

    public void WeaponUpgrade()
    {
        // Same cap as the button state: Levels must hold an entry for the raised level.
        if (GameManager.instance.currentCharacter.myWeapon.WeaponLevel >= GameManager.instance.currentCharacter.Levels.Length - 1)
        {
            return;
        }
        // The cost is the entry for the current level, before the level is raised.
        if (GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Coin) 
                >= GameManager.instance.currentCharacter.Levels[GameManager.instance.currentCharacter.myWeapon.WeaponLevel].weaponCoinNeeded )
        {
            AudioController.instance.PlaySfx(upgradeSfx);
            // The increments from Levels[current level] are added before the level rises. Example:
            // at level 1 with Levels[1] giving elemental +1, magazine +2 and cooldown -0.5 at cost
            // 100, the stats move by those amounts and the level becomes 2.
            GameManager.instance.currentCharacter.myWeapon.ElementalCount += GameManager.instance.currentCharacter.Levels[GameManager.instance.currentCharacter.myWeapon.WeaponLevel].weaponElementalCount;
            GameManager.instance.currentCharacter.myWeapon.MagazineCount += GameManager.instance.currentCharacter.Levels[GameManager.instance.currentCharacter.myWeapon.WeaponLevel].weaponMagazineCount;
            GameManager.instance.currentCharacter.myWeapon.CoolDownTime += GameManager.instance.currentCharacter.Levels[GameManager.instance.currentCharacter.myWeapon.WeaponLevel].weaponCoolDownTime;
            GameManager.instance.currentCharacter.myWeapon.WeaponLevel ++;
            // The level was already raised, so WeaponLevel - 1 points back at the entry just
            // applied. In the example above that is Levels[1], and its 100 coins are reported to
            // SetData as a negative amount.
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Coin,-GameManager.instance.currentCharacter.Levels[GameManager.instance.currentCharacter.myWeapon.WeaponLevel - 1].weaponCoinNeeded);
            // The stat texts and the next cost are redrawn for the new level, and then the
            // currency display is refreshed.
            InitWeaponStats();
            mainMenuUIController.UpdateCurrency();
        }
        else
        {
            Debug.Log("You Dont Have Enough Money To Update The Weapon!");
        }
    }

    public void ChangeElementalInUse(Elementals elementalName)
    {
        // With fewer than three gems nothing changes, including the markers.
        if (GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Gem) >= 3)
        {
            // Each case shows the chosen marker and hides the other two, so only one marker is
            // visible after a selection.
            switch (elementalName)
            {
                case Elementals.Frost:
                    frost.transform.GetChild(1).gameObject.SetActive(true);
                    posion.transform.GetChild(1).gameObject.SetActive(false);
                    solar.transform.GetChild(1).gameObject.SetActive(false);
                    break;
                case Elementals.Solar:
                    solar.transform.GetChild(1).gameObject.SetActive(true);
                    posion.transform.GetChild(1).gameObject.SetActive(false);
                    frost.transform.GetChild(1).gameObject.SetActive(false);
                    break;
                case Elementals.Poison:
                    posion.transform.GetChild(1).gameObject.SetActive(true);
                    frost.transform.GetChild(1).gameObject.SetActive(false);
                    solar.transform.GetChild(1).gameObject.SetActive(false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(elementalName), elementalName, null);
            }
            // Saving a choice also lets Bullet.OnDamage start filling the rage bar, since that
            // method adds no rage while the ChoosenElementalName key is absent. The three gems are
            // reported to SetData as -3.
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.ChoosenElementalName,elementalName.ToString());
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Gem, -3);
            mainMenuUIController.UpdateCurrency();
        }
    }

    private void RemoveAllElementalListener()
    {
        
        // RemoveAllListeners removes only listeners added from code. Listeners set in the
        // inspector stay.
        solar.onClick.RemoveAllListeners();
        frost.onClick.RemoveAllListeners();
        posion.onClick.RemoveAllListeners();
    }
    
    public void CloseLastItem()
    {
        // A row must have been tapped first, because _lastActiveItem starts null and is never
        // cleared.
        _lastActiveItem.Play("CloseInventoryItem");
    }
}
