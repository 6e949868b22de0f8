// Stand-in for the Unity engine: the player loop that the start program drives, with input, time,
// logging and level loading. Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The calls the start program needs to do the engine player's part: levels, keys, frames.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        static readonly Dictionary<GameObject, float> doomed = new Dictionary<GameObject, float>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static List<Component> awaitingAwake;
        static string pendingLevel;
        static float now;

        public static bool quit { get; internal set; }

        /// <summary>
        /// Forgets every object, level, layer name and key, as when the program starts.
        /// </summary>
        public static void Reset()
        {
            scene.Clear();
            levels.Clear();
            doomed.Clear();
            keys.Clear();
            LayerMask.names.RemoveRange(1, LayerMask.names.Count - 1);
            awaitingAwake = null;
            pendingLevel = null;
            now = 0f;
            quit = false;
        }

        public static void RegisterLevel(string name, Action build)
        {
            levels[name] = build;
        }

        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        /// <summary>
        /// Triggers, then Start and Update, then the end of the frame: destroys and a level load.
        /// </summary>
        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds;
            Collider[] colliders = Physics.Colliders().ToArray();
            // Only scripts on the trigger's own object get OnTriggerStay, and no Rigidbody is
            // needed; Unity also messages the other object and sends trigger events only when one
            // of the two has a Rigidbody.
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
                foreach (Collider other in colliders.Where(c => c.gameObject != trigger.gameObject && trigger.Overlaps(c)))
                    foreach (MonoBehaviour b in trigger.gameObject.components.OfType<MonoBehaviour>().ToArray())
                        Send(b, "OnTriggerStay", other);

            MonoBehaviour[] behaviours = scene.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour b in behaviours.Where(b => b.enabled && !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.enabled))
                Send(b, "Update");

            keys.Clear();
            now += seconds;
            foreach (GameObject go in doomed.Where(d => d.Value <= now).Select(d => d.Key).ToArray())
                Remove(go);
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                foreach (GameObject go in scene.Where(go => go.transform.parent == null && !go.keptOnLoad).ToArray())
                    Remove(go);
                awaitingAwake = new List<Component>();
                levels[level]();
                List<Component> built = awaitingAwake;
                awaitingAwake = null;
                foreach (Component c in built)
                    Send(c, "Awake");
            }
        }

        internal static bool building { get { return awaitingAwake != null; } }

        internal static void Enter(GameObject go)
        {
            go.inScene = true;
            scene.Add(go);
        }

        /// <summary>
        /// A component added while a level builds wakes once the level is built, like a loaded
        /// scene; one added later wakes at once; one on a prefab never does.
        /// </summary>
        internal static void Added(Component c)
        {
            if (building)
                awaitingAwake.Add(c);
            else if (c.gameObject.inScene)
                Send(c, "Awake");
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            (Type, string) key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && !c.destroyed)
                method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void ScheduleDestroy(GameObject go, float delay)
        {
            float when = now + delay;
            if (!doomed.TryGetValue(go, out float earlier) || when < earlier)
                doomed[go] = when;
        }

        internal static void LoadLevel(string name)
        {
            pendingLevel = name;
        }

        internal static bool KeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        static void Remove(GameObject root)
        {
            root.transform.parentTransform?.children.Remove(root.transform);
            foreach (GameObject go in root.Hierarchy().ToArray())
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
                scene.Remove(go);
                doomed.Remove(go);
            }
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name)
        {
            Engine.LoadLevel(name);
        }

        public static void Quit()
        {
            // Only sets quit; Unity shuts down the running player.
            Engine.quit = true;
        }
    }

    /// <summary>
    /// Only five keys exist here; Unity's KeyCode has many more.
    /// </summary>
    public enum KeyCode { E, P, O, Tab, Alpha2 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.KeyDown(key);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static float Range(float min, float max)
        {
            // Never returns max, unlike Unity, whose float Range includes both ends.
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("ERROR: " + message);
        }
    }

    public static class Cursor
    {
        /// <summary>
        /// Only stores the value; Unity shows or hides the cursor.
        /// </summary>
        public static bool visible { get; set; } = true;
    }
}
