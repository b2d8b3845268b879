// Stand-in for the Unity engine: only what the game's scripts and the start (example/) call. Engine is the
// player's side: the build list, scene loading and a frame loop at 10 frames a second.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() => Engine.Active().SelectMany(g => g.GetComponents<T>()).FirstOrDefault();

        /// <summary>
        /// Unity destroys an object only after the current Update loop and accepts any Object; this
        /// stub takes only a GameObject and removes it from the scene at once.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.destroyed = true;
            Engine.objects.Remove(obj);
        }

        public static void DontDestroyOnLoad(GameObject obj) => obj.kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf = true;
        internal bool kept, destroyed;
        List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        /// <summary>
        /// Only a bare name matches here; Unity also reads a name containing '/' as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Active().FirstOrDefault(g => g.tag == tag);

        // Awake runs as the component is added.
        public T AddComponent<T>() where T : Component, new()
        {
            // Awake runs here even on an inactive object, whereas Unity holds it back until the
            // object is first activated.
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Transform parent;
        List<Transform> children = new List<Transform>();

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            // Unlike Unity's SetParent, this never removes the child from a former parent's list.
            parent = newParent;
            newParent.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Counts scaled time: while Time.timeScale is 0 the call waits.
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.clock + time));

        // Runs to the first yield now, then a step a frame until it ends or its object goes.
        public void StartCoroutine(IEnumerator routine)
        {
            // Whatever the routine yields, it resumes on the next frame. It stops only when its
            // object is destroyed, whereas Unity also stops it when the object is deactivated.
            if (routine.MoveNext())
                Engine.coroutines.Add((this, routine));
        }
    }

    public class AudioSource : Behaviour
    {
        public void Play() => Console.WriteLine("Sound: " + gameObject.name);
    }

    public class Camera : Behaviour { }

    public class Sprite : Object { }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone, allowSceneActivation = true;
        internal int scene;
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keyDown == key;
    }

    // Values last for the run.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Debug
    {
        internal static string last;

        // Skips a message equal to the one just before, as the console's Collapse does.
        public static void Log(object message)
        {
            if (message.ToString() != last)
                Console.WriteLine(message);
            last = message.ToString();
        }
    }

    public static class Application
    {
        public static int loadedLevel => Engine.scene;
        public static void LoadLevel(int index) => Engine.pending = index;
        public static void LoadLevel(string name) => LoadLevel(Array.IndexOf(Engine.buildList, name));
    }

    public static class Caching
    {
        public static void ClearCache() => Console.WriteLine("Cache cleared");
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Vibrate");
    }

    public static class Engine
    {
        public static string[] buildList;
        public static int scene;
        public static KeyCode? keyDown;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        // Scaled time since the boot, which Invoke counts.
        internal static float clock;
        internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static AsyncOperation loading;
        internal static int pending;
        static Action<string> buildScene;

        // Clears all state and loads the first scene; build creates a scene's objects from its name.
        public static void Boot(string[] scenes, Action<string> build, int first)
        {
            buildList = scenes;
            buildScene = build;
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            PlayerPrefs.ints.Clear();
            Debug.last = null;
            Time.timeScale = AudioListener.volume = 1;
            clock = 0;
            keyDown = null;
            loading = null;
            pending = first;
            Frame();
        }

        public static List<GameObject> Active() => objects.Where(g => g.activeInHierarchy).ToList();

        static List<MonoBehaviour> Behaviours() => Active().SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToList();

        // Scripts' messages are found by name whatever their access.
        internal static void Call(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);

        // One frame of 0.1 s: Update, async loading, coroutines, Invoke; at its end a pending scene load, then
        // Start for what has not started.
        public static void Frame()
        {
            foreach (var behaviour in Behaviours())
                Call(behaviour, "Update");
            if (loading != null && loading.progress < 0.9f)
                loading.progress = Math.Min(0.9f, loading.progress + 0.3f);
            else if (loading != null && loading.allowSceneActivation)
            {
                loading.isDone = true;
                pending = loading.scene;
                loading = null;
            }
            foreach (var coroutine in coroutines.ToList())
                if (coroutine.owner.gameObject.destroyed || !coroutine.routine.MoveNext())
                    coroutines.Remove(coroutine);
            clock += 0.1f * Time.timeScale;
            foreach (var invocation in invokes.Where(i => i.due < clock + 0.001f).ToList())
            {
                invokes.Remove(invocation);
                if (!invocation.owner.gameObject.destroyed)
                    Call(invocation.owner, invocation.method);
            }
            keyDown = null;
            if (pending >= 0)
            {
                scene = pending;
                pending = -1;
                foreach (var obj in objects.Where(g => !g.kept).ToList())
                    Object.Destroy(obj);
                buildScene(buildList[scene]);
            }
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene };
        public static void LoadScene(int sceneBuildIndex) => Application.LoadLevel(sceneBuildIndex);

        // Progress climbs to 0.9 and waits there for allowSceneActivation; then the scene loads.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.loading = new AsyncOperation { scene = sceneBuildIndex };
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }

    /// <summary>
    /// The value is stored as given, while Unity's Slider clamps it between minValue and maxValue.
    /// </summary>
    public class Slider : Behaviour { public float value; }

    public class Image : Behaviour { public Sprite sprite; }
}

namespace UnityEngine.Audio { }

namespace UnityEngine.EventSystems { }
