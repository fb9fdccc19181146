// Stand-in for Unity's ParticleSystem, Gizmos, LogType and the Android Java bridge: plain values and calls that do nothing.
namespace UnityEngine
{
    public enum LogType { Exception }

    public class ParticleSystem : Component
    {
        public int particleCount { get { return 0; } }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class AndroidJavaObject
    {
        public void CallStatic(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName) { return default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
