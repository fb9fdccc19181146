// Stand-in for Unity's UnityEngine.Profiling namespace: src/ only imports it, so the Profiler holds nothing.
namespace UnityEngine.Profiling
{
    public static class Profiler { }
}
