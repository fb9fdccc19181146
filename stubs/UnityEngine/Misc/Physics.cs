// Stand-in for Unity's physics: colliders and bodies hold plain values; there is no simulation, so queries hit nothing.
namespace UnityEngine
{
    public class Collider : Component { }

    public class MeshCollider : Collider { }

    public class Collider2D : Behaviour { }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
    }

    public static class Physics
    {
        /// <summary>
        /// Always misses with a default hit in this stub, unlike Unity, which tests the ray against
        /// the scene's colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point) { return null; }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) { return null; }
    }

    public class Rigidbody2D : Component
    {
        bool sleeping;

        public bool isKinematic { get; set; }
        public float gravityScale { get; set; } = 1f;

        public void AddForce(Vector2 force) { }
        public void Sleep() { sleeping = true; }
        public void WakeUp() { sleeping = false; }
        public bool IsSleeping() { return sleeping; }
    }
}
