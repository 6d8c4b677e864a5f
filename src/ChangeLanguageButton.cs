using UnityEngine;
using UnityEngine.UI;


public class ChangeLanguageButton : MonoBehaviour
{
    public LanguageNames languageNames;

    void OnEnable()
    {
        // Each enable adds the listener that the matching disable removes.
        GetComponent<Button>().onClick.AddListener(ChangeLanguage);
    }

    void OnDisable()
    {
        GetComponent<Button>().onClick.RemoveListener(ChangeLanguage);
    }

    void ChangeLanguage()
    {
        LanguageManager.Instance.ChangeLanguage(languageNames);
    }
}
