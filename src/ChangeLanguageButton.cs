using UnityEngine;
using UnityEngine.UI;


public class ChangeLanguageButton : MonoBehaviour
{
    public LanguageNames languageNames;

    void OnEnable()
    {
        // Each enable adds one more listener.
        GetComponent<Button>().onClick.AddListener(() => { LanguageManager.Instance.ChangeLanguage(languageNames); });
    }
}
