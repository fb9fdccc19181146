// Stand-in only (not a Unity API): a pointer that a host or a test moves by hand, standing in for Unity's
// StandaloneInputModule with a touch screen. It sends the same events in the same order: enter, down (with
// selection and initializePotentialDrag), begin drag / drag once moved past the drag threshold, up, click
// (when released over the pressed object and no drag began), drop and end drag, and exit on release.
//
// The stand-in has no cameras: a "screen" position is a point in the canvases' world space (x and y), the
// space in which the RectTransforms lie. TapAt and Press (without a target) find the object under a position
// through EventSystem.RaycastAll, as Unity does, so they reach nothing while no event system is enabled and hit
// whatever covers the spot: TapAt(ScreenCenter(go)) taps an object as a person would. Tap(GameObject) and
// Drag(GameObject, ...) send the events to the given object without raycasting, even where nothing would hit it.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class SimulatedInput
    {
        /// <summary>Seconds between two presses of the same object that count as a double click.</summary>
        public const float DoubleClickTime = 0.3f;

        static readonly Dictionary<int, PointerEventData> pointers = new Dictionary<int, PointerEventData>();
        static readonly Dictionary<int, GameObject> forcedTargets = new Dictionary<int, GameObject>();

        /// <summary>The event data of a pointer that is down, or null.</summary>
        public static PointerEventData PointerData(int pointerId)
        {
            pointers.TryGetValue(pointerId, out var data);
            return data;
        }

        /// <summary>Taps the object: a press and a release at its centre, sent to it (and up its parents, as Unity
        /// sends them) without a raycast. True when something handled the click.</summary>
        public static bool Tap(GameObject target, int pointerId = 0)
        {
            if (target == null) return false;
            Vector2 at = ScreenCenter(target);
            Press(at, pointerId, target);
            var data = PointerData(pointerId);
            bool clickable = data != null && data.pointerPress != null && data.eligibleForClick;
            Release(pointerId);
            return clickable;
        }

        /// <summary>Taps whatever the raycast finds topmost at the position; returns that object (or null).</summary>
        public static GameObject TapAt(Vector2 position, int pointerId = 0)
        {
            Press(position, pointerId, null);
            var hit = PointerData(pointerId)?.pointerCurrentRaycast.gameObject;
            Release(pointerId);
            return hit;
        }

        /// <summary>Drags on the object from one position to another in the given number of moves, then releases.</summary>
        public static void Drag(GameObject target, Vector2 from, Vector2 to, int steps = 5, int pointerId = 0)
        {
            Press(from, pointerId, target);
            if (steps < 1) steps = 1;
            for (int i = 1; i <= steps; i++) Move(from + (to - from) * ((float)i / steps), pointerId);
            Release(pointerId);
        }

        /// <summary>Puts a pointer down at the position, on the given object or, when that is null, on the topmost
        /// raycast hit there.</summary>
        public static void Press(Vector2 position, int pointerId = 0, GameObject target = null)
        {
            if (pointers.ContainsKey(pointerId)) Release(pointerId);
            var es = EventSystem.current;
            var data = new PointerEventData(es) { pointerId = pointerId, position = position, button = PointerEventData.InputButton.Left };
            pointers[pointerId] = data;
            if (target != null) forcedTargets[pointerId] = target; else forcedTargets.Remove(pointerId);
            GameObject currentOverGo = FindTarget(data);

            data.eligibleForClick = true;
            data.delta = Vector2.zero;
            data.dragging = false;
            data.useDragThreshold = true;
            data.pressPosition = position;
            data.pointerPressRaycast = data.pointerCurrentRaycast;

            if (es != null)
            {
                var selectHandler = ExecuteEvents.GetEventHandler<ISelectHandler>(currentOverGo);
                if (selectHandler != es.currentSelectedGameObject) es.SetSelectedGameObject(null, data);
            }

            if (data.pointerEnter != currentOverGo)
            {
                HandlePointerExitAndEnter(data, currentOverGo);
                data.pointerEnter = currentOverGo;
            }

            var newPressed = ExecuteEvents.ExecuteHierarchy(currentOverGo, data, ExecuteEvents.pointerDownHandler);
            if (newPressed == null) newPressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOverGo);

            float time = Time.unscaledTime;
            if (newPressed != null && newPressed == lastPress(pointerId) && time - lastClickTime(pointerId) < DoubleClickTime)
                data.clickCount = lastClickCount(pointerId) + 1;
            else
                data.clickCount = 1;
            data.pointerPress = newPressed;
            data.rawPointerPress = currentOverGo;
            data.clickTime = time;
            lastPresses[pointerId] = (newPressed, time, data.clickCount);

            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(currentOverGo);
            if (data.pointerDrag != null) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
        }

        /// <summary>Moves a pointer that is down: enter and exit, then begin drag and drag as Unity sends them.</summary>
        public static void Move(Vector2 position, int pointerId = 0)
        {
            var data = PointerData(pointerId);
            if (data == null) return;
            data.delta = position - data.position;
            data.position = position;
            GameObject currentOverGo = FindTarget(data);
            HandlePointerExitAndEnter(data, currentOverGo);

            if (!data.IsPointerMoving() || data.pointerDrag == null) return;
            if (!data.dragging && ShouldStartDrag(data))
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
            }
            if (data.dragging)
            {
                if (data.pointerPress != data.pointerDrag)
                {
                    ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                    data.eligibleForClick = false;
                    data.pointerPress = null;
                    data.rawPointerPress = null;
                }
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
            }
        }

        /// <summary>Lifts a pointer: up, then click or drop, end drag and exit.</summary>
        public static void Release(int pointerId = 0)
        {
            var data = PointerData(pointerId);
            if (data == null) return;
            data.delta = Vector2.zero;
            GameObject currentOverGo = FindTarget(data);

            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            var pointerUpHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOverGo);
            if (data.pointerPress != null && data.pointerPress == pointerUpHandler && data.eligibleForClick)
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            else if (data.pointerDrag != null && data.dragging)
                ExecuteEvents.ExecuteHierarchy(currentOverGo, data, ExecuteEvents.dropHandler);

            data.eligibleForClick = false;
            data.pointerPress = null;
            data.rawPointerPress = null;
            if (data.pointerDrag != null && data.dragging) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            data.dragging = false;
            data.pointerDrag = null;

            // A touch that lifts leaves whatever it was over.
            ExecuteEvents.ExecuteHierarchy(data.pointerEnter, data, ExecuteEvents.pointerExitHandler);
            data.pointerEnter = null;
            pointers.Remove(pointerId);
            forcedTargets.Remove(pointerId);
        }

        /// <summary>Forgets every pointer (for a fresh engine between tests).</summary>
        public static void Reset()
        {
            pointers.Clear();
            forcedTargets.Clear();
            lastPresses.Clear();
        }

        // ---------------------------------------------------------------------------------------------

        static readonly Dictionary<int, (GameObject press, float time, int count)> lastPresses = new Dictionary<int, (GameObject, float, int)>();

        static GameObject lastPress(int id) { return lastPresses.TryGetValue(id, out var p) ? p.press : null; }
        static float lastClickTime(int id) { return lastPresses.TryGetValue(id, out var p) ? p.time : float.NegativeInfinity; }
        static int lastClickCount(int id) { return lastPresses.TryGetValue(id, out var p) ? p.count : 0; }

        static GameObject FindTarget(PointerEventData data)
        {
            if (forcedTargets.TryGetValue(data.pointerId, out var forced))
            {
                var hit = new RaycastResult { gameObject = forced, screenPosition = data.position };
                data.pointerCurrentRaycast = hit;
                return forced;
            }
            var es = EventSystem.current;
            if (es == null)
            {
                data.pointerCurrentRaycast = new RaycastResult();
                return null;
            }
            var results = new List<RaycastResult>();
            es.RaycastAll(data, results);
            RaycastResult first = new RaycastResult();
            foreach (var r in results)
                if (r.gameObject != null) { first = r; break; }
            data.pointerCurrentRaycast = first;
            return first.gameObject;
        }

        static bool ShouldStartDrag(PointerEventData data)
        {
            if (!data.useDragThreshold) return true;
            int threshold = EventSystem.current != null ? EventSystem.current.pixelDragThreshold : 5;
            return (data.pressPosition - data.position).sqrMagnitude >= (float)threshold * threshold;
        }

        static GameObject FindCommonRoot(GameObject g1, GameObject g2)
        {
            if (g1 == null || g2 == null) return null;
            for (Transform t1 = g1.transform; t1 != null; t1 = t1.parent)
                for (Transform t2 = g2.transform; t2 != null; t2 = t2.parent)
                    if (t1 == t2) return t1.gameObject;
            return null;
        }

        static void HandlePointerExitAndEnter(PointerEventData data, GameObject newEnterTarget)
        {
            if (newEnterTarget == null || data.pointerEnter == null)
            {
                foreach (var h in data.hovered.ToArray()) ExecuteEvents.Execute(h, data, ExecuteEvents.pointerExitHandler);
                data.hovered.Clear();
                if (newEnterTarget == null)
                {
                    data.pointerEnter = null;
                    return;
                }
            }
            if (data.pointerEnter == newEnterTarget && newEnterTarget) return;
            GameObject commonRoot = FindCommonRoot(data.pointerEnter, newEnterTarget);
            if (data.pointerEnter != null)
            {
                for (Transform t = data.pointerEnter.transform; t != null; t = t.parent)
                {
                    if (commonRoot != null && commonRoot.transform == t) break;
                    ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
                    data.hovered.Remove(t.gameObject);
                }
            }
            data.pointerEnter = newEnterTarget;
            if (newEnterTarget != null)
            {
                for (Transform t = newEnterTarget.transform; t != null && t.gameObject != commonRoot; t = t.parent)
                {
                    ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
                    data.hovered.Add(t.gameObject);
                }
            }
        }

        /// <summary>The centre of the object's rectangle (or its position, without one) in canvas world space.</summary>
        public static Vector2 ScreenCenter(GameObject go)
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
        public static bool RectangleContains(RectTransform rt, Vector2 position)
        {
            if (rt == null) return false;
            Vector3 local = rt.InverseTransformPoint(new Vector3(position.x, position.y, rt.position.z));
            Rect r = rt.rect;
            return local.x >= r.x && local.x <= r.x + r.width && local.y >= r.y && local.y <= r.y + r.height;
        }
    }
}
