using UnityEngine.Localization.Components;
using UnityEngine;
using UnityEngine.Events;
using TMPro;

/// <summary>
/// A UnityEvent that passes through a localized Font Asset
/// </summary>
[System.Serializable]
public class UnityEventFont : UnityEvent<TMP_FontAsset> {}

/// <summary>
/// A LocalizedAssetEvent that returns a UnityEventFont passing in the localized Font Asset
/// </summary>
[AddComponentMenu("Localization/Asset/Localize TMPro Font Event")]
[RequireComponent(typeof(LocalizeStringEvent))]
public class LocalizeTMProFontEvent : LocalizedAssetEvent<TMP_FontAsset, UnityEngine.Localization.LocalizedTMProFont, UnityEventFont> {}
