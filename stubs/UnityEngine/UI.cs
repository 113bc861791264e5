// Stand-in for Unity's UI (UnityEngine.UI, CanvasGroup, Sprite), UnityEngine.Events and
// UnityEngine.EventSystems: plain components holding what the scripts set; the host's click presses
// a Button (active, enabled and interactable), selecting its object in the EventSystem.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public static Sprite Create(string name) => new Sprite { name = name };
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// What a click does: nothing unless the button is active, enabled and interactable, every
        /// CanvasGroup above it lets rays through, and no graphic drawn later covers its centre.
        /// </summary>
        public bool Press()
        {
            if (!isActiveAndEnabled || !interactable || Covered()) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && (!g.blocksRaycasts || !g.interactable)) return false;
            }
            EventSystems.EventSystem.current.currentSelectedGameObject = gameObject;
            onClick.Invoke();
            return true;
        }

        bool Covered()
        {
            var drawn = new List<Transform>();
            void Walk(Transform t)
            {
                drawn.Add(t);
                foreach (Transform c in t.children) if (c.gameObject.activeSelf) Walk(c);
            }
            Walk(transform.root);
            Vector3 p = transform.position;
            return drawn.Skip(drawn.IndexOf(transform) + 1).Any(t =>
            {
                Graphic g = t.GetComponent<Graphic>();
                if (g == null || !g.raycastTarget || !g.enabled || !(t is RectTransform r) || IsBelow(t)) return false;
                Vector3 c = t.position, s = t.lossyScale;
                return Math.Abs(p.x - c.x) < r.sizeDelta.x * s.x / 2 && Math.Abs(p.y - c.y) < r.sizeDelta.y * s.y / 2;
            });
        }

        bool IsBelow(Transform t)
        {
            for (; t != null; t = t.parent) if (t == transform) return true;
            return false;
        }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public int constraintCount;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        public GameObject currentSelectedGameObject;
    }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }
}

namespace UnityEngine.UIElements
{
    /// <summary> The scripts only name this namespace; a type has to stand in it for the using to resolve. </summary>
    public class VisualElement { }
}
