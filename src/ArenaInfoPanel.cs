/*
 * Fills the panel from an arena asset and shows it. The victory coins follow the first sprite of
 * the text's sprite asset, and the extra-coin percentage is rounded to a whole number.
 */
using TMPro;
using UnityEngine;

public class ArenaInfoPanel : MonoBehaviour
{
    [SerializeField] private TMP_Text arenaNameText;
    [SerializeField] private TMP_Text victoryCoinsText;
    [SerializeField] private TMP_Text extraCoinsText;

    public void Open(TrophyRoadArenaScriptableObject arena)
    {
        arenaNameText.text = arena.arenaName;
        victoryCoinsText.text = "<sprite index=0> " + arena.victoryCoins.ToString();
        extraCoinsText.text = "%" + arena.extraCoinPercentage.ToString("0");

        gameObject.SetActive(true);
    }


}
