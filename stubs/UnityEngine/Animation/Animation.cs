// Stand-in for Unity's legacy Animation component: remembers whether it was told to play; there are no clips.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play() { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }
}
