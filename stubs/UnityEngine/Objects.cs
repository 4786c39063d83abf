// Stand-in for the Unity engine's object model: UnityEngine.Object, GameObject, Component,
// Transform and MonoBehaviour. Unity is the game's host and can't run here; this keeps only what
// the scripts rely on (parents, components, tags, activity, Invoke, Destroy, Instantiate, finds).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        internal virtual bool IsDestroyed => destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.IsDestroyed, bNull = b is null || b.IsDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other is null && IsDestroyed;

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.Cast<Object>().Prepend(o)).OfType<T>().ToArray();

        /// <summary>
        /// Copies the object with its children and components. As Unity does, a copy gets the public
        /// fields of each component, with references into the copied tree pointed at the copies.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var source = (original as Component)?.gameObject ?? (GameObject)(Object)original;
            var copy = Copy(source, null, map);
            // In this stub only public fields are copied, and only for components other than
            // Transform. Unity also copies private fields marked SerializeField and leaves out
            // public ones marked NonSerialized, so here such fields keep the new instance's
            // defaults.
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                foreach (var field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                }
            }

            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            copy.transform.SetParent(parent);
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Skip(1))
            {
                map[component] = copy.Add((Component)Activator.CreateInstance(component.GetType()));
            }

            foreach (var child in source.transform.children.ToList())
            {
                Copy(child.gameObject, copy.transform, map);
            }

            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map) =>
            value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Add(new Transform());
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        public Transform transform => (Transform)components[0];

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !IsDestroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        internal override bool IsDestroyed => destroyed || (transform.parent is not null && transform.parent.gameObject.IsDestroyed);

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component component)
        {
            component.owner = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// This stub searches children whether they are active or not, unlike Unity, whose
        /// GetComponentInChildren by default returns only components on active objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            var found = GetComponent<T>();
            foreach (var child in transform.children.Where(c => found == null))
            {
                found = child.gameObject.GetComponentInChildren<T>();
            }

            return found;
        }

        /// <summary>
        /// This stub searches parents whether they are active or not, unlike Unity's default, which
        /// returns only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            var found = GetComponent<T>();
            return found == null && transform.parent is not null ? transform.parent.gameObject.GetComponentInParent<T>() : found;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws; inactive
        /// objects are skipped, as in Unity.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        /// <summary>Calls the named method on every script of this object, as the engine's physics does.</summary>
        public void SendMessage(string methodName, params object[] args)
        {
            if (activeInHierarchy)
            {
                foreach (var script in components.OfType<MonoBehaviour>().ToList())
                {
                    Engine.Send(script, methodName, args);
                }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;

        public Transform transform => owner.transform;

        public string tag
        {
            get => owner.tag;
            set => owner.tag = value;
        }

        public override string name
        {
            get => owner.name;
            set => owner.name = value;
        }

        internal override bool IsDestroyed => destroyed || owner.IsDestroyed;

        public T GetComponent<T>() => owner.GetComponent<T>();

        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();

        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>Calls the named method once, that much scaled time later.</summary>
        public void Invoke(string methodName, float time) => Engine.Schedule(this, methodName, Time.time + time);

        /// <summary>Drops this script's pending calls of the named method.</summary>
        public void CancelInvoke(string methodName) => Engine.Cancel(this, methodName);
    }

    /// <summary>
    /// Position follows the parent's; one rotation, read as rotation or eulerAngles.
    /// </summary>
    public class Transform : Component
    {
        Vector3 local;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Quaternion rotation { get; set; }

        /// <summary>
        /// In this stub, position is the parent's position plus a plain offset, ignoring the
        /// parent's rotation and scale. In Unity a rotated parent also turns its children's
        /// offsets.
        /// </summary>
        public Vector3 position
        {
            get => parent is null ? local : parent.position + local;
            set => local = parent is null ? value : value - parent.position;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 forward
        {
            get
            {
                float pitch = eulerAngles.x * Mathf.Deg2Rad, yaw = eulerAngles.y * Mathf.Deg2Rad;
                return new Vector3(MathF.Sin(yaw) * MathF.Cos(pitch), -MathF.Sin(pitch), MathF.Cos(yaw) * MathF.Cos(pitch));
            }
        }

        public void SetParent(Transform newParent)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            position = world;
        }

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            var flat = MathF.Sqrt(d.x * d.x + d.z * d.z);
            eulerAngles = new Vector3(-MathF.Atan2(d.y, flat) * Mathf.Rad2Deg, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }
    }
}
