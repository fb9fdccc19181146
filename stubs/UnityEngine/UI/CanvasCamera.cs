// Stand-in for Unity's Canvas.worldCamera: the camera a screen-space-camera canvas is drawn with.
namespace UnityEngine
{
    public sealed partial class Canvas
    {
        public Camera worldCamera { get; set; }
    }
}
