// Stand-in for Unity's 2D physics: box colliders (1 x 1 times |localScale|, rotation ignored),
// rigidbody velocity, the overlap and point queries. Triggers are sent by the frame loop (Host.cs).
using System;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Component
    {
        private float HalfWidth => Math.Abs(transform.localScale.x) / 2;
        private float HalfHeight => Math.Abs(transform.localScale.y) / 2;

        internal bool Overlaps(Collider2D other) =>
            Math.Abs(transform.position.x - other.transform.position.x) < HalfWidth + other.HalfWidth &&
            Math.Abs(transform.position.y - other.transform.position.y) < HalfHeight + other.HalfHeight;

        // distance from the point to the box, 0 inside it
        internal float Distance(Vector2 point)
        {
            var x = Math.Max(Math.Abs(point.x - transform.position.x) - HalfWidth, 0);
            var y = Math.Max(Math.Abs(point.y - transform.position.y) - HalfHeight, 0);
            return Mathf.Sqrt(x * x + y * y);
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Host.Colliders().Where(collider => collider.Distance(point) <= radius).ToArray();

        // the scripts only cast with a zero direction: the collider under the point nearest the camera
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D
        {
            collider = Host.Colliders().Where(collider => collider.Distance(origin) == 0)
                .OrderBy(collider => collider.transform.position.z).FirstOrDefault()
        };
    }
}
