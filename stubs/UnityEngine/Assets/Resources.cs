// Stand-in for Unity's Resources: the game only asks it to release unused assets, which is done at once.
namespace UnityEngine
{
    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }
}
