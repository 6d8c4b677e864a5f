// Stand-in for UnityEngine.UI (uGUI): the widgets keep the values the scripts and the player set;
// a Button's click, a Slider's, Toggle's or input field's change and a scroll view's content moving
// raise their events. Nothing is drawn; the only layout is a vertical layout group stacking its children.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        private float m_FillAmount = 1;
        public Texture mainTexture => sprite != null ? sprite.texture : null;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Font : Object { }

    public class Text : MaskableGraphic
    {
        public string text { get => m_Text; set => m_Text = value ?? ""; }
        private string m_Text = "";
        public int fontSize { get; set; } = 14;
        public Font font { get; set; }
        public TextAnchor alignment { get; set; }
    }

    public class Shadow : UIBehaviour { public Color effectColor { get; set; } }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        public Transition transition { get; set; } = Transition.ColorTint;
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        /// <summary>
        /// Selecting does nothing here, while Unity makes the object the EventSystem's current
        /// selection.
        /// </summary>
        public virtual void Select() { }
        public bool IsInteractable() => interactable && isActiveAndEnabled;
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>A tap on the button: its click event runs if the button is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button in eventData clicks here, while Unity's Button reacts only to the
            // left button.
            if (IsInteractable()) onClick.Invoke();
        }
    }

    public class ToggleGroup : UIBehaviour
    {
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        private bool m_IsOn;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public ToggleGroup group { get; set; }

        public bool isOn
        {
            get => m_IsOn;
            // The group is only stored: turning a toggle on does not turn off the others in its
            // group, as Unity's ToggleGroup would.
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable()) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

        private float m_Value;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public bool wholeNumbers { get; set; }
        public RectTransform fillRect { get; set; }
        public Direction direction { get; set; }

        public float value
        {
            get => m_Value;
            set => Set(value, true);
        }

        public void SetValueWithoutNotify(float input) => Set(input, false);

        private void Set(float input, bool notify)
        {
            float v = Mathf.Clamp(input, Mathf.Min(minValue, maxValue), Mathf.Max(minValue, maxValue));
            if (wholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            if (notify) onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        private string m_Text = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        /// <summary>
        /// No code in this class raises onEndEdit; only assigning text raises onValueChanged.
        /// </summary>
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public int characterLimit { get; set; }
        public Text textComponent { get; set; }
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
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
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
        public Text captionText { get; set; }

        public int value
        {
            get => m_Value;
            set
            {
                int v = Mathf.Clamp(value, 0, Math.Max(0, options.Count - 1));
                if (m_Value == v) return;
                m_Value = v;
                if (captionText != null && options.Count > v) captionText.text = options[v].text;
                onValueChanged.Invoke(v);
            }
        }

        public void AddOptions(List<string> list) { foreach (string s in list) options.Add(new OptionData(s)); }
        public void AddOptions(List<OptionData> list) => options.AddRange(list);
        public void RefreshShownValue() { if (captionText != null && options.Count > m_Value) captionText.text = options[m_Value].text; }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        private Vector2 m_NormalizedPosition;
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public Vector2 normalizedPosition
        {
            get => m_NormalizedPosition;
            // Setting the position here only stores it and raises the event. Unity computes it
            // from where the content sits in the viewport, and moves the content when it is set.
            set { if (m_NormalizedPosition == value) return; m_NormalizedPosition = value; onValueChanged.Invoke(value); }
        }

        public float horizontalNormalizedPosition
        {
            get => m_NormalizedPosition.x;
            set => normalizedPosition = new Vector2(value, m_NormalizedPosition.y);
        }

        public float verticalNormalizedPosition
        {
            get => m_NormalizedPosition.y;
            set => normalizedPosition = new Vector2(m_NormalizedPosition.x, value);
        }

        public void StopMovement() => velocity = Vector2.zero;

        private Vector2 m_PrevPosition;

        /// <summary>As in Unity, onValueChanged follows the content: it is raised once a frame in which the content has moved.</summary>
        protected virtual void LateUpdate()
        {
            if (content == null || content.anchoredPosition == m_PrevPosition) return;
            m_PrevPosition = content.anchoredPosition;
            onValueChanged.Invoke(normalizedPosition);
        }

        public virtual void OnBeginDrag(PointerEventData eventData) => velocity = Vector2.zero;

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content != null)
                content.anchoredPosition += new Vector2(horizontal ? eventData.delta.x : 0, vertical ? eventData.delta.y : 0);
        }

        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    /// <summary>Stacks its active children down from its top edge at the end of each frame (Unity's layout pass); objects being destroyed are left out.</summary>
    public class VerticalLayoutGroup : UIBehaviour
    {
        private void LateUpdate()
        {
            Rect rect = ((RectTransform)transform).rect;
            float top = rect.y + rect.height;
            foreach (Transform child in transform)
            {
                if (!(child is RectTransform row) || !row.gameObject.activeInHierarchy || row.gameObject.m_DestroyPending) continue;
                // Unlike Unity's group, this one has no padding or spacing, so the rows sit edge
                // to edge.
                row.anchoredPosition = new Vector2(row.anchoredPosition.x, top - row.sizeDelta.y * (1 - row.pivot.y));
                top -= row.sizeDelta.y;
            }
        }
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
