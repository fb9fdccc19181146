// Stand-in for Unity's event data: what a handler is told about a pointer event, and the raycast hit that
// EventSystem.RaycastAll returns.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        /// <summary>Takes the event system the event comes through (may be null when a script makes the data itself).</summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            eligibleForClick = false;
            position = Vector2.zero;
            button = InputButton.Left;
        }

        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool eligibleForClick { get; set; }
        public Vector2 position { get; set; }
        public InputButton button { get; set; }
    }

    /// <summary>One hit of a raycast through the UI. The stand-in's GraphicRaycaster fills gameObject, module,
    /// depth, sortingOrder, sortingLayer and index; distance is 0 (there are no cameras).</summary>
    public struct RaycastResult
    {
        private GameObject m_GameObject;

        public BaseRaycaster module;
        public float distance;
        public float index;
        public int depth;
        public int sortingLayer;
        public int sortingOrder;

        public GameObject gameObject { get { return m_GameObject; } set { m_GameObject = value; } }
    }
}
