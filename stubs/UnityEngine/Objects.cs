// Stand-in for the Unity engine: objects, components, transforms and the behaviours that the
// scripts derive from, written from what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal virtual bool Dead => destroyed;

        // False for null and for what has been destroyed, as `if (obj)` reads in the engine.
        public static implicit operator bool(Object obj) => obj != null && !obj.Dead;

        // A copy of the object and its components, fields and all, placed there and woken at once.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in original.components.Skip(1))
                copy.components.Add(component.CopyFor(copy));
            Engine.Wake(copy);
            return copy;
        }

        // Removed at the end of the frame, with its children.
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        public static T FindObjectOfType<T>() where T : Object => Engine.All<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string name, tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        // Active only while it and all its parents are.
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) { activeSelf = value; Engine.Show(name + (value ? " shown" : " hidden")); }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool Dead => gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Looks on this object first, then up its parents.
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        internal Component CopyFor(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour behaviour) behaviour.awake = behaviour.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 forward => rotation * Vector3.forward;

        // Moves along its own axes.
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);

        internal bool IsWithin(Transform ancestor) => this == ancestor || (parent != null && parent.IsWithin(ancestor));
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        public static void print(object message) => Debug.Log(message);

        // Runs to its first yield now, then on with the frames on scaled time.
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class SerializeField : Attribute { }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}
