// Stands in for the Unity engine: the frame loop, coroutines, scenes, time, input, saved preferences,
// and the host's side of it (scene builders, frames, keys and mouse).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<(GameObject, double)> doomed = new List<(GameObject, double)>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        internal static bool mouse, lastMouse;
        internal static Vector3 mousePosition;
        internal static int activeScene = -1;
        static int pendingScene = -1, frame;
        static bool open, building;

        public static bool HasQuit { get; internal set; }

        public static void AddScene(int index, Action build)
        {
            scenes[index] = build;
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }

        public static void SetMouse(Vector3 position, bool down)
        {
            mousePosition = position;
            mouse = down;
        }

        /// <summary>
        /// Drops every scene object and scene builder, so that a new start begins from nothing.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                Kill(go);
            }
            scenes.Clear();
            coroutines.Clear();
            doomed.Clear();
            keys.Clear();
            lastKeys.Clear();
            mouse = lastMouse = open = HasQuit = false;
            activeScene = pendingScene = -1;
            Time.timeScale = 1;
        }

        public static void Frame(float seconds)
        {
            frame++;
            // Each Frame moves time on by exactly the seconds given, scaled by timeScale, not by
            // real elapsed time as in Unity.
            Time.deltaTime = seconds * Time.timeScale;
            Time.now += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && Live(b))
                {
                    Send(b, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                // Here only a destroyed owner ends a coroutine, so coroutines on a deactivated
                // object keep running. Unity stops them when the object is deactivated.
                if (!c.owner)
                {
                    coroutines.Remove(c);
                }
                else if (coroutines.Contains(c) && c.frame < frame && Time.now + 1e-4 >= c.until)
                {
                    Step(c);
                }
            }
            foreach ((GameObject go, double when) in doomed.ToArray())
            {
                if (Time.now + 1e-4 >= when)
                {
                    doomed.Remove((go, when));
                    Kill(go);
                }
            }
            if (pendingScene >= 0)
            {
                Build(pendingScene);
            }
            lastKeys = new HashSet<KeyCode>(keys);
            lastMouse = mouse;
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.awoken && Live(b))
                {
                    Send(b, "OnApplicationQuit");
                }
            }
            HasQuit = true;
        }

        internal static void Load(int index)
        {
            pendingScene = index;
        }

        static void Build(int index)
        {
            foreach (GameObject go in objects.ToArray())
            {
                Kill(go);
            }
            coroutines.Clear();
            doomed.Clear();
            pendingScene = -1;
            activeScene = index;
            open = building = true;
            scenes[index]();
            building = false;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    Wake(go);
                }
            }
        }

        internal static void Register(GameObject go)
        {
            go.inScene = open;
            if (open)
            {
                objects.Add(go);
            }
        }

        internal static void Wake(GameObject go)
        {
            if (building || !go.inScene || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        internal static GameObject Copy(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            foreach (Object k in map.Values)
            {
                for (Type t = k.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(k) is Object v && map.TryGetValue(v, out Object w))
                        {
                            f.SetValue(k, w);
                        }
                    }
                }
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.components.Clear();
            map[original] = copy;
            foreach (Component c in original.components)
            {
                Component k = (Component)c.Clone();
                k.gameObject = copy;
                map[c] = k;
                copy.components.Add(k);
                if (k is Transform t)
                {
                    copy.transform = t;
                    t.parentTransform = null;
                    t.children = new List<Transform>();
                }
                if (k is MonoBehaviour b)
                {
                    b.awoken = b.started = false;
                }
            }
            foreach (Transform child in original.transform.children)
            {
                Transform t = Copy(child.gameObject, map).transform;
                t.parentTransform = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }

        internal static void Destroy(GameObject go, float delay)
        {
            doomed.Add((go, Time.now + delay));
        }

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            foreach (Transform child in go.transform.children.ToArray())
            {
                Kill(child.gameObject);
            }
            if (go.transform.parentTransform != null)
            {
                go.transform.parentTransform.children.Remove(go.transform);
            }
            objects.Remove(go);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                while (c.stack.Count > 0)
                {
                    IEnumerator top = c.stack.Peek();
                    if (!top.MoveNext())
                    {
                        c.stack.Pop();
                    }
                    else if (top.Current is IEnumerator nested)
                    {
                        c.stack.Push(nested);
                    }
                    else
                    {
                        WaitForSeconds wait = top.Current as WaitForSeconds;
                        c.until = wait == null ? 0 : Time.now + wait.seconds;
                        c.frame = frame;
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            coroutines.Remove(c);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
        }

        static bool Live(MonoBehaviour b)
        {
            return b && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        static void Send(MonoBehaviour b, string message)
        {
            (Type, string) key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo m))
            {
                // Only parameterless methods are found, and their return value is dropped. A Start
                // written as an IEnumerator therefore never runs its body here, while Unity runs
                // it as a coroutine.
                messages[key] = m = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            }
            try
            {
                m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int frame;
        internal double until;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        internal static double now;

        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these two keys exist here; Unity's KeyCode has many more.
        /// </summary>
        Escape,
        R
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return EngineHost.mousePosition; }
        }

        public static bool GetKey(KeyCode key)
        {
            return EngineHost.keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return EngineHost.keys.Contains(key) && !EngineHost.lastKeys.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 is modelled: any other button number always gives false here, unlike
            // Unity.
            return button == 0 && EngineHost.mouse && !EngineHost.lastMouse;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !EngineHost.mouse && EngineHost.lastMouse;
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            // The address is printed instead of opened.
            Console.WriteLine("Open URL: " + url);
        }

        public static void Quit()
        {
            EngineHost.Quit();
        }

        public static void LoadLevel(int index)
        {
            EngineHost.Load(index);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt in the working folder, so progress lasts from one run to the next.
    /// </summary>
    public static class PlayerPrefs
    {
        const string Path = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    foreach (string line in File.Exists(Path) ? File.ReadAllLines(Path) : new string[0])
                    {
                        int i = line.LastIndexOf('=');
                        values[line.Substring(0, i)] = int.Parse(line.Substring(i + 1));
                    }
                }
                return values;
            }
        }

        static void Save()
        {
            File.WriteAllLines(Path, Values.Select(p => p.Key + "=" + p.Value));
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Every change rewrites the whole file at once, while Unity keeps changes in memory
            // until PlayerPrefs.Save or quitting.
            Save();
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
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
        public static void LoadScene(int sceneBuildIndex)
        {
            EngineHost.Load(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = EngineHost.activeScene };
        }
    }
}
