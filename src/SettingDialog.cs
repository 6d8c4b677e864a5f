/*
 * Settings dialog for music and effects volume, the player name and external links. OnEnable loads
 * both volumes from storage and wires the sliders so that each change goes to AudioController and
 * is written back. ChangeName stores a new name and refreshes the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class SettingDialog : Dialog
{
    [SerializeField] private Slider music;
    [SerializeField] private Slider sfx;
    private bool _musicChange;
    private bool _sfxChange;
    [SerializeField] private TMP_InputField nameBox;
    [SerializeField] private GameObject debug;
    private void OnEnable()
    {
        debug.SetActive(Initialization.instance.debugMode);
        music.value = GameManager.instance.playerPrefsManager.GetFloatData(PlayerPrefsKeys.MusicVolume, 0.3f);
        sfx.value = GameManager.instance.playerPrefsManager.GetFloatData(PlayerPrefsKeys.SfxVolume, 0.8f);
        // A stored volume of 0 tints red the image three levels below the slider's third child.
        // The same child path is passed to AudioController on change, so both depend on the
        // slider's child layout.
        if (music.value == 0)
        {
            music.transform.GetChild(2).GetChild(0).GetChild(0).GetComponent<Image>().color = Color.red;
        }
        if (sfx.value == 0)
        {
            sfx.transform.GetChild(2).GetChild(0).GetChild(0).GetComponent<Image>().color = Color.red;
        }
        music.onValueChanged.AddListener((volume =>
        {
            AudioController.instance.SetMusicBgVolume(volume, music.transform.GetChild(2).GetChild(0).GetChild(0).GetComponent<Image>());
            GameManager.instance.playerPrefsManager.SetRawData(PlayerPrefsKeys.MusicVolume, volume);
        }));
        sfx.onValueChanged.AddListener((volume =>
        {
            AudioController.instance.SetSfxVolume(volume, sfx.transform.GetChild(2).GetChild(0).GetChild(0).GetComponent<Image>());
            GameManager.instance.playerPrefsManager.SetRawData(PlayerPrefsKeys.SfxVolume, volume);
        }));
        // Limits typed names to 17 characters.
        nameBox.characterLimit = 17;
    }

    public void CloseBtn()
    {
        Close();
    }
    public void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }
    public void ChangeName(TMP_Text nameText)
    {
        GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.PlayerName, nameText.text);
        FindObjectOfType<MainMenuUIController>().UpdatePlayerName();
    }
}
