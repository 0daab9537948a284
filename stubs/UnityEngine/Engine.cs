// Stand-in for the Unity engine: the frame loop that the host drives, time, input, physics queries,
// the log, scenes and quitting. What the screen would show is printed, a line each with the time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 1f / 60;
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Object> doomed = new();
        internal static double now;
        static readonly List<(MonoBehaviour owner, IEnumerator steps, double at)> routines = new();
        static HashSet<(Collider, Collider)> touching = new();

        internal static void Show(string what) => Console.WriteLine($"[{Time.time,7:F2}] {what}");

        // The components of type T on the active objects, in the order the objects were made.
        internal static List<T> All<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();

        // One frame of 1/60 s.
        public static void Frame()
        {
            Time.deltaTime = frameTime * Time.timeScale;
            now += Time.deltaTime;
            foreach (var o in objects.ToList()) Wake(o);
            foreach (var b in All<MonoBehaviour>())
                if (!b.started && b.gameObject.activeInHierarchy) { b.started = true; Send(b, "Start"); }
            // Agents step before the scripts' Update, so Update sees where they are heading.
            foreach (var agent in All<NavMeshAgent>()) agent.Step();
            foreach (var b in All<MonoBehaviour>()) if (b.started) Send(b, "Update");
            routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
            var due = routines.FindAll(r => now >= r.at - 1e-4);
            routines.RemoveAll(r => now >= r.at - 1e-4);
            foreach (var r in due) if (r.owner.gameObject.activeInHierarchy) Resume(r.owner, r.steps);
            foreach (var b in All<MonoBehaviour>()) if (b.started && b.GetComponent<Animator>() != null) Send(b, "OnAnimatorMove");
            Touch();
            foreach (var gone in doomed.OfType<GameObject>().Where(d => !d.destroyed).ToList())
            {
                Show(gone.name + " removed");
                foreach (var o in objects.Where(o => o.transform.IsWithin(gone.transform))) o.destroyed = true;
            }
            objects.RemoveAll(o => o.destroyed);
            doomed.Clear();
            foreach (var animator in All<Animator>()) animator.ShowChanges();
            Input.buttonsDown.Clear();
        }

        internal static void Wake(GameObject o)
        {
            foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
                if (!b.awake && o.activeInHierarchy) { b.awake = true; Send(b, "Awake"); }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator steps)
        {
            if (steps.MoveNext()) routines.Add((owner, steps, now + (steps.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }

        // Calls the behaviour's method of that name, public or not, if it has one.
        internal static void Send(MonoBehaviour b, string method, object argument = null)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && b.gameObject.activeInHierarchy) m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument });
        }

        // Overlaps of enabled colliders on active objects whose behaviours have started: trigger messages
        // when either is a trigger, a collision when neither is. A pair whose collider is turned off or
        // hidden ends unannounced.
        static void Touch()
        {
            var colliders = All<Collider>().Where(c => c.enabled && c.gameObject.components.OfType<MonoBehaviour>().All(b => b.started)).ToList();
            var current = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].gameObject != colliders[j].gameObject && colliders[i].Overlaps(colliders[j]))
                        current.Add((colliders[i], colliders[j]));
            foreach (var pair in current.Except(touching)) Tell(pair, true);
            foreach (var pair in touching.Except(current).Where(p => Live(p.Item1) && Live(p.Item2))) Tell(pair, false);
            touching = current;
        }

        static bool Live(Collider c) => c.enabled && c.gameObject.activeInHierarchy;

        static void Tell((Collider a, Collider b) pair, bool enter)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            if (!trigger && !enter) return;
            string method = !trigger ? "OnCollisionEnter" : enter ? "OnTriggerEnter" : "OnTriggerExit";
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Send(b, method, trigger ? other : new Collision { gameObject = other.gameObject });
        }

        internal static void Clear()
        {
            foreach (var o in objects) o.destroyed = true;
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            touching.Clear();
        }
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime;
        public static float time => (float)Engine.now;
    }

    public enum KeyCode { C }

    // The host sets what is held and pressed; a button counts as down for the frame that follows.
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new();
        public static readonly HashSet<KeyCode> keys = new();
        public static readonly HashSet<string> buttonsDown = new();
        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
    }

    public static class Physics
    {
        // Against the enabled colliders of active objects on the mask's layers, as their bounds.
        public static bool CheckSphere(Vector3 position, float radius, LayerMask layerMask) =>
            Engine.All<Collider>().Any(c => c.enabled && (layerMask.value & 1 << c.gameObject.layer) != 0 && c.Distance(position) <= radius);
    }

    public static class Debug { public static void Log(object message) => Engine.Show(message?.ToString()); }

    public static class Application
    {
        public static bool isPlaying { get; private set; } = true;

        public static void Quit() { isPlaying = false; Engine.Show("quit"); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        // Given by the host: each scene's name and the code that builds it.
        public static readonly Dictionary<string, Action> scenes = new();
        static string active;

        public static Scene GetActiveScene() => new Scene { name = active };

        // Destroys every object and builds the scene again.
        public static void LoadScene(string sceneName)
        {
            Engine.Clear();
            active = sceneName;
            Engine.Show($"scene {sceneName} loaded");
            scenes[sceneName]();
        }
    }
}
