// Stands in for TextMeshPro's TMPro types; it is not TextMeshPro.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text;
    }

    public class TMP_InputField : Selectable
    {
        public string text;
        public SubmitEvent onEndEdit = new SubmitEvent();

        public class SubmitEvent : UnityEvent<string>
        {
        }
    }

    /// <summary>
    /// A change of value fires onValueChanged.
    /// </summary>
    public class TMP_Dropdown : Selectable
    {
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        int m_Value;

        /// <summary>
        /// The value is stored as given, unlike TextMeshPro's dropdown, which clamps it to the
        /// range of option indices.
        /// </summary>
        public int value
        {
            get { return m_Value; }
            set
            {
                if (m_Value == value)
                    return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }

        public void ClearOptions() => options.Clear();

        public void AddOptions(List<string> optionNames)
        {
            foreach (string optionName in optionNames)
                options.Add(new OptionData { text = optionName });
        }

        public class OptionData
        {
            public string text;
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }
    }
}
