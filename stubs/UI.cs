// Stand-in for Unity's UI (UnityEngine.UI), its event system (UnityEngine.EventSystems) and the
// UnityEngine.SocialPlatforms namespace. Only what the game's scripts call: Graphic colour, Image,
// Text, Button, Toggle (a new isOn fires onValueChanged; toggles whose nearest ancestor with a
// ToggleGroup is the same turn each other off; a click turns one on) and click events.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Marks the namespace, which the scripts import without using.
    /// </summary>
    public interface ISocialPlatform
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite overrideSprite;
        public float fillAmount = 1;

        public void SetNativeSize()
        {
        }
    }

    public class Selectable : Component
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class ToggleGroup : Component
    {
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent
        {
            private readonly List<Action<bool>> listeners = new List<Action<bool>>();

            public void AddListener(Action<bool> call)
            {
                listeners.Add(call);
            }

            internal void Invoke(bool value)
            {
                foreach (Action<bool> call in listeners.ToArray())
                {
                    call(value);
                }
            }
        }

        private bool _isOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        internal override void OnCloned()
        {
            onValueChanged = new ToggleEvent();
        }

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                ToggleGroup group = gameObject == null ? null : Group(this);
                if (value && group != null)
                {
                    foreach (Toggle other in group.GetComponentsInChildren<Toggle>(true))
                    {
                        if (other != this && Group(other) == group)
                        {
                            other.isOn = false;
                        }
                    }
                }
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// The ToggleGroup of the toggle's nearest ancestor that holds one.
        /// </summary>
        private static ToggleGroup Group(Toggle toggle)
        {
            for (Transform parent = toggle.transform.parent; parent != null; parent = parent.parent)
            {
                ToggleGroup group = parent.GetComponent<ToggleGroup>();
                if (group != null)
                {
                    return group;
                }
            }
            return null;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            isOn = true;
        }
    }
}
