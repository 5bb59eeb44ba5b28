// Stand-in for the TextMesh Pro package (TMPro): text, input field and dropdown holding their values; text is measured with a fixed metric.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public enum VerticalAlignmentOptions { Top = 0x100 }
    public enum HorizontalAlignmentOptions { Left = 0x1 }

    public class TMP_Text : Graphic
    {
        public virtual string text { get; set; } = "";
        public float fontSize { get; set; } = 36;
        public VerticalAlignmentOptions verticalAlignment { get; set; } = VerticalAlignmentOptions.Top;
        public HorizontalAlignmentOptions horizontalAlignment { get; set; } = HorizontalAlignmentOptions.Left;

        // Fixed metric: a character is half the font size wide, a line is the font size high.
        public Vector2 GetPreferredValues(string s)
        {
            string[] lines = (s ?? "").Split('\n');
            int longest = 0;
            foreach (var l in lines) longest = Math.Max(longest, l.Length);
            return new Vector2(0.5f * fontSize * longest, fontSize * lines.Length);
        }
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        string textField = "";
        public string text
        {
            get => textField;
            // No characterLimit or content-type validation is applied before storing and
            // notifying, unlike TextMesh Pro, whose setter trims the text to characterLimit first.
            set { string v = value ?? ""; if (v == textField) return; textField = v; onValueChanged.Invoke(v); }
        }
    }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        public List<OptionData> options { get; set; } = new List<OptionData>();
        int valueField;
        public int value
        {
            get => valueField;
            set
            {
                if (options.Count == 0) return;
                int v = Math.Clamp(value, 0, options.Count - 1);
                if (v == valueField) return;
                valueField = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
