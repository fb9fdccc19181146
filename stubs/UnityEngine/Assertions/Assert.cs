// Stand-in for Unity's UnityEngine.Assertions namespace: src/ only imports it, so Assert holds nothing.
namespace UnityEngine.Assertions
{
    public static class Assert { }
}
