// Stand-in only (not a Unity API): a tap that a host or a test makes by hand, standing in for Unity's
// StandaloneInputModule with a touch screen. Tap sends the events a touch on the object gets, in the same order:
// enter, down (with selection and initializePotentialDrag), up, click (when the pressed object handles clicks) and
// exit on release.
//
// The stand-in has no cameras: a "screen" position is a point in the canvases' world space (x and y), the
// space in which the RectTransforms lie. Tap presses at the centre of the object's rectangle and sends the events
// to the object (and up its parents, as Unity sends them) without raycasting, even where nothing would hit it.
namespace UnityEngine.EventSystems
{
    public static class SimulatedInput
    {
        /// <summary>Taps the object: a press and a release at its centre, sent to it (and up its parents, as Unity
        /// sends them) without a raycast. True when something handled the click.</summary>
        public static bool Tap(GameObject target)
        {
            if (target == null) return false;
            var data = Press(target);
            bool clickable = data.pointerPress != null && data.eligibleForClick;
            Release(data, target);
            return clickable;
        }

        /// <summary>Puts a pointer down on the object, at its centre.</summary>
        static PointerEventData Press(GameObject target)
        {
            var es = EventSystem.current;
            var data = new PointerEventData(es) { position = ScreenCenter(target), button = PointerEventData.InputButton.Left };
            data.eligibleForClick = true;

            if (es != null)
            {
                var selectHandler = ExecuteEvents.GetEventHandler<ISelectHandler>(target);
                if (selectHandler != es.currentSelectedGameObject) es.SetSelectedGameObject(null, data);
            }

            // The pointer enters the object and each of its parents.
            data.pointerEnter = target;
            for (Transform t = target.transform; t != null; t = t.parent)
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);

            var newPressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            if (newPressed == null) newPressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            data.pointerPress = newPressed;

            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(target);
            if (data.pointerDrag != null) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
            return data;
        }

        /// <summary>Lifts the pointer: up, then click, and exit.</summary>
        static void Release(PointerEventData data, GameObject target)
        {
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            var pointerUpHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            if (data.pointerPress != null && data.pointerPress == pointerUpHandler && data.eligibleForClick)
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);

            data.eligibleForClick = false;
            data.pointerPress = null;
            data.pointerDrag = null;

            // A touch that lifts leaves whatever it was over.
            ExecuteEvents.ExecuteHierarchy(data.pointerEnter, data, ExecuteEvents.pointerExitHandler);
            data.pointerEnter = null;
        }

        /// <summary>The centre of the object's rectangle (or its position, without one) in canvas world space.</summary>
        static Vector2 ScreenCenter(GameObject go)
        {
            if (go.transform is RectTransform rt)
            {
                Rect r = rt.rect;
                Vector3 c = rt.TransformPoint(new Vector3(r.x + r.width * 0.5f, r.y + r.height * 0.5f, 0f));
                return new Vector2(c.x, c.y);
            }
            Vector3 p = go.transform.position;
            return new Vector2(p.x, p.y);
        }

        /// <summary>True when the position (canvas world space) falls in the rectangle of the RectTransform.</summary>
        internal static bool RectangleContains(RectTransform rt, Vector2 position)
        {
            if (rt == null) return false;
            Vector3 local = rt.InverseTransformPoint(new Vector3(position.x, position.y, rt.position.z));
            Rect r = rt.rect;
            return local.x >= r.x && local.x <= r.x + r.width && local.y >= r.y && local.y <= r.y + r.height;
        }
    }
}
