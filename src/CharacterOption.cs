/*
 * A selectable character card in a picker: Render fills it from saved progress and the shared
 * character list, and the select and deselect methods swap the background sprite and raise events
 * that carry the card's character. Render must run before Select, because Render looks up the
 * notifier child that Select refreshes. A locked card ignores selection but still accepts
 * deselection.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class CharacterOption : MonoBehaviour
{
    internal CharacterName character;
    public Image iconRenderer;

    [SerializeField] private Sprite NotSelectedSprite, SelectedSprite;
    [SerializeField] private GameObject lockSprite;
    [SerializeField] [Space] private Image backgroundImage;
    [SerializeField] private Color lockedTint;

    /// <summary>
    /// Render, OnSelectCharacter and Select all read this flag, so set it before Render: Render
    /// applies the tint and the lock icon only from its value at that moment.
    /// </summary>
    public bool isLocked = true;

    public delegate void OnSelectEventHandler(CharacterName character);

    public event OnSelectEventHandler OnSelect;

    public delegate void OnDeselectEventHandler(CharacterName character);

    public event OnDeselectEventHandler OnDeselect;

    private NotifierObject notifierObject;

    public void Render(CharacterName character)
    {
        notifierObject = GetComponentInChildren<NotifierObject>();
        var savedCharacter = GameManager.instance.playerPrefsManager.GetCharacter(character);
        // The id is cleared first, so it only holds the key built below when the saved-character
        // and level-up checks both pass.
        notifierObject.NotificationId = string.Empty;

        if (savedCharacter != null && NotificationHelper.instance.CheckLevelUpNotificationForCharacter(character))
        {
            notifierObject.NotificationId = $"CHARACTER|CARD|{character}";
            notifierObject.Refresh();
        }
        else
            notifierObject.ResetNotifiers();

        backgroundImage.sprite = NotSelectedSprite;
        // The lookup is by nickname. When no entry matches, the icon keeps whatever sprite it
        // already had, but the lock state below is still applied.
        var characterData = Array.Find(GameManager.instance.allCharactersData.characters,
            c => c.characterNickName == character);

        this.character = character;

        if (characterData != null)
        {
            iconRenderer.sprite = characterData.fullBodyImage;
        }

        if (isLocked)
        {
            iconRenderer.color = lockedTint;
            lockSprite.SetActive(true);
        }
        else
        {
            iconRenderer.color = Color.white;
            lockSprite.SetActive(false);
        }
    }

    public void OnSelectCharacter()
    {
        if (isLocked)
            return;

        backgroundImage.sprite = SelectedSprite;
        OnSelect?.Invoke(character);
    }

    public void OnDeselectCharacter()
    {
        backgroundImage.sprite = NotSelectedSprite;
        OnDeselect?.Invoke(character);
    }

    public void Deselect()
    {
        backgroundImage.sprite = NotSelectedSprite;
        OnDeselect?.Invoke(character);
    }

    /// <summary>
    /// Unlike OnSelectCharacter, this raises no OnSelect event; it only marks the card and
    /// refreshes its badge.
    /// </summary>
    public void Select()
    {
        if (isLocked)
            return;

        backgroundImage.sprite = SelectedSprite;

        notifierObject.Refresh();
    }
}
