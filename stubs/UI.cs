// Stands in for the Unity engine's UnityEngine.UI; it is not the engine.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class RawImage : Component
    {
        public Texture texture;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Selectable : Component
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    /// <summary>
    /// A change of isOn fires onValueChanged; one turned on in a group turns the others off.
    /// </summary>
    public class Toggle : Selectable
    {
        public ToggleEvent onValueChanged = new ToggleEvent();
        ToggleGroup m_Group;
        bool m_IsOn;

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group)
                    m_Group.toggles.Remove(this);
                m_Group = value;
                if (m_Group)
                    m_Group.toggles.Add(this);
            }
        }

        /// <summary>
        /// The last toggle on in a group can be turned off here, unlike Unity, whose group keeps
        /// one on unless allowSwitchOff is set.
        /// </summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                if (value && m_Group)
                    foreach (Toggle other in m_Group.toggles.ToArray())
                        if (other != this)
                            other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }

        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }

    public class ToggleGroup : Component
    {
        internal List<Toggle> toggles = new List<Toggle>();
    }

    public class LayoutElement : Component
    {
        public float minWidth;
    }

    public class AspectRatioFitter : Component
    {
        public enum AspectMode { WidthControlsHeight, HeightControlsWidth }
        public AspectMode aspectMode;
        public float aspectRatio;
    }
}
