// Engine stand-in (not Unity): EventSystem, the pointer event data and the pointer handler interfaces (pointers are sent by Host.Click).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static EventSystem s_current;
        GameObject m_selected;

        /// <summary>The last enabled EventSystem, if it is still alive.</summary>
        public static EventSystem current
        {
            get { return s_current != null ? s_current : null; }
            set { s_current = value; }
        }

        void OnEnable() { s_current = this; }
        void OnDisable() { if (s_current == this) s_current = null; }

        public GameObject currentSelectedGameObject { get { return m_selected; } }
        /// <summary>
        /// In this stub the object is only stored; Unity's EventSystem also sends deselect to the
        /// previously selected object and select to the new one.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { m_selected = selected; }

        /// <summary>No pointer hovers UI here: taps go straight to the object through Host.Click.</summary>
        public bool IsPointerOverGameObject() { return false; }
        /// <summary>
        /// The pointer id is ignored here; in Unity it picks which pointer, the mouse or a touch,
        /// is tested over UI.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }

    public class BaseEventData
    {
        readonly EventSystem m_eventSystem;
        public BaseEventData(EventSystem eventSystem) { m_eventSystem = eventSystem; }
        public bool used { get; private set; }
        public void Use() { used = true; }
        public void Reset() { used = false; }
        public GameObject selectedObject
        {
            get { return m_eventSystem != null ? m_eventSystem.currentSelectedGameObject : null; }
            set { if (m_eventSystem != null) m_eventSystem.SetSelectedGameObject(value); }
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int pointerId = -1;
        public Vector2 position;
        public Vector2 delta;
        public Vector2 pressPosition;
        public InputButton button;
        public int clickCount;
        public float clickTime;
        public bool eligibleForClick;
        public bool dragging;
        public GameObject pointerEnter;
        public GameObject pointerPress;
        public GameObject rawPointerPress;
        public GameObject pointerDrag;
    }
}
