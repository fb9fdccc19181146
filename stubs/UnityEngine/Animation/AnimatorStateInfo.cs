// Stand-in for Unity's AnimatorStateInfo: the name hashes and play time of an Animator's current state.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int fullPath;
        internal int shortName;
        internal float time;
        internal float seconds;

        public int fullPathHash { get { return fullPath; } }
        public int shortNameHash { get { return shortName; } }
        public int nameHash { get { return fullPath; } }
        public float normalizedTime { get { return time; } }
        public float length { get { return seconds; } }

        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h == fullPath || h == shortName;
        }
    }
}
