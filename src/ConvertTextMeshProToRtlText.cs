/*
 * Editor-time tool that, while the check box is ticked, replaces each TMP_Text component it finds
 * with an RTLTextMeshPro on the same GameObject. The new component gets the old one's text, font
 * size, auto-size limits and alignment. The conversion runs once for each tick of the box, because
 * the flag is cleared afterwards.
 */
using RTLTMPro;
using TMPro;
using UnityEngine;

[ExecuteInEditMode]
public class ConvertTextMeshProToRtlText : MonoBehaviour
{
    public bool check = false;

    struct MyStruct
    {
        public string contenet;
        public float size;
        public float Minsize;
        public float Maxsize;
        public bool autosize;
        public TextAlignmentOptions alignmentOptions;

    }

    private void Update()
    {
        if (check)
        {

            // FindObjectsOfType without arguments returns only active objects, so text on inactive
            // GameObjects is not converted.
            var texts = FindObjectsOfType<TMP_Text>();

            foreach (var item in texts)
            {
                MyStruct state = new MyStruct();

                state.contenet = item.text;
                state.size = item.fontSize;
                state.Minsize = item.fontSizeMin;
                state.Maxsize = item.fontSizeMax;
                state.autosize = item.enableAutoSizing;
                state.alignmentOptions = item.alignment;

                var parent = item.transform;
                // The settings are copied into state first because the component is destroyed
                // here, before its replacement is added to the same GameObject.
                DestroyImmediate(item);
                var rtlText = parent.gameObject.AddComponent<RTLTextMeshPro>();
                rtlText.text = state.contenet;
                rtlText.fontSize = state.size;
                rtlText.fontSizeMin = state.Minsize;
                rtlText.fontSizeMax = state.Maxsize;
                rtlText.enableAutoSizing = state.autosize;
                rtlText.alignment = state.alignmentOptions;

            }
            // Clearing the flag makes the conversion run once per toggle instead of on every
            // editor update.
            check = false;
        }
    }
}
