/*
 * Changes a currency by passing a signed amount to the player-prefs manager's SetData under the
 * given key; Decrease simply negates the amount.
 */
using UnityEngine;

public class CurrencyController : MonoBehaviour
{
      public void Increase(PlayerPrefsKeys playerPrefsKey, int amount)
      {
            GameManager.instance.playerPrefsManager.SetData(playerPrefsKey,amount);
      }
      
      public void Decrease(PlayerPrefsKeys playerPrefsKey, int amount)
      {
            GameManager.instance.playerPrefsManager.SetData(playerPrefsKey,-amount);
      }
}
