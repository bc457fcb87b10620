// Stand-in for Unity (UnityEngine.Object, GameObject, Component, MonoBehaviour, Transform and the
// script attributes), which is the host and is not rebuilt: only the members that src/ calls, plus
// the internals the frame loop in Host.cs needs. Written from the scripts' calls, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool Alive => !destroyed;

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || !o.Alive;

        // a destroyed object counts as null, as in Unity
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        // marks now, with its children; the object is removed at the end of the frame
        public static void Destroy(Object obj)
        {
            // Only a GameObject is marked here, so a component passed on its own is left in place,
            // where Unity would remove that component.
            if (obj is GameObject gameObject)
            {
                gameObject.doomed = true;
                gameObject.transform.children.ForEach(child => Destroy(child.gameObject));
            }
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = GameObjectOf(original);
            var clone = source.Clone(position, rotation);
            Object result = original is GameObject ? clone
                : original is Transform ? clone.transform
                : clone.components[source.components.IndexOf((Component)(Object)original)];
            return (T)result;
        }

        // a clone at the parent's place, as its child
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Unity's Instantiate with a parent keeps the original's local position and rotation
            // under that parent, while this stub puts the clone at the parent's world position and
            // rotation.
            var clone = Instantiate(original, parent.position, parent.rotation);
            GameObjectOf(clone).transform.parent = parent;
            return clone;
        }

        private static GameObject GameObjectOf(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool doomed;
        internal bool prefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { go = this };
            Host.objects.Add(this);
        }

        public Transform transform { get; }

        internal bool Active => activeSelf && (transform.parent == null || transform.parent.gameObject.Active);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // adds the components that the type requires first; Awake runs now on an active object
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!require.Type.IsAbstract && !components.Any(require.Type.IsInstanceOfType))
                {
                    AddComponent(require.Type);
                }
            }

            var component = Attach(type);
            if (Active)
            {
                component.Wake();
            }

            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Awake runs for the components that have not had it, when the object becomes active
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (Active)
            {
                WakeAll();
            }
        }

        internal IEnumerable<T> InChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(child => child.gameObject.InChildren<T>()));

        private void WakeAll()
        {
            foreach (var component in components.ToList())
            {
                component.Wake();
            }

            foreach (var child in transform.children.Where(child => child.gameObject.activeSelf))
            {
                child.gameObject.WakeAll();
            }
        }

        private Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.go = this;
            components.Add(component);
            if (!prefab)
            {
                Host.components.Add(component);
            }

            return component;
        }

        // new components of the same types; public fields not marked [NonSerialized] are copied, and
        // what pointed at this object, its transform or its components points at the clone's
        internal GameObject Clone(Vector3 position, Quaternion rotation)
        {
            // Only this object is cloned and its children are not, unlike Unity, which copies the
            // whole hierarchy below it.
            var clone = new GameObject(name + "(Clone)") { activeSelf = activeSelf };
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.transform.localScale = transform.localScale;
            foreach (var component in components)
            {
                clone.Attach(component.GetType());
            }

            for (var i = 0; i < components.Count; i++)
            {
                foreach (var field in components[i].GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        field.SetValue(clone.components[i], clone.Copy(this, field.GetValue(components[i])));
                    }
                }
            }

            if (clone.Active)
            {
                clone.WakeAll();
            }

            return clone;
        }

        private object Copy(GameObject original, object value)
        {
            switch (value)
            {
                case GameObject gameObject when ReferenceEquals(gameObject, original):
                    return this;
                case Transform transform when ReferenceEquals(transform, original.transform):
                    return this.transform;
                case Component component when ReferenceEquals(component.go, original):
                    return components[original.components.IndexOf(component)];
                case Array array:
                    var arrayCopy = (Array)array.Clone();
                    for (var i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(Copy(original, array.GetValue(i)), i);
                    }

                    return arrayCopy;
                case IList list when list.GetType().IsGenericType:
                    var listCopy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list)
                    {
                        listCopy.Add(Copy(original, item));
                    }

                    return listCopy;
                default:
                    return value;
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        internal override bool Alive => !go.destroyed;

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => go.InChildren<T>().ToArray();

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Host.Send(this, "Awake");
            }
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// A world position of its own, so children here do not move, turn or scale with their
        /// parent as they do in Unity.
        /// </summary>
        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 up => rotation.Rotate(new Vector3(0, 1, 0));

        // the host's UI children, and a script's clones made as children
        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation *= Quaternion.Euler(xAngle, yAngle, zAngle);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type Type;

        public RequireComponent(Type requiredComponent)
        {
            Type = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// min and max are dropped here, while Unity keeps them as fields of the attribute.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
