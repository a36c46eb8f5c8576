// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// texts, images, buttons and toggles hold the values set on them; there is no drawing. The host's
// event system clicks a button by invoking its onClick. A toggle group lets one of its toggles be on.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray()) listener();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in listeners.ToArray()) listener(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        /// <summary>A graphic that takes no raycasts lets no click through to its button.</summary>
        public bool raycastTarget { get; set; } = true;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;

        public void SetNativeSize()
        {
        }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Toggle : Behaviour
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool on;

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        public ToggleGroup group { get; set; }

        /// <summary>
        /// Raises onValueChanged only when the value changes. In a group, turning one on turns the
        /// others off, and the one that is on stays on (Unity's default, allowSwitchOff false).
        /// </summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (group != null && gameObject.activeInHierarchy && (on || !group.AnyTogglesOn()))
                {
                    on = true;
                    group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(on);
            }
        }

        /// <summary>As Unity's OnEnable: a toggle that is on and comes active turns the others of its group off.</summary>
        internal static void Activated(Transform root)
        {
            if (!root.gameObject.activeInHierarchy) return;
            Toggle toggle = root.GetComponent<Toggle>();
            if (toggle != null && toggle.on && toggle.group != null) toggle.group.NotifyToggleOn(toggle);
            foreach (Transform child in root.children.ToArray()) Activated(child);
        }
    }

    /// <summary>Its toggles are those active in the hierarchy whose group it is, as Unity registers them.</summary>
    public class ToggleGroup : Behaviour
    {
        List<Toggle> Toggles()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Toggle>()).Where(t => t != null && t.group == this).ToList();
        }

        internal bool AnyTogglesOn()
        {
            return Toggles().Any(t => t.isOn);
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in Toggles())
            {
                if (other != toggle) other.isOn = false;
            }
        }
    }
}
