/*
 * Shows the privacy policy panel until acceptance is stored: Start hides it when the stored flag
 * is "Y", and Accept stores that flag without hiding the panel.
 */
using UnityEngine;

public class PrivacyPolicyUiController : MonoBehaviour
{
    void Start()
    {

        if(GameManager.instance.playerPrefsManager.GetStringData(PlayerPrefsKeys.policyShown, "N")=="Y")
        {
            gameObject.SetActive(false);
        }
    }

    public void OpenLink(string link)
    {
        Application.OpenURL(link);
    }

    public void Accept()
    {
        GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.policyShown , "Y");
    }
}
