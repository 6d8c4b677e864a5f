/*
 * Drives one reward card in the chest-opening flow. Setup methods pick its texture and text, Play
 * releases it and after timeOut seconds tells ChestUI to move on, and Skip shows it at once and
 * cancels that advance. The image gets its own material copy so each card can show a different
 * texture.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardItem:MonoBehaviour
{
    [SerializeField]
    private Image image;

    public TMP_Text countText;

    public TMP_Text description;

    [SerializeField]
    private Sprite goalBlockerSprite;

    [SerializeField]
    private Sprite sheildSprite;
    
    [SerializeField]
    private Sprite coinSprite;

    [SerializeField]
    private float timeOut = 2.5f;

    internal MainMenuUIController mainMenuController;

    private Animator animator;

    private ChestUI chestUI;

    internal bool isSkipped;

    [SerializeField] private AudioClip openSfx;

    /// <summary>
    /// Sprite choice runs in order: an item name can replace sprite, then isCoinReward, which is
    /// true by default, replaces everything with the coin sprite. So SetReward(s, ui, true,
    /// ItemName.Shield) still shows coins unless isCoinReward is false.
    /// </summary>
    public void SetReward(Sprite sprite,ChestUI chestUI,bool isItem = false,ItemName itemName = ItemName.GoalBlocker, bool isCoinReward = true)
    {
        mainMenuController = chestUI.mainMenuController;
        if (isItem)
            switch (itemName)
            {
                case ItemName.Shield:
                    sprite = sheildSprite;
                    break;
                case ItemName.GoalBlocker:
                    sprite = goalBlockerSprite;
                    break;
            }
        
        if (isCoinReward)
        {
            sprite = coinSprite;
        }

        if (sprite != null)
        {
            // Copies the material before changing its texture, so other images that share it keep
            // theirs.
            image.material = new Material(image.material);
            image.material.SetTexture("_BaseMap", sprite.texture);
        }

        this.chestUI = chestUI;
    }

    public void SetCard(CharacterName characterNickName, ChestUI chestUI)
    {
        mainMenuController = chestUI.mainMenuController;
        this.chestUI = chestUI;
        // The nickname must exist in allCharactersData; otherwise character is null and the next
        // line throws.
        var character =
            GameManager.instance.allCharactersData.characters.FirstOrDefault(c =>
                c.characterNickName == characterNickName);
        description.text = character.characterName.ToUpper();
        this.chestUI = chestUI;
        image.material = new Material(image.material);
        image.material.SetTexture("_BaseMap", character.cardImage.texture);
    }

    public void SetDescription(string text)
    {
        description.text = text;
    }

    public void Start()
    {
        // The animator is fetched here, so Play, Show and Skip need Start to have run first.
        animator = GetComponent<Animator>();
        countText.enableCulling = true;
    }

    public void SetNumber(int value)
    {
        countText.text = $"x{value}";
        countText.enabled = true;
    }

    public void HideNumber()
    {
        countText.enabled = false;
    }

    public void Play()
    {
        AudioController.instance.PlaySfx(openSfx);
        animator.SetTrigger("Release");
        // Schedules the advance; a Skip within timeOut turns it into a no-op.
        Invoke(nameof(OnTimeOut), timeOut);
    }

    internal void Show()
    {
        animator.SetTrigger("Show");
    }

    internal void Skip()
    {
        isSkipped = true;
        Show();
    }

    public void Anim_OnAnimationEnded()
    {
    }

    private void OnTimeOut()
    {
        // The flag is consumed here, so a later Play advances normally.
        if (isSkipped)
        {
            isSkipped = false;
            return;
        }

        mainMenuController.UpdateCurrency();
        chestUI.Next(true);
    }
}
