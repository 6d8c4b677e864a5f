// Stand-in for Unity Localization (com.unity.localization): the selected locale, a localized asset
// reference (the asset it gives per locale code, which the host's scenes fill in place of the
// asset tables), and the components the game uses: LocalizedAssetEvent, which passes the asset
// for the selected locale to its UnityEvent when enabled and whenever the locale changes, and
// LocalizeStringEvent, which here is only the component that LocalizeTMProFontEvent requires.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Localization.Settings;

namespace UnityEngine.Localization
{
    [Serializable]
    public struct LocaleIdentifier
    {
        [SerializeField] private string m_Code;

        public LocaleIdentifier(string code) { m_Code = code; }

        public string Code => m_Code;

        public override string ToString() => m_Code;
    }

    public class Locale : ScriptableObject
    {
        [SerializeField] private LocaleIdentifier m_Identifier;

        public LocaleIdentifier Identifier { get => m_Identifier; set => m_Identifier = value; }

        public static Locale CreateLocale(string code)
        {
            var locale = CreateInstance<Locale>();
            locale.m_Identifier = new LocaleIdentifier(code);
            locale.name = code;
            return locale;
        }
    }

    /// <summary>A reference to a localized asset: the asset it gives for each locale code.</summary>
    [Serializable]
    public class LocalizedAsset<TObject> where TObject : Object
    {
        private Dictionary<string, TObject> m_Assets = new Dictionary<string, TObject>();

        /// <summary>Whether the reference points at nothing.</summary>
        public bool IsEmpty => m_Assets.Count == 0;

        /// <summary>Sets the asset for a locale code, as an asset table entry would (the host's scenes use it).</summary>
        public void SetAsset(string localeCode, TObject asset) => m_Assets[localeCode] = asset;

        /// <summary>The asset for the selected locale, or null if there is none for it.</summary>
        public TObject LoadAsset()
        {
            Locale locale = LocalizationSettings.SelectedLocale;
            return locale != null && m_Assets.TryGetValue(locale.Identifier.Code, out TObject asset) ? asset : null;
        }
    }
}

namespace UnityEngine.Localization.Settings
{
    public class LocalizationSettings : ScriptableObject
    {
        private static Locale s_SelectedLocale;

        /// <summary>Raised when the selected locale changes.</summary>
        public static event Action<Locale> SelectedLocaleChanged;

        /// <summary>The locale in use; it starts as English, the system language.</summary>
        public static Locale SelectedLocale
        {
            get
            {
                if (s_SelectedLocale == null) s_SelectedLocale = Locale.CreateLocale("en");
                return s_SelectedLocale;
            }
            set
            {
                if (s_SelectedLocale == value) return;
                s_SelectedLocale = value;
                SelectedLocaleChanged?.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.Localization.Components
{
    public class LocalizedAssetEvent<TObject, TReference, TEvent> : MonoBehaviour
        where TObject : Object
        where TReference : LocalizedAsset<TObject>, new()
        where TEvent : UnityEvent<TObject>, new()
    {
        [SerializeField] private TReference m_LocalizedAssetReference = new TReference();
        [SerializeField] private TEvent m_UpdateAsset = new TEvent();

        public TReference AssetReference { get => m_LocalizedAssetReference; set { m_LocalizedAssetReference = value; Refresh(); } }

        public TEvent OnUpdateAsset { get => m_UpdateAsset; set => m_UpdateAsset = value; }

        protected virtual void OnEnable()
        {
            LocalizationSettings.SelectedLocaleChanged += OnLocaleChanged;
            Refresh();
        }

        protected virtual void OnDisable() => LocalizationSettings.SelectedLocaleChanged -= OnLocaleChanged;

        private void OnLocaleChanged(Locale locale) => Refresh();

        private void Refresh()
        {
            if (!isActiveAndEnabled || m_LocalizedAssetReference == null || m_LocalizedAssetReference.IsEmpty) return;
            UpdateAsset(m_LocalizedAssetReference.LoadAsset());
        }

        protected virtual void UpdateAsset(TObject localizedAsset) => m_UpdateAsset.Invoke(localizedAsset);
    }

    /// <summary>The string-localizing component; nothing of it is used beyond its presence.</summary>
    public class LocalizeStringEvent : MonoBehaviour { }
}
