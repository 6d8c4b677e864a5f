// Stand-in for TextMeshPro (TMPro): text components keep their text and settings; the input field
// raises its change and submit events; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, Left = 513, Center = 514, Right = 516, Justified = 528,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, Midline = 4610, Capline = 8706
    }

    public class TMP_FontAsset : ScriptableObject { }

    public class TMP_Text : MaskableGraphic
    {
        private string m_Text = "";

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public TMP_FontAsset font { get; set; }
        public float fontSize { get; set; } = 36;
        public float fontSizeMin { get; set; } = 18;
        public float fontSizeMax { get; set; } = 72;
        public bool enableAutoSizing { get; set; }
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public bool enableCulling { get; set; }

        public void SetText(string sourceText) => text = sourceText;
        /// <summary>
        /// TextMeshPro reads "{0:2}" as the value with two decimals, but string.Format here reads
        /// it as a custom format. Only a plain "{0}" is rounded, so 3.14159 shows as "3.14".
        /// </summary>
        public void SetText(string sourceText, float arg0) => text = string.Format(sourceText.Replace("{0}", "{0:0.##}"), arg0);
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        private string m_Text = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
        public int characterLimit { get; set; }
        public TMP_Text textComponent { get; set; }
        public Graphic placeholder { get; set; }

        public string text
        {
            get => m_Text;
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (m_Text == v) return;
                m_Text = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        private int m_Value;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public TMP_Text captionText { get; set; }

        public int value
        {
            get => m_Value;
            set
            {
                int v = Mathf.Clamp(value, 0, Math.Max(0, options.Count - 1));
                if (m_Value == v) return;
                m_Value = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }

        public void AddOptions(List<string> list) { foreach (string s in list) options.Add(new OptionData(s)); }
        public void AddOptions(List<OptionData> list) => options.AddRange(list);
        public void RefreshShownValue() { if (captionText != null && options.Count > m_Value) captionText.text = options[m_Value].text; }
    }
}
