// Stand-in for Unity's Camera: world, screen and viewport points map plainly (world = screen pixels, viewport = pixels / screen size).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float depth { get; set; }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, 0f), new Vector3(0f, 0f, 1f)); }
    }
}
