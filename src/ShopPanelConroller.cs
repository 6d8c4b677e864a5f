/*
 * Drives a horizontally scrolling shop with skin, chest, gem-pack and coin-pack sections. Each
 * time the shop is enabled, every section is filled from IAPManager's shop data, and each tile is
 * wired to open its section's popup. Section buttons set a normalized target that Update eases the
 * scroll toward. While no move is running, Update highlights the button whose range holds the
 * scroll position; both paths share the highlighted Animator in _lastSelected. Popups call back
 * into the Purchase methods, which check the saved gem balance, write currency and rewards through
 * the player prefs manager and refresh the main menu's currency display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Unity.Netcode;
using Unity.Services.Authentication;
using UnityEngine;
using UnityEngine.UI;

public class ShopPanelConroller : MonoBehaviour
{
    [SerializeField] public MainMenuUIController mainMenuUIController;
    [Header("-= GENERAL REFERENCES =-")]

    [SerializeField] private ScrollRect scroll;
    [SerializeField] private NotEnoughResourcesPopUp notEnoughResourcesPopUp;
    [SerializeField] private ChestRewardPanel chestRewardPanel;

    // New Skin Section
    [Space]
    [SerializeField] private ShopSkin[] shopSkins;
    [SerializeField] private TMP_Text shopSkinTimeOut;

    // Chest Section
    [SerializeField] private ShopChest[] shopChests;

    // Gem Section
    [Space]
    [SerializeField] private ShopGemPack[] gemPacks;

    // Coin Section
    [SerializeField] private ShopCoinPack[] coinPacks;

    [Header("-= POPUP REFERENCES =-")]

    [SerializeField] private SkinPopUp skinPopUp;
    [SerializeField] private ChestPopUp chestPopUp;
    [SerializeField] private GemsPopUp gemPopUpReference;
    [SerializeField] private CoinsPopUp coinsPopUp;

    [Header("-= SETTINGS =-")]
    [SerializeField] private float autoScrollSpeed = 2f;
    /// <summary>
    /// These are normalized scroll positions (0 is the left edge, 1 the right) that the section
    /// buttons scroll to. The Gems section uses resourcesSection, which is also handed to the
    /// not-enough-resources popup.
    /// </summary>
    [SerializeField] private float chestsSection = 0.4f;
    [SerializeField] private float resourcesSection = 0.8f;
    [SerializeField] private float CoinsSection = 0.8f;
    /// <summary>
    /// Auto-scroll stops within this distance of the target, not exactly on it: moving from 0
    /// toward 0.4 stops near 0.3.
    /// </summary>
    [SerializeField] private float sliderThreshold = 0.1f;

    [Header("-= MISC =-")]
    [SerializeField] private float skinsSection;
    /// <summary>
    /// While true, Update eases toward targetPosX and skips the range-based highlighting.
    /// </summary>
    internal bool isMoving = false;
    private float targetPosX;
    private float lastTargetPosX;
    GemsPopUp gemsPopUp;

    /// <summary>
    /// Read from player prefs in AdjustSkinsSection; the countdown ends 30 days after it.
    /// </summary>
    DateTime skinSectionStartTime;

    #region Unity Functions

    /// <summary>
    /// The one section button Animator in the "Selected" state. Every highlight change plays
    /// "Unselected" on it before replacing it.
    /// </summary>
    Animator _lastSelected;
    [SerializeField]
    Animator[] sectionsBtn;
    private void OnEnable()
    {

        TouchDeactivatorPanel.instance.Deactivate();

        // On a re-enable, the old highlight returns to "Normal" before the skins button is forced
        // to selected, which matches the scroll reset to 0 below.
        if (_lastSelected != null)
        {
            _lastSelected.Play("Normal");
        }
        _lastSelected = sectionsBtn[0];
        _lastSelected.Play("Selected");
        // These run on every enable, so tiles are rebuilt from the current shop data and saved
        // ownership each time the shop opens.
        AdjustSkinsSection();
        AdjustChestsSection();
        AdjustGemsSection();
        AdjustCoinsSection();

        ResetPosition();
    }

    private void Update()
    {
        // Runs every frame, before the highlight checks may return, so the countdown text stays live.
        UpdateSkinSectionTime();

        if (isMoving)
        {
            // MoveTowards moves at most deltaTime * autoScrollSpeed per frame, in either
            // direction. At speed 2 and 60 fps that is about 0.033 per frame.
            scroll.horizontalNormalizedPosition = Mathf.MoveTowards(scroll.horizontalNormalizedPosition, targetPosX,
                Time.deltaTime * autoScrollSpeed);

            if (Mathf.Abs(scroll.horizontalNormalizedPosition - targetPosX) <= sliderThreshold)
            {
                lastTargetPosX = targetPosX;
                isMoving = false;
            }
        }
        else
        {
            // The ranges are: below 0.09 for skins, 0.19 to 0.3 for chests, 0.4 to 0.6 for gems
            // and above 0.75 for coins. Positions in the gaps, such as 0.15 or 0.7, keep the
            // current highlight, and each return below only ends this frame's Update.
            var currentPos = scroll.horizontalNormalizedPosition;

            if (currentPos < 0.09f)
            {
                if (_lastSelected == sectionsBtn[0])
                {
                    return;
                }
                _lastSelected.Play("Unselected");

                _lastSelected = sectionsBtn[0];
                _lastSelected.Play("Selected");
            }

            else if (currentPos > 0.19f && currentPos < 0.3f)
            {
                if (_lastSelected == sectionsBtn[1])
                {
                    return;
                }
                _lastSelected.Play("Unselected");

                _lastSelected = sectionsBtn[1];
                _lastSelected.Play("Selected");
            }

            else if (currentPos > 0.4f && currentPos < 0.6f)
            {
                if (_lastSelected == sectionsBtn[2])
                {
                    return;
                }
                _lastSelected.Play("Unselected");

                _lastSelected = sectionsBtn[2];
                _lastSelected.Play("Selected");
            }

            else if (currentPos > 0.75f)
            {
                if (_lastSelected == sectionsBtn[3])
                {
                    return;
                }
                _lastSelected.Play("Unselected");

                _lastSelected = sectionsBtn[3];
                _lastSelected.Play("Selected");
            }
        }
    }
    #endregion

    #region Moving Functions

    /// <summary>
    /// Each MoveToSection method starts the eased scroll and switches the highlight at once, so the
    /// button changes before the scroll arrives.
    /// </summary>
    public void MoveToSectionSkins()
    {
        MoveTo(skinsSection);
        if (_lastSelected == sectionsBtn[0])
        {
            return;
        }
        _lastSelected.Play("Unselected");

        _lastSelected = sectionsBtn[0];
        _lastSelected.Play("Selected");
    }
    public void MoveToSectionChests()
    {
        MoveTo(chestsSection);
        if (_lastSelected == sectionsBtn[1])
        {
            return;
        }
        _lastSelected.Play("Unselected");

        _lastSelected = sectionsBtn[1];
        _lastSelected.Play("Selected");
    }
    public void MoveToSectionResources()
    {
        MoveTo(resourcesSection);

        if (_lastSelected == sectionsBtn[2])
        {
            return;
        }
        _lastSelected.Play("Unselected");

        _lastSelected = sectionsBtn[2];
        _lastSelected.Play("Selected");
    }
    public void MoveToSectionCoins()
    {
        MoveTo(CoinsSection);

        if (_lastSelected == sectionsBtn[3])
        {
            return;
        }
        _lastSelected.Play("Unselected");

        _lastSelected = sectionsBtn[3];
        _lastSelected.Play("Selected");
    }
    /// <summary>
    /// This only sets the target and Update does the motion. Calling it mid-move redirects the
    /// scroll from its current position.
    /// </summary>
    public void MoveTo(float posX)
    {
        targetPosX = posX;
        isMoving = true;
    }

    /// <summary>
    /// Matches ShopSection member names such as "Gems"; any other string leaves pos at 0, the left
    /// edge.
    /// </summary>
    public void MoveTo(string section)
    {
        float pos = 0f;

        // If the shop was inactive, OnEnable runs here and resets the scroll to 0 before the move
        // starts.
        gameObject.SetActive(true);

        switch (section)
        {
            case nameof(ShopSection.Skins):
                pos = skinsSection;
                break;

            case nameof(ShopSection.Chests):
                pos = chestsSection;
                break;

            case nameof(ShopSection.Gems):
                pos = resourcesSection;
                break;

            case nameof(ShopSection.Coins):
                pos = CoinsSection;
                break;


        }

        MoveTo(pos);
    }
    #endregion

    public enum ShopSection
    {
        Skins,
        Chests,
        Gems,
        Coins
    }

    #region BackGround Functions

    /// <summary>
    /// Time left is start + 30 days - now. For example, a start 28 days and 3 hours ago shows "01
    /// Days 21:00:00". Once the 30 days pass, every component turns negative.
    /// </summary>
    void UpdateSkinSectionTime()
    {
        TimeSpan timeLeft = skinSectionStartTime.AddDays(30).Subtract(DateTime.UtcNow);

        shopSkinTimeOut.text = timeLeft.Days.ToString("00") + " Days " + timeLeft.Hours.ToString("00") + ":" + timeLeft.Minutes.ToString("00") + ":" + timeLeft.Seconds.ToString("00");
    }

    public void ResetPosition()
    {
        isMoving = false;
        scroll.horizontalNormalizedPosition = 0f;

    }
    private void AdjustSkinsSection()
    {
        // Tile i is bound to shop data skin i, so the shop data must list at least as many skins
        // as there are tiles.
        for (int i = 0; i < shopSkins.Length; i++)
        {
            shopSkins[i].Set(IAPManager.instance.shopData.skins[i]);

            shopSkins[i].OnSelect += (ShopSkin skinButton) =>
            {
                skinPopUp.Open(this, skinButton.skinData);
            };
        }

        // The elapsed time written here is replaced on the next frame by UpdateSkinSectionTime's
        // countdown, which uses the start time stored below.
        var startTime = GameManager.instance.playerPrefsManager.GetShopSkinSectionDateTime();

        TimeSpan elapsed = DateTime.UtcNow.Subtract(startTime);

        shopSkinTimeOut.text = elapsed.Days.ToString("00") + " Days " + elapsed.Hours.ToString("00") + ":" + elapsed.Minutes.ToString("00") + ":" + elapsed.Seconds.ToString("00");

        skinSectionStartTime = startTime;
    }

    /// <summary>
    /// Reads the saved skins again, so tiles are only marked when a purchase was actually saved.
    /// Every tile matching both the character and the skin key is marked.
    /// </summary>
    internal void UpdateSkin(ShopSkinData skinData)
    {
        var skins = GameManager.instance.playerPrefsManager.GetSkins(skinData.character);
        if (skins != null && skins.Contains(skinData.skin.skinKey))
        {
            foreach (var skin in shopSkins)
            {
                if (skin.skinData.character == skinData.character &&
                    skin.skinData.skin.skinKey == skinData.skin.skinKey)
                {
                    skin.SetSkinToPurchased();
                }
            }
        }
    }

    private void AdjustChestsSection()
    {
        for (int i = 0; i < shopChests.Length; i++)
        {
            shopChests[i].Set(this, IAPManager.instance.shopData.chests.chests[i]);

            shopChests[i].OnSelect += (ChestCreator chestButton) =>
            {
                chestPopUp.Open(this, chestButton);
            };
        }
    }

    private void AdjustGemsSection()
    {
        for (int i = 0; i < gemPacks.Length; i++)
        {
            if (gemsPopUp != null)
                Destroy(gemsPopUp.gameObject);
            gemPacks[i].Set(this, IAPManager.instance.shopData.gemPacks[i]);
            // Assigned with = rather than +=, so a rebuild replaces the tile's handler instead of
            // adding another.
            gemPacks[i].OnSelect = (ShopGemPackData shopGemPack) =>
            {
                // Each selection creates a fresh popup under the shop and deactivates it before
                // Open is called.
                gemsPopUp = Instantiate(gemPopUpReference, transform);
                gemsPopUp.gameObject.SetActive(false);
                gemsPopUp.Open(this, shopGemPack);
                gemsPopUp.OnPurchaseComplete = (ShopGemPackData gemPack) =>
                {
                    GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Gem, gemPack.amount);
                    mainMenuUIController.UpdateCurrency();
                };
            };
        }
    }
    private void AdjustCoinsSection()
    {
        for (int i = 0; i < coinPacks.Length; i++)
        {
            coinPacks[i].Set(this, IAPManager.instance.shopData.coinPack[i]);

            coinPacks[i].OnSelect += (ShopCoinPackData shopCoinPackData) =>
            {
                coinsPopUp.Open(this, shopCoinPackData);
            };
        }
    }

    /// <summary>
    /// The gem balance defaults to 0 when none is saved. For example, 50 gems against an 80-gem
    /// skin opens the not-enough-resources popup and spends nothing.
    /// </summary>
    internal void PurchaseSkin(ShopSkinData skinData)
    {
        try
        {
            // Can't purchase
            if (GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Gem, 0) < skinData.amount)
            {
                notEnoughResourcesPopUp.Open(this, resourcesSection);
                Debug.Log("Not enough gems.");
                return;
            }

            // Purchase
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Gem, -(skinData.amount));
            // Runs only after the negated skin cost has been passed to SetData for gems.
            GameManager.instance.playerPrefsManager.AddSkin(skinData.character, skinData.skin.skinKey);
            Debug.Log("Skin added.");
            mainMenuUIController.UpdateCurrency();
            // FirstOrDefault gives null when no character has this nickname, and that null is
            // passed on to UnlockNewSkin.
            var characterData = GameManager.instance.allCharactersData.characters.FirstOrDefault(c => c.characterNickName == skinData.character);
            UnlockNewSkin.instance.Init(characterData, skinData.skin);

        }
        catch (Exception exception)
        {
        }
    }
    /// <summary>
    /// Only the gem check and the debit are inside the try. The early return there ends the whole
    /// method, so a short balance grants no rewards.
    /// </summary>
    internal void PurchaseChest(ChestCreator chest)
    {
        try
        {
            // Can't purchase
            if (GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Gem, 0) < chest.gemCost)
            {
                notEnoughResourcesPopUp.Open(this, resourcesSection);
                Debug.Log("Not enough gems.");
                return;
            }

            // Purchase
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Gem, -chest.gemCost);
            Debug.Log("Rewards collected.");
            mainMenuUIController.UpdateCurrency();
        }
        catch (Exception exception)
        {
        }

        // Each reward kind below is saved and shown only when its prefab is set. With a null
        // prefab, that kind is neither saved nor displayed.
        List<RewardItem> rewards = new List<RewardItem>();

        //Character Card
        if (chestRewardPanel.cardRewardPrefab != null)
        {

            // Pairs of character and card count; each count is stored under the character's string
            // key.
            var normalRarityCards = chest.GetCharacterCard(GameManager.instance.allCharactersData);

            foreach (var item in normalRarityCards)
            {
                GameManager.instance.playerPrefsManager.SetCharacterCardData(item.Key.ToString(), item.Value);
                var reward = Instantiate(chestRewardPanel.cardRewardPrefab, chestRewardPanel.rewardContainer);
                reward.SetCard(item.Key, chestRewardPanel.chestUI);
                reward.SetNumber(item.Value);
                rewards.Add(reward);

                // Pushes a Custom-tagged notification with id "CHARACTER|CARD|" plus the
                // character, whenever the helper reports a level-up for that character.
                if (NotificationHelper.instance.CheckLevelUpNotificationForCharacter(item.Key))
                    NotificationManager.instance.Push(new Notification("CHARACTER|CARD|" + item.Key.ToString(), (int)NotificationTag.Custom));

            }
        }
        //Coin
        if (chest.Coin > 0 && chestRewardPanel.coinRewardPrefab != null)
        {
            int coin = chest.Coin;
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Coin, coin);
            var reward = Instantiate(chestRewardPanel.coinRewardPrefab, chestRewardPanel.rewardContainer);
            reward.SetReward(null, chestRewardPanel.chestUI, true, ItemName.GoalBlocker, true);
            reward.SetNumber(coin);
            rewards.Add(reward);
        }

        //Item(brawler rush)
        if (chest.itemCount > 0 && chestRewardPanel.itemRewardPrefab != null)
        {
            var chestItems = chest.GetItems();

            foreach (var item in chestItems)
            {
                GameManager.instance.playerPrefsManager.SetData(item.Key.ToString(), item.Value);
                var reward = Instantiate(chestRewardPanel.itemRewardPrefab, chestRewardPanel.rewardContainer);
                reward.SetReward(null, chestRewardPanel.chestUI, true, item.Key, true);
                reward.SetNumber(item.Value);
                rewards.Add(reward);
            }
        }
        //EnergyDrink(Brawler Rush)
        if (chest.energyDrink > 0 && chest.energyDrink > 0 && chestRewardPanel.energyDrinkRewardPrefab != null)
        {
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Drink, chest.energyDrink);
            var reward = Instantiate(chestRewardPanel.energyDrinkRewardPrefab, chestRewardPanel.rewardContainer);
            reward.SetReward(null, chestRewardPanel.chestUI, false, ItemName.GoalBlocker, true);
            reward.SetNumber(chest.energyDrink);
            rewards.Add(reward);
        }
        //Gem(Brawler Rush)
        if (chest.gems > 0 && chestRewardPanel.gemRewardPrefab != null)
        {
            var reward = Instantiate(chestRewardPanel.gemRewardPrefab, chestRewardPanel.rewardContainer);
            reward.SetReward(null, chestRewardPanel.chestUI, false, ItemName.GoalBlocker, true);
            reward.SetNumber(chest.gems);
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Gem, chest.gems);
            rewards.Add(reward);
        }

        // Set receives the full reward list before Open, so the panel opens with every reward
        // widget already in rewardContainer.
        chestRewardPanel.chestUI.Set(rewards, chest, chestRewardPanel);
        chestRewardPanel.Open(null);
    }

    /// <summary>
    /// On a short balance, unlike the other purchases, this also closes the coin popup. A
    /// successful purchase passes the negated gem cost and then the pack's coin amount to SetData.
    /// </summary>
    internal void PurchaseCoinPack(ShopCoinPackData coinPackData)
    {
        try
        {
            // Can't purchase
            if (GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Gem, 0) < coinPackData.gemCost)
            {
                notEnoughResourcesPopUp.Open(this, resourcesSection);
                coinsPopUp.Close();
                Debug.Log("Not enough gems.");
                return;
            }

            // Purchase

            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Gem, -(coinPackData.gemCost));
            Debug.Log("Rewards collected.");
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Coin, coinPackData.amount);
            mainMenuUIController.UpdateCurrency();

        }
        catch (Exception exception)
        {
        }
    }
    #endregion

    public void OnScrollChanged()
    {
    }
}
