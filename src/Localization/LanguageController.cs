/*
 * Reads the device's system language once at startup and branches on eight languages. A language
 * not listed matches no case and falls through the switch.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

namespace Localization
{
    public class LanguageController : MonoBehaviour
    {
        void Start()
        {
            SystemLanguage systemLanguage = Application.systemLanguage;
            switch (systemLanguage)
            {
                case SystemLanguage.Arabic:
                    break;
                case SystemLanguage.English:
                    break;
                case SystemLanguage.French:
                    break;
                case SystemLanguage.German:
                    break;
                case SystemLanguage.Greek:
                    break;
                case SystemLanguage.Hebrew:
                    break;
                case SystemLanguage.Italian:
                    break;
                case SystemLanguage.Spanish:
                    break;
            }
        }

        void Update()
        {
        }
    }
}
