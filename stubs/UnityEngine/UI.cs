// Stand-in for the Unity engine: the UI (UnityEngine.UI), its events (UnityEngine.EventSystems)
// and UnityEvent (UnityEngine.Events). Nothing is drawn; graphics keep their colour, material and
// sprite, and buttons and toggles take taps that the host sends as pointer clicks.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// A listener saved with the object (from a prefab): a method of a component by name. A method
    /// taking the event's arguments gets them; one taking none is called without.
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        [SerializeField] internal Object m_Target;
        [SerializeField] internal string m_MethodName;

        internal void Invoke(object[] args)
        {
            if (m_Target == null)
                return;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            MethodInfo method = m_Target.GetType().GetMethod(m_MethodName, flags, null, Array.ConvertAll(args, a => a.GetType()), null)
                ?? m_Target.GetType().GetMethod(m_MethodName, flags, null, Type.EmptyTypes, null);
            if (method == null)
            {
                Debug.LogError("Method " + m_MethodName + " not found on " + m_Target);
                return;
            }
            try
            {
                method.Invoke(m_Target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }

    /// <summary>
    /// Saved listeners are copied with the object; ones added at run time are not.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        private readonly List<Delegate> m_Calls = new List<Delegate>();

        internal void AddPersistent(Object target, string methodName)
        {
            m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = methodName });
        }

        protected void AddCall(Delegate call)
        {
            m_Calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            m_Calls.Remove(call);
        }

        protected void InvokeAll(params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
                call.Invoke(args);
            foreach (Delegate call in m_Calls.ToArray())
                call.DynamicInvoke(args);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }
        public void Invoke() { InvokeAll(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// Only Invoke: unlike Unity, this stub has no AddListener for a one-argument listener, so
        /// only saved calls hear it.
        /// </summary>
        public void Invoke(T0 arg0) { InvokeAll(arg0); }
    }

    /// <summary>
    /// Empty in this stub, while Unity's three-argument event can be invoked and listened to.
    /// </summary>
    [Serializable]
    public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
    {
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    /// <summary>
    /// Base of the UI behaviours, with Unity's overridable lifecycle methods.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    /// <summary>
    /// The scene's event system; current is the last one enabled.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        /// <summary>
        /// Unity makes the first enabled system current and drops it on disable; here disabling
        /// never clears current.
        /// </summary>
        protected override void OnEnable()
        {
            current = this;
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// A UI root; a nested canvas with overrideSorting draws by its sortingOrder.
    /// </summary>
    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// A drawn UI element: its colour and material on its RectTransform.
    /// </summary>
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Material m_Material;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual Material material
        {
            // An unset material reads null here, where Unity gives the default UI material.
            get { return m_Material; }
            set { m_Material = value; }
        }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        public virtual Texture mainTexture
        {
            // Null here, where Unity gives a white texture.
            get { return null; }
        }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public override Texture mainTexture
        {
            // With no sprite this gives null, where Unity gives a white texture.
            get { return m_Sprite != null ? m_Sprite.texture : null; }
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            // Null is kept here; Unity's Text stores an empty string instead.
            set { m_Text = value; }
        }
    }

    /// <summary>
    /// A UI element that takes input while it is active and enabled.
    /// </summary>
    public class Selectable : UIBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>Whether the pointer is over it, as its highlight shows.</summary>
        public bool isPointerInside { get; private set; }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            isPointerInside = true;
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            isPointerInside = false;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        /// <summary>
        /// Unlike Unity, neither the pointer button nor interactable is checked, so any click on an
        /// active button fires.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive())
                m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn = true;
        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>
        /// A change calls onValueChanged.
        /// </summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// As in Button, no pointer button or interactable check is made.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive())
                isOn = !isOn;
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            // Unity's InputField also turns null into an empty string and raises onValueChanged,
            // which this stub lacks.
            set { m_Text = value; }
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight;
    }

    public class GridLayoutGroup : UIBehaviour
    {
    }

    public class VerticalLayoutGroup : UIBehaviour
    {
    }

    public class ContentSizeFitter : UIBehaviour
    {
    }

    public class ToggleGroup : UIBehaviour
    {
    }

    /// <summary>
    /// A scroll view; the host's drags arrive as OnBeginDrag and OnEndDrag.
    /// </summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Empty, so unlike Unity's ScrollRect a drag moves no content.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
