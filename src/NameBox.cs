/*
 * Shows a name prompt that pauses the game while it is enabled. On submit it saves a non-empty
 * name to player prefs, resumes time, refreshes the main menu's name display and hides itself.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NameBox : MonoBehaviour
{
    [SerializeField]
    TMP_InputField nameField;
    [SerializeField]
    Button submitButton;

    void OnEnable()
    {
        Time.timeScale = 0;
    }

    public void SetPlayerName()
    {
        string playerName = nameField.text;

        // Empty input leaves the prompt open and the game paused.
        if(string.IsNullOrEmpty(playerName))
        {
            return;
        }

        GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.PlayerName, playerName);

        Time.timeScale = 1;
        FindObjectOfType<MainMenuUIController>(true).UpdatePlayerName();
        gameObject.SetActive(false);
    }

    public void OnTextChanged()
    {
        // Trim keeps names made only of whitespace from enabling submit.
        submitButton.interactable = !string.IsNullOrEmpty(nameField.text.Trim());
    }
}
