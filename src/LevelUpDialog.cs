/*
 * Dialog showing the level reached with its coin and drink rewards. Init fills the texts, and
 * CloseBtn closes the dialog through the base Dialog.
 */
#region UnityEngine
using UnityEngine;
using TMPro;
#endregion UnityEngine
public class LevelUpDialog : Dialog
{
    #region Serialized Fields
    [SerializeField] private TMP_Text level;
    [SerializeField] private TMP_Text coinCount;
    [SerializeField] private TMP_Text drinkCount;
    #endregion Serialized Fields

    #region Public Methods
    public void CloseBtn()
    {
        Close();
    }
    public void Init(int coin, int drink, int lvl)
    {
        // TextMeshPro's inline sprite tag draws the sprite at that index of the text's sprite
        // asset in front of the number.
        coinCount.text = "<sprite index=0> " + coin;
        drinkCount.text = "<sprite index=3> " + drink;
        level.text = lvl.ToString();
    } 
    #endregion Public Methods
}
