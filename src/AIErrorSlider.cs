/*
 * Shows and edits an AI attack-error fraction from 0 to 1, keeping a Slider and a text field in
 * step. On enable the slider is seeded from the enemy's level data, slider moves rewrite the text,
 * and typed text is clamped and then pushed back into the slider.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AIErrorSlider : MonoBehaviour
{
    [SerializeField]
    private TMP_InputField value;

    private Slider slider;

    private CreatCharacterScriptableObject aiCharacterData;

    private void OnEnable()
    {
        slider = GetComponent<Slider>();
        // Inactive objects are searched too; when no EnemyAI exists, the slider keeps whatever
        // value it had.
        var ai = FindObjectOfType<EnemyAI>(true);
        if (ai != null)
        {
            try
            {
                aiCharacterData = ai.GetComponent<Character>().characterScriptableCharacterData;
                // The level comes from the player's current character, yet it indexes the AI
                // character's level table.
                var level =
                    GameManager.instance.playerPrefsManager.GetCharacterLevel(GameManager.instance.currentCharacter
                        .characterNickName);
                slider.value = aiCharacterData.GetLevel(level).attackErrorPercentage;
            }
            catch
            {
                // Any failure along this lookup chain falls back to zero.
                slider.value = 0;
            }
        }
    }

    public void OnChange()
    {
        value.text = slider.value.ToString();
    }

    public void OnDeselect()
    {
        Validate();
    }

    public void OnValueTextChange()
    {
        Validate();
        slider.value = float.Parse(value.text.Trim());
    }

    private void Validate()
    {
        try
        {
            // Clamps the text: "1.7" becomes "1", "-0.2" becomes "0", and text that does not
            // parse, such as "abc", becomes "0".
            var val = float.Parse(value.text);
            if (val < 0)
                value.text = "0";
            else if (val > 1)
                value.text = "1";
        }
        catch (System.Exception _)
        {
            value.text = "0";
        }
    }
}
