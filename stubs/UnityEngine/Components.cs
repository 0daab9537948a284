// Stand-in for the Unity engine: the components that the scripts use. Colliders are boxes, read as
// axis-aligned bounds; the navigation agent walks in a straight line; nothing is drawn or heard, and
// what would be seen or heard is printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        // The box, in the object's own space; every collider here is one.
        public Vector3 center, size = new Vector3(1, 1, 1);

        Vector3 Middle => transform.position + transform.rotation * center;

        // Half the extent of the turned box's axis-aligned bounds.
        Vector3 Half
        {
            get
            {
                var q = transform.rotation;
                return Abs(q * new Vector3(size.x / 2, 0, 0)) + Abs(q * new Vector3(0, size.y / 2, 0)) + Abs(q * new Vector3(0, 0, size.z / 2));
            }
        }

        static Vector3 Abs(Vector3 v) => new Vector3(MathF.Abs(v.x), MathF.Abs(v.y), MathF.Abs(v.z));

        internal bool Overlaps(Collider other)
        {
            Vector3 d = Middle - other.Middle, h = Half + other.Half;
            return MathF.Abs(d.x) < h.x && MathF.Abs(d.y) < h.y && MathF.Abs(d.z) < h.z;
        }

        // How far a point lies outside the bounds.
        internal float Distance(Vector3 point)
        {
            Vector3 d = point - Middle, h = Half;
            return new Vector3(MathF.Max(MathF.Abs(d.x) - h.x, 0), MathF.Max(MathF.Abs(d.y) - h.y, 0), MathF.Max(MathF.Abs(d.z) - h.z, 0)).magnitude;
        }
    }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider
    {
        // One axis at a time; a step that would run into a solid collider it was not already in is held back.
        public void Move(Vector3 motion)
        {
            var inside = Solids();
            foreach (var step in new[] { new Vector3(motion.x, 0, 0), new Vector3(0, motion.y, 0), new Vector3(0, 0, motion.z) })
            {
                transform.position += step;
                var after = Solids();
                if (after.Except(inside).Any()) transform.position -= step;
                else inside = after;
            }
        }

        List<Collider> Solids() => Engine.All<Collider>().Where(c => c.enabled && !c.isTrigger && c.gameObject != gameObject && Overlaps(c)).ToList();
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class MeshRenderer : Component
    {
        bool shown = true;
        public bool enabled { get => shown; set { shown = value; Engine.Show($"{gameObject.name} renderer {(value ? "on" : "off")}"); } }
    }

    public class Animator : Component
    {
        public float speed = 1;
        readonly Dictionary<string, object> values = new(), shown = new();

        public void SetBool(string name, bool value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
        public bool GetBool(string name) => values.TryGetValue(name, out var v) && (bool)v;
        public float GetFloat(string name) => values.TryGetValue(name, out var v) ? (float)v : 0;

        // The screen shows the pose a frame ends in, so a flag set and cleared within a frame is not shown.
        internal void ShowChanges()
        {
            foreach (var (name, value) in values.Where(p => p.Value is bool && !p.Value.Equals(shown.GetValueOrDefault(p.Key, false))).ToList())
            {
                shown[name] = value;
                Engine.Show($"{gameObject.name}.{name} = {value}");
            }
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Engine.Show(gameObject.name + " plays"); }
        public void Stop() { isPlaying = false; Engine.Show(gameObject.name + " stops"); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        Color shown;
        public Color color { get => shown; set { if (!value.Equals(shown)) Engine.Show($"{gameObject.name} turns {value}"); shown = value; } }
    }
}

namespace UnityEngine.AI
{
    // A straight-line stand-in for the navigation mesh: no mesh, no obstacles.
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f, radius = 0.5f;
        public bool updatePosition = true;
        Vector3? next, destination;

        public Vector3 nextPosition { get => next ?? transform.position; set => next = value; }
        public float remainingDistance => Vector3.Distance(nextPosition, destination ?? nextPosition);

        public bool SetDestination(Vector3 target) { destination = target; return true; }

        // Steps toward the destination at its speed, facing the way it goes.
        internal void Step()
        {
            var way = (destination ?? nextPosition) - nextPosition;
            float reach = speed * Time.deltaTime;
            if (way.magnitude < 1e-4f || reach <= 0) return;
            nextPosition += way.magnitude > reach ? way.normalized * reach : way;
            transform.rotation = Quaternion.Euler(0, Mathf.Atan2(way.x, way.z) * Mathf.Rad2Deg, 0);
            if (updatePosition) transform.position = nextPosition;
        }
    }
}

namespace UnityEngine.Events
{
    // Here so that the scripts' using of this namespace resolves; no script calls into it.
    public class UnityEvent { }
}
