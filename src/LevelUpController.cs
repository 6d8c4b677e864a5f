/*
 * Handles upgrade spending and player level-ups. CanUpdate checks costs and deducts them through
 * the currency controller. AddXp sets GameManager's xpReward from the match result. CheckLvlUp
 * compares GameManager.lastXp with a threshold derived from NeededXpToLvlUp. When the threshold is
 * met, it takes the XP, raises the saved level, opens the level-up dialog and refreshes the main
 * menu's currency display.
 */
using Events;
using PiratePanic;
using UnityEngine;
using UnityEngine.Events;


public class LevelUpController : MonoBehaviour
{
    public UnityEvent onLevelUp;

    /// <summary>
    /// Checks each nonzero cost against the saved balance and deducts it, in the order coin, gem,
    /// card. Gems and cards are checked before anything is deducted, so a false result costs nothing.
    /// </summary>
    public bool CanUpdate(int coinAmount, int gemAmount, int charaterCardAmount)
    {
        if (gemAmount > GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Gem, 0)
            || charaterCardAmount > GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.CharacterCard, 0))
            return false;

        if (coinAmount != 0)
        {
            if (coinAmount <= GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Coin, 0))
                Decrease(PlayerPrefsKeys.Coin, coinAmount);
            else
                return false;
        }

        if (gemAmount != 0)
        {
            if (gemAmount <= GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Gem, 0))
                Decrease(PlayerPrefsKeys.Gem, gemAmount);
            else
                return false;
        }

        if (charaterCardAmount != 0)
        {
            if (charaterCardAmount <= GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.CharacterCard, 0))
                Decrease(PlayerPrefsKeys.CharacterCard, charaterCardAmount);
            else
                return false;
        }

        return true;
    }

    private void Decrease(PlayerPrefsKeys playerPrefsKey, int amount)
    {

        GameManager.instance.currencyController.Decrease(playerPrefsKey, amount);

    }

    /// <summary>
    /// This only sets xpReward, nothing is added to a balance here. A result outside these three
    /// cases leaves the previous value.
    /// </summary>
    public void AddXp(GameManager.MatchResultEnum result)
    {
        switch (result)
        {
            case GameManager.MatchResultEnum.Win:
                GameManager.instance.xpReward = 30;
                break;
            case GameManager.MatchResultEnum.Lose:
                GameManager.instance.xpReward = 5;
                break;
            case GameManager.MatchResultEnum.Draw:
                GameManager.instance.xpReward = 10;
                break;
        }
    }
    public bool CheckLvlUp()
    {
        // An unset level counts as 1.
        var currentlvl = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Lvl, 1);
        var neededXp = NeededXpToLvlUp(currentlvl);
        // Level 1 needs a flat 50. Later levels add 10 and round down to a multiple of ten. Level
        // 2: NeededXpToLvlUp gives 82, plus 10 is 92, so 90 is needed. Level 3: 113, plus 10 is
        // 123, so 120 is needed.
        if (currentlvl == 1)
        {
            neededXp = 50;
        }
        else
        {
            var nextLvlTobe = neededXp + 10;
            // The last character of the decimal string is the ones digit, so subtracting it rounds
            // down to a multiple of ten.
            var lastNumStr = nextLvlTobe.ToString()[nextLvlTobe.ToString().Length - 1];
            var lastDigit = int.Parse(lastNumStr.ToString());
            neededXp = nextLvlTobe - lastDigit;
        }
        // The comparison uses one less than the threshold, so 49 XP already qualifies against 50
        // and leaves lastXp at -1. Each call grants at most one level.
        if (GameManager.instance.lastXp >= (neededXp - 1))
        {
            GameManager.instance.lastXp -= neededXp;
            GameManager.instance.currencyController.Increase(PlayerPrefsKeys.Lvl, 1);
            // The saved XP is lowered by passing a negative amount to Increase.
            GameManager.instance.currencyController.Increase(PlayerPrefsKeys.Xp, -neededXp);

            // The level-up dialog prefab is chosen by the enum's integer value, used as an index
            // into the dialog list.
            Dialog dialog = Instantiate(DialogController.instance.dialogs[(int)DialogNames.LevelUpPanel]);
            // The level is read after the increment, so coin and drink rewards are computed for
            // the new level.
            dialog.gameObject.GetComponent<LevelUpDialog>().Init(GameManager.instance.rewardController.GiveCoin(GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Lvl, 0)),
                                                                 GameManager.instance.rewardController.GiveDrink(GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Lvl, 0)),
                                                                 GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Lvl, 0));

            // Needs a MainMenuUIController in a loaded scene. FindObjectOfType returns null
            // otherwise, and the call would throw.
            FindObjectOfType<MainMenuUIController>().UpdateCurrency();
            return true;
        }

        return false;
    }

    public int NeededXpToLvlUp(int currentLvl)
    {

        // Floor of 50 + 30(L - 1) + L * 1.08^L. For L = 2: 50 + 30 + 2.33 = 82.33, which floors to
        // 82.
        return Mathf.FloorToInt(50 + (30 * (currentLvl - 1)) + (currentLvl * Mathf.Pow(1.08f, currentLvl)));
    }
}
