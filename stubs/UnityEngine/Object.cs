// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform, RectTransform): only the members the scripts and the
// example host call. The frame loop that drives the scripts is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, null, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original, parent, null, null);
        }

        /// <summary>Clones a prefab with its children; the clone's references into the prefab point at the clone's own parts.</summary>
        private static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            // Components are copied with MemberwiseClone, so every field carries into the clone,
            // private and non-serialized ones included, and reference fields other than parts and
            // collections stay shared; Unity's Instantiate copies only serialized fields.
            GameObject copy = source.Copy(map);
            foreach (Object part in map.Values)
            {
                if (part is Component c && !(part is Transform))
                {
                    Remap(c, map);
                }
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            copy.Register();
            return (T)map[original];
        }

        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                    else if (v is Array || v is ICollection && v.GetType().IsGenericType && v.GetType().Namespace == "System.Collections.Generic")
                    {
                        object copy = v is Array array ? array.Clone() : Activator.CreateInstance(v.GetType(), v);
                        if (copy is IList list)
                        {
                            MapItems(list, map);
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        private static void MapItems(IList list, Dictionary<Object, Object> map)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] is Object o && map.TryGetValue(o, out Object mapped))
                {
                    list[i] = mapped;
                }
            }
        }

        /// <summary>Destroys the object at the end of this frame, or after t seconds.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj != null)
            {
                Host.Destroy(obj, Time.time + t);
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Host.objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is T t && !c.destroyed)
                        {
                            found.Add(t);
                        }
                    }
                }
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        internal bool inScene;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>A new object in the open scene; typeof(RectTransform) gives it a RectTransform.</summary>
        public GameObject(string name = "GameObject", params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform())
        {
            inScene = true;
            Host.objects.Add(this);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        private GameObject(string name, Transform transform)
        {
            this.name = name;
            if (transform != null)
            {
                Attach(transform);
                this.transform = transform;
            }
        }

        private void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, (Transform)null) { tag = tag, layer = layer, active = active };
            map[this] = copy;
            foreach (Component c in components)
            {
                Component clone = c.CloneFor(copy);
                copy.components.Add(clone);
                map[c] = clone;
            }
            copy.transform = (Transform)map[transform];
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>Puts an instantiated tree into the scene and wakes it.</summary>
        internal void Register()
        {
            inScene = true;
            Host.objects.Add(this);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Register();
            }
            Host.Awaken(this);
        }

        /// <summary>Host: makes the object a prefab asset, outside the scene.</summary>
        public GameObject AsPrefab()
        {
            inScene = false;
            Host.objects.Remove(this);
            foreach (Transform child in transform.children)
            {
                child.gameObject.AsPrefab();
            }
            return this;
        }

        public void SetActive(bool value)
        {
            active = value;
            if (value)
            {
                Host.Awaken(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (inScene)
            {
                Host.Awaken(this);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            // Objects are searched whether they are active or not, whereas Unity's
            // GetComponentInParent by default skips components on inactive objects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        /// <summary>Calls the named method on every script of this object that has one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Host.Call(mb, methodName, value == null ? new object[0] : new[] { value }, false);
                }
            }
        }

        public static GameObject Find(string name)
        {
            // Only whole names are matched: a path with slashes is not walked through the
            // hierarchy as Unity's Find does, and the first match in Host.objects order wins.
            return Host.objects.Find(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        internal virtual Component CloneFor(GameObject go)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = go;
            return c;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled here only flips the flag; no OnEnable or OnDisable message is sent, as
        /// Unity would send.
        /// </summary>
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        internal override Component CloneFor(GameObject go)
        {
            var c = (MonoBehaviour)base.CloneFor(go);
            c.awoken = c.started = false;
            return c;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            return StartCoroutine((IEnumerator)Host.Call(this, methodName, value == null ? new object[0] : new[] { value }, true));
        }

        public void Invoke(string methodName, float time)
        {
            Host.Invoke(this, methodName, time, 0f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.Invoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Host.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Host.CancelInvoke(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        internal override Component CloneFor(GameObject go)
        {
            var t = (Transform)base.CloneFor(go);
            t.parentTransform = null;
            t.children = new List<Transform>();
            return t;
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            // localScale is never applied, so a scaled parent does not stretch its children's
            // offsets as it does in Unity; for example, a child at localPosition (1, 0, 0) under
            // an unrotated parent scaled 2 stays 1 unit from it here, not 2.
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        /// <summary>Moves or re-parents; with worldPositionStays the world pose is kept.</summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            // Nothing stops a transform from being parented to itself or to one of its own
            // descendants, which Unity refuses.
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(dir);
            }
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // This is just the local x and y; anchors and pivot, which Unity takes into account,
            // are ignored.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
