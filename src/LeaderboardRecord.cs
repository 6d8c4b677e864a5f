/*
 * Fills one leaderboard row with rank, name, trophies and icon, keeping the current icon when none
 * is given. For the current player it swaps in the player background, raises the icon to y 5 and
 * hides the rank background. Set never reverses this styling, so it holds on rows built fresh for
 * each use.
 */
#region System

#endregion System

#region UnityEngine
using UnityEngine;
using UnityEngine.UI;
using TMPro;
#endregion UnityEngine
public class LeaderboardRecord : MonoBehaviour
{
    #region Serialized Fields
    [SerializeField] private TMP_Text rankText;
    [SerializeField] private Image iconImage;
    [SerializeField] private TMP_Text playerNameText;
    [SerializeField] private TMP_Text trophyText;

    [Space]
    [SerializeField] private Image backgroundImage;
    [SerializeField] private Image rankBackgroundImage;
    [SerializeField] private Sprite playerSprite;
    #endregion Serialized Fields

    #region Public Methods
    public void Set(int rank, string playerName, int trophy, Sprite icon, bool isCurrentPlayer)
    {
        //Rank
        rankText.text = rank.ToString();

        //Name
        playerNameText.text = playerName;

        //Trophy
        trophyText.text = trophy.ToString();

        //Icon
        if (icon != null)
            iconImage.sprite = icon;

        //Give different colors if this is current player
        if (isCurrentPlayer)
        {
            backgroundImage.sprite = playerSprite;

            // anchoredPosition is a struct, so only y is changed on a copy and the copy is
            // assigned back.
            var iconRect = iconImage.GetComponent<RectTransform>();
            var position = iconRect.anchoredPosition;
            position.y = 5;
            iconRect.anchoredPosition = position;

            rankBackgroundImage.gameObject.SetActive(false);
        }
    } 
    #endregion Public Methods
}
