using System;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

namespace UnityEngine.Localization
{
    /// <summary>
    /// An `Asset` override returning a `TMP_FontAsset` as the localized asset type.
    /// </summary>
    [Serializable]
    public class LocalizedTMProFont : LocalizedAsset<TMP_FontAsset> { }
}
