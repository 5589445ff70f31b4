// Stands in for the Unity engine: 2D colliders, bodies and rays. There is no simulation: bodies move
// only when code moves them, and contacts are delivered by the host with SendMessage.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A box of the given size around its object's position.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = Vector2.one;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;
        public bool simulated = true, freezeRotation;

        /// <summary>Changes the velocity as one physics step of this force would.</summary>
        public void AddForce(Vector2 force) => velocity += force / mass * Time.fixedDeltaTime;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    /// <summary>A contact with another object, made by the host.</summary>
    public class Collision2D
    {
        public Collision2D(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public Collider2D collider => gameObject.GetComponent<Collider2D>();
    }

    public static class Physics2D
    {
        /// <summary>Every enabled collider whose box the ray crosses within the distance, nearest
        /// first, each with the point where the ray enters it.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            Vector2 d = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Engine.All<Collider2D>())
            {
                Vector2 centre = c.transform.position;
                float near = 0, far = distance;
                if (Enters(origin.x, d.x, centre.x, c.size.x, ref near, ref far) && Enters(origin.y, d.y, centre.y, c.size.y, ref near, ref far))
                    hits.Add(new RaycastHit2D { collider = c, point = origin + d * near, distance = near });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>Narrows [near, far] to where the ray lies inside the box along one axis.</summary>
        static bool Enters(float origin, float direction, float centre, float size, ref float near, ref float far)
        {
            float low = centre - size / 2, high = centre + size / 2;
            if (direction == 0) return origin >= low && origin <= high;
            float t1 = (low - origin) / direction, t2 = (high - origin) / direction;
            near = System.Math.Max(near, System.Math.Min(t1, t2));
            far = System.Math.Min(far, System.Math.Max(t1, t2));
            return near <= far;
        }
    }
}
