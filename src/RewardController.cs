/*
 * Grants level-scaled coin and drink rewards through the currency controller and returns the
 * amount given.
 */
using UnityEngine;

public class RewardController : MonoBehaviour
{
    public int GiveCoin(int currentLvl)
    {
        // Level 10 gives 100 + 10 × 1.1^10 ≈ 125.94, which rounds up to 126.
        int increaseAmount = Mathf.CeilToInt( 100f + currentLvl * Mathf.Pow(1.1f, currentLvl));
        GameManager.instance.currencyController.Increase(PlayerPrefsKeys.Coin, increaseAmount);
        return increaseAmount;
    }

    public int GiveDrink(int currentLvl)
    {
        // Level 0 gives 1 and level 10 gives 1.07^10 ≈ 1.97, which rounds up to 2.
        int increaseAmount = Mathf.CeilToInt(Mathf.Pow(1.07f, currentLvl));
        GameManager.instance.currencyController.Increase(PlayerPrefsKeys.Drink, increaseAmount);
        return increaseAmount;
    }
}
