// Stand-in for Unity's Input: mouse, touch and key state that the host or a test sets through the stand-in's own setters.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // held state and the frame in which it last changed
        static readonly Dictionary<int, (bool held, int frame)> buttons = new Dictionary<int, (bool, int)>();
        static readonly Dictionary<KeyCode, (bool held, int frame)> keys = new Dictionary<KeyCode, (bool, int)>();

        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>The stand-in's own: the touches the game sees (none by default).</summary>
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        /// <summary>The stand-in's own: presses or releases a mouse button; Down/Up report the change during the next frame.</summary>
        public static void SetMouseButton(int button, bool held) { Set(buttons, button, held); }

        /// <summary>The stand-in's own: presses or releases a key; GetKeyUp reports the release during the next frame.</summary>
        public static void SetKey(KeyCode key, bool held) { Set(keys, key, held); }

        public static bool GetMouseButton(int button) { return buttons.TryGetValue(button, out var s) && s.held; }
        public static bool GetMouseButtonDown(int button) { return buttons.TryGetValue(button, out var s) && s.held && s.frame == Time.frameCount; }
        public static bool GetMouseButtonUp(int button) { return buttons.TryGetValue(button, out var s) && !s.held && s.frame == Time.frameCount; }
        public static bool GetKeyUp(KeyCode key) { return keys.TryGetValue(key, out var s) && !s.held && s.frame == Time.frameCount; }

        static void Set<T>(Dictionary<T, (bool held, int frame)> states, T id, bool held)
        {
            if (states.TryGetValue(id, out var s) && s.held == held) return;
            states[id] = (held, Time.frameCount + 1);
        }
    }
}
