/*
 * Shows one reward step: a title, an icon and a done marker. Set applies the done state. For a
 * Character reward whose data is a character asset, it uses the character's nickname as the title
 * and its icon as the image. Otherwise the title and the icon sprite keep their previous values
 * while the icon is still turned on.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TrophyRoadStep : MonoBehaviour
{
    public enum StepRewardType
    {
        None,
        Coin,
        Character,
        Chest,
        Card
    }

    [SerializeField] private Image itemIcon;
    [SerializeField] private TMP_Text title;
    [SerializeField] private GameObject doneIcon;
    [SerializeField] private Sprite coinIcon;
    internal TrophyRoadRewardData.TrophyRoadRewardType rewardType;
    internal object rewardData;

    internal void SetText(string text)
    {
        title.text = text;
    }

    void SetItemIcon(Sprite sprite)
    {
        itemIcon.sprite = sprite;
    }

    internal void SetState(bool done)
    {
        doneIcon.SetActive(done);
    }
    
    /// <summary>
    /// done defaults to false, so a caller that omits it hides the done marker.
    /// </summary>
    internal void Set(TrophyRoadRewardData reward,bool done = false)
    {
        SetState(done);
        rewardType = reward.rewardType;
        itemIcon.gameObject.SetActive(true);
        if (rewardType == TrophyRoadRewardData.TrophyRoadRewardType.Character)
        {
            CreatCharacterScriptableObject data = reward.data as CreatCharacterScriptableObject;
            if (data!=null)
            {
                SetText(data.characterNickName.ToString());
                SetItemIcon(data.icon);
                return;
            }
        }
    }
}
