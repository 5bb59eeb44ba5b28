// Stand-in for the engine's UI module (UnityEngine.UI): controls keep their values and fire their events; drawing is a no-op.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform ?? (RectTransform)gameObject.AddComponent(typeof(RectTransform));
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic { }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
    }

    public class Selectable : MonoBehaviour
    {
        // Stand-in only: the selectable that has the keyboard focus.
        public static Selectable focused;
        public bool interactable { get; set; } = true;
        /// <summary>
        /// Only the static focused field changes here, and EventSystem.current's selected object
        /// stays as it was. Unity's Select instead makes this object the current event system's
        /// selection.
        /// </summary>
        public virtual void Select() { focused = this; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool isOnField;
        public bool isOn
        {
            get => isOnField;
            set { if (isOnField == value) return; isOnField = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float valueField, minField, maxField = 1;
        bool wholeField;
        public float minValue { get => minField; set { minField = value; this.value = valueField; } }
        public float maxValue { get => maxField; set { maxField = value; this.value = valueField; } }
        public bool wholeNumbers { get => wholeField; set { wholeField = value; this.value = valueField; } }
        public float value
        {
            get => valueField;
            set
            {
                float v = value < minField ? minField : value > maxField ? maxField : value;
                if (wholeField) v = MathF.Round(v);
                if (v == valueField) return;
                valueField = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        List<OptionData> optionsField = new List<OptionData>();
        int valueField;
        public List<OptionData> options { get => optionsField; set => optionsField = value; }
        public int value
        {
            get => valueField;
            set
            {
                if (optionsField.Count == 0) return;
                int v = Math.Clamp(value, 0, optionsField.Count - 1);
                if (v == valueField) return;
                valueField = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, IntegerNumber, DecimalNumber }
        public enum InputType { Standard, Password }
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public ContentType contentType { get; set; }
        public InputType inputType { get; set; }
        string textField = "";
        public string text
        {
            get => textField;
            set
            {
                string v = Validate(value ?? "");
                if (v == textField) return;
                textField = v;
                onValueChanged.Invoke(v);
            }
        }
        // Drops the characters the content type does not accept, as typing them would.
        string Validate(string s)
        {
            if (contentType != ContentType.IntegerNumber && contentType != ContentType.DecimalNumber) return s;
            string sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            var sb = new System.Text.StringBuilder();
            foreach (char c in s)
            {
                if (c >= '0' && c <= '9') sb.Append(c);
                else if (c == '-' && sb.Length == 0) sb.Append(c);
                else if (contentType == ContentType.DecimalNumber && (c == '.' || c == sep[0]) && sb.ToString().IndexOf('.') < 0 && sb.ToString().IndexOf(sep[0]) < 0) sb.Append(c);
            }
            return sb.ToString();
        }
        public bool isFocused => focused == this;
        /// <summary>
        /// Focus is taken at once here, so isFocused is true right after the call. Unity's
        /// ActivateInputField only marks the field to be activated on its next update.
        /// </summary>
        public void ActivateInputField() { Select(); }
    }

    public class ScrollRect : MonoBehaviour { }
}
