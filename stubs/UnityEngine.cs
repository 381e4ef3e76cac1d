// Stand-in for the Unity engine, which can't be had here: only the members that the game's scripts
// call, plus Engine.Run, which plays Unity's frame loop for the host and the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object counts as null.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        internal Object Raw() => (Object)MemberwiseClone();

        public static void Destroy(Object o)
        {
            if (!o)
            {
                return;
            }
            // Destruction happens at once here, children and components included; Unity defers
            // Destroy to the end of the current frame.
            o.destroyed = true;
            if (o is GameObject go)
            {
                go.Teardown();
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                c.Destroyed();
            }
        }

        /// <summary>
        /// Clones a GameObject with its children and components; references inside the clone point
        /// into the clone.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be cloned here; Unity also accepts a component and clones its
            // whole object.
            GameObject copy = ((GameObject)original).Copy(map);
            copy.name += "(Clone)";
            foreach (Object o in map.Values)
            {
                for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(o) is Object v && map.TryGetValue(v, out Object r))
                        {
                            f.SetValue(o, r);
                        }
                    }
                }
            }
            copy.Awaken();
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in GameObject.all)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (type.IsInstanceOfType(c))
                        {
                            return c;
                        }
                    }
                }
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        bool active = true;
        public Transform transform;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            // Every new object gets a RectTransform, unlike Unity, where a new GameObject gets a
            // plain Transform.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Awaken();
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Awaken();
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                received |= c is MonoBehaviour m && m.Call(methodName);
            }
            if (!received)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        // Awake runs once for each behaviour, when its object is first active in the hierarchy.
        internal void Awaken()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour m && !m.awoken)
                {
                    m.awoken = true;
                    m.Call("Awake");
                }
            }
            foreach (Transform t in transform.children.ToArray())
            {
                t.gameObject.Awaken();
            }
        }

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            GameObject go = (GameObject)Raw();
            map[this] = go;
            all.Add(go);
            go.components = new List<Component>();
            foreach (Component c in components)
            {
                // Each component is a shallow copy of every field, private ones too, so a list is
                // shared with the original; Unity copies only serialized fields and duplicates
                // their contents.
                Component k = (Component)c.Raw();
                k.gameObject = go;
                k.Cloned();
                map[c] = k;
                go.components.Add(k);
            }
            go.transform = (Transform)map[transform];
            foreach (Transform child in transform.children)
            {
                Transform t = child.gameObject.Copy(map).transform;
                t.parentT = go.transform;
                go.transform.children.Add(t);
            }
            return go;
        }

        internal void Teardown()
        {
            foreach (Transform t in transform.children.ToArray())
            {
                Destroy(t.gameObject);
            }
            if (transform.parent != null)
            {
                transform.parent.children.Remove(transform);
            }
            all.Remove(this);
            foreach (Component c in components)
            {
                c.destroyed = true;
                c.Destroyed();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual void Cloned() { }
        internal virtual void Destroyed() { }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        internal override void Cloned() => awoken = started = false;
        internal override void Destroyed()
        {
            if (awoken)
            {
                Call("OnDestroy");
            }
        }

        // Calls the most derived parameterless method of that name, public or not, as Unity's messages do.
        internal bool Call(string method)
        {
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    // An exception from the called method reaches the caller unwrapped and can
                    // stop Engine.Run or the host's command; Unity logs exceptions from Awake and
                    // Start and carries on.
                    m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return true;
                }
            }
            return false;
        }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentT;
        /// <summary>
        /// These are always the world axes, unlike Unity, where they turn with the object's
        /// rotation.
        /// </summary>
        public Vector3 right => Vector3.right;
        public Vector3 up => Vector3.up;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// World position is the plain sum of local positions up the chain; Unity also applies each
        /// parent's rotation and scale.
        /// </summary>
        Vector3 position => parentT == null ? localPosition : parentT.position + localPosition;

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parentT != null)
            {
                parentT.children.Remove(this);
            }
            parentT = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            if (worldPositionStays)
            {
                localPosition = p == null ? world : world - p.position;
            }
            gameObject.Awaken();
        }

        internal override void Cloned()
        {
            parentT = null;
            children = new List<Transform>();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public Vector3 normalized
        {
            get
            {
                float m = (float)Math.Sqrt(x * x + y * y + z * z);
                return m > 0 ? this * (1 / m) : zero;
            }
        }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Length, channels, frequency and stream are ignored: the clip holds only its name.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("(sound: " + clip.name + ")");
    }

    public class AssetBundle : Object
    {
        /// <summary>
        /// The file is never read: any existing path gives an empty bundle named after it, where
        /// Unity returns null for a file that is not a valid bundle.
        /// </summary>
        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path) } : null;
        public void Unload(bool unloadAllLoadedObjects) => destroyed = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static string persistentDataPath => AppContext.BaseDirectory;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    public static class SystemInfo
    {
        public static string deviceModel => Environment.MachineName;
        /// <summary>
        /// Available bytes shifted right by 20 give mebibytes, so 8 GiB gives 8192; Unity reports
        /// the device's physical memory.
        /// </summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
    }

    /// <summary>
    /// Kept in a file under Application.persistentDataPath, written on each change.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] kv = line.Split('=');
                            values[kv[0]] = int.Parse(kv[1]);
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "=" + kv.Value));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(FilePath);
        }
    }

    /// <summary>
    /// Loads from the Resources folder beside the program: a .json or .txt file as a TextAsset, and an
    /// (empty) .prefab file as a blank GameObject; anything else is null.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            foreach (string ext in new[] { ".json", ".txt" })
            {
                if (File.Exists(file + ext))
                {
                    return new TextAsset { name = name, text = File.ReadAllText(file + ext) };
                }
            }
            if (!File.Exists(file + ".prefab"))
            {
                return null;
            }
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    /// <summary>
    /// Not Unity's: the frame loop that Unity runs. Each frame calls Start on the behaviours that are
    /// new, then moves the tweens.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1 / 60f;

        public static void Run(float seconds)
        {
            // Seconds are rounded to whole frames: 1 gives 60, 0.4 gives 24, under half a frame
            // gives none. Unity also calls Update each frame, which nothing here does.
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
            {
                foreach (GameObject go in GameObject.all.ToArray())
                {
                    if (go && go.activeInHierarchy)
                    {
                        foreach (Component c in go.components.ToArray())
                        {
                            if (c is MonoBehaviour m && m && m.awoken && !m.started)
                            {
                                m.started = true;
                                m.Call("Start");
                            }
                        }
                    }
                }
                DG.Tweening.DOTween.Step(FrameTime);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component { }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        /// <summary>
        /// Any name gives a new sprite of that name; Unity returns null for a name the atlas lacks.
        /// </summary>
        public Sprite GetSprite(string name) => new Sprite { name = name };
    }
}

// Named by the scripts' usings; nothing in them is called.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
