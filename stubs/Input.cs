// Stands in for the Unity engine: keys, clicks and touches, and the camera's rays that find the touch
// buttons. A screen point (x, y) maps to the world point (camera x + x, camera y + y): one screen
// unit is one world unit, and the middle of the screen is the camera.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { A, D, I, M, P, T, U, W, Space, Return, Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static bool clicked;
        static Touch[] touches = new Touch[0];

        public static bool GetKey(KeyCode key) => held.Contains(key);
        /// <summary>True only in the frame in which the key was first pressed.</summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && clicked;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        /// <summary>Stand-in only: holds a key down from the next frame on.</summary>
        public static void Press(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        /// <summary>Stand-in only: lets the key go.</summary>
        public static void Release(KeyCode key) => held.Remove(key);

        /// <summary>Stand-in only: a left click in the next frame.</summary>
        public static void Click() => clicked = true;

        /// <summary>Stand-in only: fingers down at these screen points, beginning in the next frame;
        /// none lifts them all.</summary>
        public static void SetTouches(params Vector2[] positions) =>
            touches = positions.Select(p => new Touch { phase = TouchPhase.Began, position = p }).ToArray();

        internal static void EndFrame()
        {
            down.Clear();
            clicked = false;
            for (int i = 0; i < touches.Length; i++) touches[i].phase = TouchPhase.Stationary;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The camera on the object tagged MainCamera.</summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Ray(new Vector3(eye.x + position.x, eye.y + position.y, eye.z), Vector3.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    /// <summary>A 3D collider: a box of the given size around its object's position.</summary>
    public class Collider : Behaviour
    {
        public Vector2 size = Vector2.one;
    }

    public static class Physics
    {
        /// <summary>The nearest collider ahead of a ray that runs along z.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            Vector3 o = ray.origin;
            Collider nearest = Engine.All<Collider>()
                .Where(c => c.transform.position.z >= o.z && Box.Holds(c.transform.position, c.size, o))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
            hit = new RaycastHit { collider = nearest, point = nearest ? new Vector3(o.x, o.y, nearest.transform.position.z) : o };
            return nearest;
        }
    }

    static class Box
    {
        public static bool Holds(Vector2 centre, Vector2 size, Vector2 point) =>
            Mathf.Abs(point.x - centre.x) <= size.x / 2 && Mathf.Abs(point.y - centre.y) <= size.y / 2;
    }
}
