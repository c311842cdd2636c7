// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): not the
// engine, a plain stand-in with the members that the scripts and the example call, so that they run.
// Engine.Play drives them as the engine would, in fixed frames and without sleeping. Positions and
// angles compose with the parent's by adding; scale is kept per object; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The engine's own part, not Unity's API: the scene, its frames and their queues.</summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        const double Margin = 1e-6;
        static int frame;
        internal static double Now => frame * (double)FrameTime;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static Scene? loading;
        internal static Scene active;

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double due;
            public bool done;
        }

        /// <summary>Empties the scene and every queue, and opens the named scene at time 0.</summary>
        public static void Reset(string sceneName)
        {
            scene.Clear();
            starting.Clear();
            invokes.Clear();
            routines.Clear();
            destroying.Clear();
            DG.Tweening.Tweens.all.Clear();
            loading = null;
            frame = 0;
            active = new Scene { name = sceneName, buildIndex = -1 };
        }

        /// <summary>Takes an object and its children out of the scene: an asset that Instantiate copies.</summary>
        public static GameObject Prefab(GameObject go)
        {
            scene.Remove(go);
            starting.RemoveAll(mb => mb.gameObject == go);
            foreach (Transform child in go.transform.children)
                Prefab(child.gameObject);
            return go;
        }

        /// <summary>Plays the given number of seconds, one frame each FrameTime.</summary>
        public static void Play(float seconds)
        {
            for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--, frame++)
            {
                MonoBehaviour[] due = starting.ToArray();
                starting.Clear();
                foreach (MonoBehaviour mb in due)
                    if (mb)
                        mb.Call("Start");
                for (Invocation next; (next = invokes.Where(i => i.due <= Now + Margin).OrderBy(i => i.due).FirstOrDefault()) != null; )
                {
                    invokes.Remove(next);
                    if (!next.owner)
                        continue;
                    if (next.repeat > 0)
                    {
                        next.due += next.repeat;
                        invokes.Add(next);
                    }
                    next.owner.Call(next.method);
                }
                for (int i = 0; i < routines.Count; i++)
                    if (!routines[i].done && routines[i].due <= Now + Margin)
                        Step(routines[i]);
                routines.RemoveAll(r => r.done);
                DG.Tweening.Tweens.Step();
                EndFrame();
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            if (!routine.owner || !routine.steps.MoveNext())
                routine.done = true;
            else
                routine.due = Now + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : FrameTime / 2);
        }

        static void EndFrame()
        {
            if (loading != null)
            {
                destroying.AddRange(scene);
                active = loading.Value;
                loading = null;
            }
            for (int i = 0; i < destroying.Count; i++)
                Kill(destroying[i]);
            destroying.Clear();
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed)
                return;
            go.destroyed = true;
            scene.Remove(go);
            go.transform.parent?.children.Remove(go.transform);
            foreach (Transform child in go.transform.children.ToArray())
                Kill(child.gameObject);
            foreach (Component component in go.components)
            {
                component.destroyed = true;
                (component as MonoBehaviour)?.Call("OnDestroy");
            }
        }
    }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        /// <summary>Copies the object with its components and children; only Quaternion.identity is used.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy keeps the original's name in this stub, unlike Unity, which appends (Clone)
            // to it.
            GameObject copy = original.Clone(null);
            copy.transform.position = position;
            return copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(GameObject obj)
        {
            Engine.destroying.Add(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.scene.Add(this);
        }

        public void SetActive(bool value)
        {
            // Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the
            // object's enabled scripts.
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Adding a Transform, such as a RectTransform, replaces the object's Transform.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if (component is Transform added)
                components[0] = transform = added;
            else
                components.Add(component);
            if (component is MonoBehaviour mb)
                Awaken(mb);
            return component;
        }

        public static GameObject Find(string name)
        {
            return Engine.scene.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        static void Awaken(MonoBehaviour mb)
        {
            mb.Call("Awake");
            Engine.starting.Add(mb);
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = (GameObject)MemberwiseClone();
            copy.components = components.Select(c => c.CloneFor(copy)).ToList();
            copy.transform = (Transform)copy.components[0];
            copy.transform.children = new List<Transform>();
            copy.transform.parent = parent;
            parent?.children.Add(copy.transform);
            Engine.scene.Add(copy);
            foreach (Transform child in transform.children)
                child.gameObject.Clone(copy.transform);
            foreach (MonoBehaviour mb in copy.components.OfType<MonoBehaviour>())
                Awaken(mb);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CloneFor(GameObject copy)
        {
            Component component = (Component)MemberwiseClone();
            component.gameObject = copy;
            return component;
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; internal set; }
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 eulerAngles
        {
            get { return parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parent == null ? value : value - parent.eulerAngles; }
        }

        /// <summary>Keeps the world position, as Unity's SetParent does by default.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public Transform GetChild(int index)
        {
            // An index past the last child throws ArgumentOutOfRangeException from the list here,
            // where Unity throws a UnityException.
            return children[index];
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Engine.Now + time, repeat = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }

        /// <summary>Runs the routine at once up to its first yield.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Nothing is returned here, unlike Unity's StartCoroutine, which returns a Coroutine.
            Engine.StartRoutine(this, routine);
        }

        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public static Vector2 zero => new Vector2(0, 0);

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero => new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Sign(float f) => f >= 0 ? 1 : -1;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>From min up to, not including, max.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output, where Unity writes to its console and log file.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Kept in PlayerPrefs.txt in the working folder, a key=value line each.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";

        static Dictionary<string, string> Read()
        {
            Dictionary<string, string> prefs = new Dictionary<string, string>();
            if (File.Exists(FileName))
                foreach (string[] pair in File.ReadAllLines(FileName).Select(line => line.Split('=', 2)).Where(pair => pair.Length == 2))
                    prefs[pair[0].Trim()] = pair[1].Trim();
            return prefs;
        }

        public static int GetInt(string key) => Read().TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : 0;

        /// <summary>
        /// Each set rewrites the file at once in this stub. Unity keeps the change in memory until
        /// PlayerPrefs.Save or quitting writes it.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            File.WriteAllLines(FileName, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Only marks the source as playing, and isPlaying never turns false here. In Unity it
            // turns false when a clip that does not loop ends.
            isPlaying = true;
        }
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer { }

    public class ParticleRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class TextMesh : Component
    {
        public string text = "";
        public int fontSize;
    }

    /// <summary>Plays nothing: the help scene's animations are not drawn.</summary>
    public class Animator : Component
    {
        public void SetBool(string name, bool value) { }

        public void Play(string stateName) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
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

    /// <summary>A load takes effect at the end of the frame; the scenes it names are not in this project.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.loading = new Scene { name = sceneName, buildIndex = -1 };
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            // The scene gets no name here, while Unity's active scene would carry the name of the
            // scene at that build index.
            Engine.loading = new Scene { buildIndex = sceneBuildIndex };
        }

        public static Scene GetActiveScene() => Engine.active;
    }
}
