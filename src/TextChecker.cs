/*
 * Localizes the Text or TMP_Text on the same object. It subscribes to LanguageManager's OnStart
 * and OnChange and shows source[id] for the id it receives.
 */
using UnityEngine;


public class TextChecker : MonoBehaviour
{
    [HideInInspector]
    public string[] source;

    private UnityEngine.UI.Text _text;
    TMPro.TMP_Text _tmpText;

    // Start is called before the first frame update
    void Start()
    {
        // Subscribing in Start means OnStart is missed if LanguageManager's Start has already run.
        LanguageManager.Instance.OnStart += ChangeLanguage;
        LanguageManager.Instance.OnChange += ChangeLanguage;


        _text = GetComponent<UnityEngine.UI.Text>();
        _tmpText = GetComponent<TMPro.TMP_Text>();
    }

    public void ChangeLanguage(int id)
    {
        // Falls back to TMP_Text when there is no Text. The id must be a valid index into source,
        // so -1 from an unknown language throws.
        if (_text!=null)
        {
            _text.text = source[id];
        }
        else
        {
            _tmpText.text = source[id];
        }
    }


}
