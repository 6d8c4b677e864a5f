/*
 * Displays one daily quest as a card whose layout follows the quest's status. Init stores the
 * quest and its controller, resets the panels and fills the title, description and reward texts,
 * then branches on status. Normal shows a dimmed, non-interactive button with the pending rewards.
 * Done wires the claim button to OnClimbedClick and enables it. Any other status shows "Claimed"
 * with every reward panel hidden. Claiming marks the quest Climbed in the controller's mission
 * list, saves rewards and quests, and refreshes the medal slider and main menu.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuestCard : MonoBehaviour
{
    [Header("Data Value")]
    [SerializeField] private TMP_Text tittle;
    [SerializeField] private TMP_Text container;

    [Space]
    [SerializeField] private TMP_Text gem;
    [SerializeField] private TMP_Text coin;
    [SerializeField] private TMP_Text medal;

    [Space]
    [SerializeField] private GameObject rewards_notComplete;
    [SerializeField] private TMP_Text gem_notComplete;
    [SerializeField] private TMP_Text coin_notComplete;
    [SerializeField] private TMP_Text medal_notComplete;
    [SerializeField] private TMP_Text climedMedal;
    [SerializeField] private GameObject background;

    [Header("bg's State")]
    [SerializeField] private Sprite simple;
    [SerializeField] private Sprite done;
    [SerializeField] private Sprite claim;
    [SerializeField] private Image bgSource;

    [Header("Btn's State")]
    [SerializeField] private TMP_Text btnTXT;
    [SerializeField] private Image btnImageSourcce;
    [SerializeField] private Sprite climeSprite;
    [SerializeField] private Sprite goSprite;
    [SerializeField] private GameObject reward;
    [SerializeField] private GameObject climed;

    [SerializeField] private Button action;
    DailyMissionUIController _dailyMissionUIController;
    [SerializeField] GameObject lighting;


    DailyMissionUIController.QuestData data;

    Color btnTXTColor;
    public chestType chestType = chestType.None;
    public void Init(DailyMissionUIController.QuestData data, DailyMissionUIController dailyMissionUIController, chestType chestType = global::chestType.None)
    {
        this.data = data;
        this.chestType = chestType;
        action.interactable = false;
        lighting.SetActive(false);
        container.gameObject.SetActive(true);
        reward.SetActive(true);
        // Every Init starts from a dimmed, non-interactive button; only the Done branch raises the
        // image to full opacity and makes it clickable.
        DimActionButton();
        // A Climbed quest gets the claimed layout here. SetFullPanelInfo below reopens the
        // pending-rewards panel, and the final branch hides it again, which leaves the climed
        // object shown.
        if (data.status == MissionStatus.Climbed)
        {
            ClimbedDoing();
        }

        _dailyMissionUIController = dailyMissionUIController;

        tittle.text = data.tittle;
        container.text = data.container;

        SetFullPanelInfo(true);

        gem.text = data.gem.ToString();
        coin.text = data.coin.ToString();
        medal.text = data.medal.ToString();

        // The same amounts go on both the completed and the not-complete reward panels, so either
        // layout shows them.
        gem_notComplete.text = data.gem.ToString();
        coin_notComplete.text = data.coin.ToString();
        medal_notComplete.text = data.medal.ToString();


        climedMedal.text = data.medal.ToString();


        if (data.status == MissionStatus.Normal)
        {
            DimActionButton();
            SetFullPanelInfo(true);
            btnTXT.text = "Claim";
            btnImageSourcce.sprite = goSprite;
            bgSource.sprite = simple;
            lighting.SetActive(false);
            climed.SetActive(false);
            action.interactable = false;
            return;
        }
        if (data.status == MissionStatus.Done)
        {
            tittle.text = data.tittle;
            btnTXT.color = Color.white;
            btnTXT.text = "Claim";
            // One listener per finished quest, however often it is initialised; OnDisable removes it.
            btnImageSourcce.GetComponent<Button>().onClick.RemoveListener(OnClimbedClick);
            btnImageSourcce.GetComponent<Button>().onClick.AddListener(OnClimbedClick);
            btnImageSourcce.sprite = climeSprite;
            bgSource.sprite = claim;
            climed.SetActive(false);
            container.gameObject.SetActive(false);
            SetFullPanelInfo(false);
            ActivateActionButton();
            return;

        }

        btnTXT.text = "Claimed";
        btnImageSourcce.sprite = goSprite;
        DisableAllInfoPanel();

    }
    /// <summary>
    /// Re-runs Init with the quest, controller and chest type stored by the last call.
    /// </summary>
    public void Init()
    {
        Init(data, _dailyMissionUIController, chestType);
    }
    /// <summary>
    /// Sets the label's alpha to 0.85 and the button image's alpha to 0.77; ActivateActionButton
    /// sets the image alpha back to 1 and makes the button interactable.
    /// </summary>
    void DimActionButton()
    {
        Color dimColor = btnTXT.color;
        dimColor.a = 0.85f;
        btnTXT.color = dimColor;
        dimColor = btnImageSourcce.color;
        dimColor.a = 0.77f;
        btnImageSourcce.color = dimColor;
    }
    void ActivateActionButton()
    {
        Color dimColor = btnTXT.color;
        btnTXTColor.a = 1f;
        btnTXT.color = dimColor;
        dimColor = btnImageSourcce.color;
        dimColor.a = 1f;
        btnImageSourcce.color = dimColor;
        action.interactable = true;
    }

    private void OnDisable()
    {
        // Any exception while removing the listener, such as one from a missing Button, is caught,
        // so disabling the card does not throw.
        try
        {
            btnImageSourcce.GetComponent<Button>().onClick.RemoveListener(OnClimbedClick);
        }
        catch{}
    }

    void OnClimbedClick()
    {
        ClimbedDoing();
        // The quest is matched to the controller's mission by comparing questName with eventName.
        // Only the status changes before the whole list is saved below.
        _dailyMissionUIController.missions.missions.FirstOrDefault(c => c.eventName == data.questName).status = MissionStatus.Climbed;

        // The reward amounts are read back from the card's texts, so those texts must hold plain
        // integers. Coin and gem go to SetData, while the medal value feeds the medal slider.
        GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Coin, int.Parse(coin.text));
        GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Gem, int.Parse(gem.text));
        GameManager.instance.playerPrefsManager.SetDailyQuests(_dailyMissionUIController.missions);
        _dailyMissionUIController.MedalSliderInit(float.Parse(medal.text), true);
        _dailyMissionUIController.mainMenu.UpdateCurrency();
        _dailyMissionUIController.mainMenu.MissionSetter();
        lighting.SetActive(false);
        DimActionButton();
    }

    /// <summary>
    /// Used both when a click claims the quest and when Init renders a quest that is already
    /// Climbed.
    /// </summary>
    void ClimbedDoing()
    {
        container.gameObject.SetActive(false);
        bgSource.sprite = done;
        SetFullPanelInfo(false);
        reward.SetActive(false);
        action.gameObject.SetActive(false);
        climed.SetActive(true);
    }
    /// <summary>
    /// Passing true shows the pending-rewards panel and hides the reward and action button; passing
    /// false does the opposite.
    /// </summary>
    void SetFullPanelInfo(bool status)
    {
        reward.SetActive(!status);
        action.gameObject.SetActive(!status);
        rewards_notComplete.SetActive(status);
    }

    void DisableAllInfoPanel()
    {
        reward.SetActive(false);
        rewards_notComplete.SetActive(false);
        action.gameObject.SetActive(false);
    }
    /// <summary>
    /// Changes only the stored status; the card redraws only when Init() runs again.
    /// </summary>
    public void SetStatus(MissionStatus status)
    {
        data.status = status;
    }

}
