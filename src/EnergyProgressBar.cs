/*
 * Shows one character's energy as "current/max" text, a slider fill and an icon that switches to
 * the empty sprite below 5 energy. While the bar is enabled it listens to the energy manager's
 * change event. It redraws only when the changed list names the tracked character, which is the
 * game's current character when isForCurrentCharacter is set and the assigned character otherwise.
 * Each redraw rereads the stored energy instead of using the event's list entry.
 */
#region System
using System.Linq;
#endregion System

#region UnityEngine
using TMPro;
using UnityEngine;
using UnityEngine.UI;
#endregion UnityEngine
public class EnergyProgressBar : MonoBehaviour
{
    #region Serialized Fields
    [SerializeField] private Sprite energyIconEmpty;
    [SerializeField] private Sprite normalEnergyIcon;
    [SerializeField] private Image energyIcon;
    [SerializeField] private Slider energySlider;
    [SerializeField] private TMP_Text energyText;
    #endregion Serialized Fields

    #region Public Fields
    [HideInInspector] public bool isForCurrentCharacter = true;
    [HideInInspector] public CreatCharacterScriptableObject character;
    #endregion

    #region Private Fields
    /// <summary>
    /// Kept so OnDisable can remove the exact delegate OnEnable added; a new lambda there would not
    /// match and would leave the old one subscribed.
    /// </summary>
    private EnegryManager.OnEnergyCheckedEventHandler energyChangedHandler;
    #endregion Private Fields

    #region Unity Methods
    private void OnEnable()
    {
        if (GameManager.instance != null && GameManager.instance.energyManager != null)
            GameManager.instance.energyManager.OnEnergyChanged += energyChangedHandler = (updateList) =>
            {
                // Picks which nickname to look for, then any matching entry in the update list
                // triggers a full redraw from saved data.
                if ((isForCurrentCharacter ? updateList.FirstOrDefault(c => c.characterName == GameManager.instance.currentCharacter.characterNickName) : updateList.FirstOrDefault(c => c.characterName == character.characterNickName)) != null)
                    UpdateEnergyPanel();
            };

        // Draws once on enable, because the event only fires on later changes.
        UpdateEnergyPanel();
    }

    private void OnDisable()
    {
        // The handler added on enable goes with the bar, so a hidden or destroyed bar no longer redraws.
        if (GameManager.instance != null && GameManager.instance.energyManager != null)
            GameManager.instance.energyManager.OnEnergyChanged -= energyChangedHandler;
    }
    #endregion Unity Methods

    #region Public Methods
    public void UpdateEnergyPanel()
    {
        CharacterEnergyData characterToUpdate = null;
        if (isForCurrentCharacter)
        {
            characterToUpdate = GameManager.instance.playerPrefsManager.GetEnergy(GameManager.instance.currentCharacter.characterNickName);
        }
        else if (character != null)
        {
            characterToUpdate = GameManager.instance.playerPrefsManager.GetEnergy(character.characterNickName);
        }
        if (characterToUpdate != null)
        {
            energyText.text = characterToUpdate.energy.ToString() + "/" + GameManager.instance.energyManager.energySystemConfig.maxEnergy.ToString();

            // The float cast avoids integer division, e.g. energy 12 with max 20 gives 0.6 rather
            // than 0.
            energySlider.value = (characterToUpdate.energy / (float)GameManager.instance.energyManager.energySystemConfig.maxEnergy);

            // Energy 4 shows the empty sprite, while 5 and above show the normal one.
            if (characterToUpdate.energy < 5)
                energyIcon.sprite = energyIconEmpty;
            else
                energyIcon.sprite = normalEnergyIcon;
        }
    } 
    #endregion Public Methods
}
