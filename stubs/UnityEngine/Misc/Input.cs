// Stand-in for Unity's Input: no device; no button, key or touch is ever down, but for the stand-in's own
// Input.PressKey, a key press that the host or a test makes by hand.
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
        static KeyCode releasedKey;
        static int releasedFrame = -1;

        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetKeyUp(KeyCode key) { return key == releasedKey && Time.frameCount == releasedFrame; }

        /// <summary>The stand-in's own (not a Unity API): a press and release of the key (Escape is Android's back
        /// key) as a person makes it between frames: GetKeyUp(key) is true through the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            releasedKey = key;
            releasedFrame = Time.frameCount + 1;
        }

        internal static void Reset() { releasedFrame = -1; }
    }
}
