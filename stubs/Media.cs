// Stands in for the Unity engine: sprites, animators, sound, light, UI text and scenes. Nothing is
// drawn or heard; each part keeps its state for the scripts to read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        Material own;
        public bool enabled = true;
        public Material material => own ?? (own = new Material());
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public string sortingLayerName = "Default";
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public int GetInteger(string name) => Get<int>(name);
        public float GetFloat(string name) => Get<float>(name);
        /// <summary>Also reads a trigger: true once it has been set.</summary>
        public bool GetBool(string name) => Get<bool>(name);
        T Get<T>(string name) => parameters.TryGetValue(name, out object v) ? (T)v : default;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>Plays the clip; with no clip there is nothing to play.</summary>
        public void Play() => isPlaying = clip;
        public void Stop() => isPlaying = false;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        static Scene active;
        static string pending;
        static AsyncOperation pendingOperation;

        /// <summary>Stand-in only: the build's scenes, index to name, set by the host.</summary>
        public static readonly List<string> buildScenes = new List<string>();
        /// <summary>Raised once a scene is loaded, for the host to build its objects.</summary>
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(int sceneBuildIndex) => LoadScene(buildScenes[sceneBuildIndex]);

        /// <summary>Asked for during a frame, the load happens at the frame's end.</summary>
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
            if (!Engine.inFrame) LoadPending();
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = pendingOperation = new AsyncOperation();
            LoadScene(sceneName);
            return operation;
        }

        /// <summary>Destroys every object that DontDestroyOnLoad did not keep, then opens the
        /// scene.</summary>
        internal static void LoadPending()
        {
            if (pending == null) return;
            active = new Scene { name = pending, buildIndex = buildScenes.IndexOf(pending) };
            pending = null;
            foreach (GameObject o in Engine.objects.ToArray())
                if (o.transform.parent == null && !o.kept) Engine.Kill(o);
            if (pendingOperation != null) pendingOperation.isDone = true;
            pendingOperation = null;
            sceneLoaded?.Invoke(active);
        }
    }
}
