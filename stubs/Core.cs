// Stands in for the Unity engine: objects, components, transforms and the frame loop that calls the
// scripts. Engine.Frame is the host's side: it runs one frame as Unity's player loop would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        /// <summary>As in Unity, a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b) => (a && b) ? ReferenceEquals(a, b) : (bool)a == (bool)b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>Copies the object with its children and components; references inside the copy
        /// point at the copy's own parts.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<object, object>();
            GameObject copy = original.Copy(copies);
            foreach (Component c in copies.Values.OfType<Component>()) c.Remap(copies);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>The components of this type on active objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

        /// <summary>Destroys the object at the end of the frame in which the delay runs out.</summary>
        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, t));

        public static void DontDestroyOnLoad(Object obj)
        {
            Transform t = obj is Component c ? c.transform : ((GameObject)obj).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Unlike Unity, activating or deactivating calls no OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>Adds a component; null public strings, lists and arrays get the empty values
        /// that Unity's serializer gives them.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            // Unlike Unity, which calls Awake when a component is added, this stub calls nothing
            // here.
            var c = new T { gameObject = this };
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.GetValue(c) != null) continue;
                Type type = f.FieldType;
                if (type == typeof(string)) f.SetValue(c, "");
                else if (type.IsArray) f.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(type));
            }
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children) child.gameObject.Collect(found, includeInactive);
        }

        /// <summary>Calls the named method on every script of this object, as Unity's messages and
        /// the physics engine's contacts do.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(b, methodName, value);
        }

        /// <summary>
        /// Only an exact whole name matches here, while Unity also takes a hierarchy path with
        /// slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        /// <summary>
        /// Here an undefined tag gives null, where Unity throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();

        internal GameObject Copy(Dictionary<object, object> copies)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.transform.localScale = transform.localScale;
            copy.transform.rotation = transform.rotation;
            foreach (Component c in components.Where(c => c != transform))
            {
                Component clone = c.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[c] = clone;
            }
            foreach (Transform child in transform.children)
            {
                GameObject childCopy = child.gameObject.Copy(copies);
                childCopy.transform.parent = copy.transform;
                childCopy.transform.localPosition = child.localPosition;
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        internal virtual Component Clone() => (Component)MemberwiseClone();

        /// <summary>Points the copy's references at the copied parts, and gives it its own lists.</summary>
        internal void Remap(Dictionary<object, object> copies)
        {
            for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(this);
                    if (value != null && copies.TryGetValue(value, out object copy)) f.SetValue(this, copy);
                    else if (value is IList list && !value.GetType().IsArray)
                    {
                        var own = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in list) own.Add(item != null && copies.TryGetValue(item, out object c) ? c : item);
                        f.SetValue(this, own);
                    }
                    else if (value is IDictionary) f.SetValue(this, Activator.CreateInstance(value.GetType(), value));
                }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;

        Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        /// <summary>World position: the parent's position plus the local offset scaled by the
        /// parent's scale.</summary>
        public Vector3 position
        {
            // This stub ignores the parent's rotation, which Unity's world position applies.
            get => parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 gap = value - parentTransform.position, scale = parentTransform.lossyScale;
                localPosition = new Vector3(gap.x / scale.x, gap.y / scale.y, gap.z / scale.z);
            }
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Moves along the object's own axes, turned by its rotation about z.</summary>
        public void Translate(Vector3 translation)
        {
            // Only the z angle turns the move here, where Unity's Translate uses the full
            // rotation.
            double angle = rotation.eulerAngles.z * Math.PI / 180;
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            position += new Vector3(translation.x * cos - translation.y * sin, translation.x * sin + translation.y * cos, translation.z);
        }

        public void Rotate(float x, float y, float z) => rotation = Quaternion.Euler(rotation.eulerAngles.x + x, rotation.eulerAngles.y + y, rotation.eulerAngles.z + z);
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override Component Clone()
        {
            var clone = (MonoBehaviour)base.Clone();
            clone.started = false;
            return clone;
        }

        /// <summary>Runs the routine to its first yield; the frame loop resumes it after Update.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.routines.Add((this, routine));
        }

        public static void print(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
    }

    /// <summary>Stand-in only: the host's side of the engine.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        internal static bool inFrame;

        /// <summary>Runs one frame of the given length: counts down delayed Destroys, calls Start
        /// before a script's first Update, then Update, coroutines and LateUpdate; at its end the
        /// Destroys that are due and a scene load asked for in the frame take effect.</summary>
        public static void Frame(float deltaTime)
        {
            inFrame = true;
            Time.deltaTime = deltaTime;
            for (int i = 0; i < destroys.Count; i++) destroys[i] = (destroys[i].obj, destroys[i].time - deltaTime);
            // This loop calls only Start, Update and LateUpdate, where Unity's also calls Awake,
            // OnEnable and FixedUpdate.
            List<MonoBehaviour> scripts = objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in scripts)
                if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in scripts)
                if (b.started && Runs(b)) Call(b, "Update");
            // Any yielded value but an unfinished AsyncOperation resumes the routine next frame,
            // so a WaitForSeconds waits one frame here, unlike Unity.
            foreach (var (owner, routine) in routines.ToArray())
            {
                if (!owner || !owner.gameObject.activeInHierarchy) routines.Remove((owner, routine));
                else if (!(routine.Current is AsyncOperation op && !op.isDone) && !Resume(routine)) routines.Remove((owner, routine));
            }
            foreach (MonoBehaviour b in scripts)
                if (b.started && Runs(b)) Call(b, "LateUpdate");
            foreach (var (obj, time) in destroys.ToArray())
                if (time <= 0) { Kill(obj); destroys.Remove((obj, time)); }
            inFrame = false;
            SceneManagement.SceneManager.LoadPending();
            Input.EndFrame();
        }

        static bool Runs(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        static bool Resume(IEnumerator routine)
        {
            try { return routine.MoveNext(); }
            catch (Exception e) { Console.Error.WriteLine(e); return false; }
        }

        /// <summary>Finds the method by reflection, private or not, and calls it; as in Unity, a
        /// script's exception is logged and the frame goes on.</summary>
        internal static void Call(MonoBehaviour b, string name, object value = null)
        {
            MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        internal static IEnumerable<T> All<T>() where T : Behaviour => Object.FindObjectsOfType<T>().Where(c => c.enabled);

        /// <summary>
        /// Unlike Unity, no OnDestroy is called on the destroyed scripts.
        /// </summary>
        internal static void Kill(Object obj)
        {
            if (!obj) return;
            obj.destroyed = true;
            if (obj is Component c) { c.gameObject.components.Remove(c); return; }
            var go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
            foreach (Component part in go.components) part.destroyed = true;
            go.transform.parent = null;
            objects.Remove(go);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints, held in memory for one run, where Unity also stores floats and strings and
        /// keeps them between runs.
        /// </summary>
        static readonly Dictionary<string, int> saved = new Dictionary<string, int>();
        public static int GetInt(string key) => saved.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => saved[key] = value;
        public static void DeleteAll() => saved.Clear();
    }

    public struct LayerMask
    {
        /// <summary>
        /// A fixed list here, where Unity takes the layers from the project's settings.
        /// </summary>
        static readonly string[] layers = { "Default", "Item", "House", "Player", "HousePlayer" };
        /// <summary>The layer's number, or -1 for a name no layer has.</summary>
        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
    }

    public static class Debug
    {
        /// <summary>There is no screen to draw on, so nothing is drawn.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default) { }
    }
}
