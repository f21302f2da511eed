// Stand-in for the Unity engine (UnityEngine): objects, game objects and components, with only the
// members the game's scripts call. Destroyed objects compare equal to null, as in Unity.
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
        private string objName = "";

        public virtual string name
        {
            get { return objName; }
            set { objName = value; }
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : (other == null && destroyed);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>Destroyed at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Engine.pendingDestroy.Add(obj);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj) Engine.Schedule(Time.time + t, () => Destroy(obj));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object marks its root as kept across scene loads here; Unity instead accepts
            // only root objects, or components on them, and warns for any other object.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return go.Clone();
            if (original is Component c)
            {
                GameObject copy = c.gameObject.Clone();
                int index = c.gameObject.components.IndexOf(c);
                return copy.components[index];
            }
            Object clone = (Object)original.MemberwiseClone();
            clone.name = original.name + "(Clone)";
            return clone;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            if (type == typeof(GameObject))
                return GameObject.all.Where(g => g.activeInHierarchy).ToArray();
            return GameObject.all.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        }

    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        internal bool isAsset;
        private bool selfActive = true;
        private bool wasActive;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            Transform t = new Transform();
            t.gameObject = this;
            components.Add(t);
            wasActive = true;
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return selfActive; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !selfActive) return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        /// <summary>Unity 4's old flag: reads the state in the hierarchy, writes SetActive.</summary>
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            RefreshActive();
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (GameObject go in Subtree()) go.selfActive = state;
            RefreshActive();
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject go in child.gameObject.Subtree())
                    yield return go;
        }

        /// <summary>Runs Awake, OnEnable and OnDisable wherever the state in the hierarchy changed.</summary>
        internal void RefreshActive()
        {
            if (isAsset) return;
            foreach (GameObject go in Subtree().ToArray())
            {
                if (go.destroyed) continue;
                bool now = go.activeInHierarchy;
                if (now == go.wasActive && !now) continue;
                go.wasActive = now;
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b) b.RefreshState();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type) == null) AddComponent(req.m_Type);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
            if (c is Behaviour b && !isAsset) b.RefreshState();
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            return components.FirstOrDefault(c => c is T && !c.destroyed) as T;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T[] GetComponents<T>() where T : class
        {
            return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
        {
            return Subtree().Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public bool CompareTag(string t)
        {
            // A plain string comparison, so a tag that is not defined just gives false here,
            // whereas Unity reports an undefined tag as an error.
            return tag == t;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed)
                        received |= Engine.Call(mb, methodName, value, value != null);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored: each object is messaged with DontRequireReceiver,
            // so a broadcast nobody answers logs nothing here, where Unity logs an error under
            // RequireReceiver.
            foreach (GameObject go in Subtree().ToArray())
                if (go.activeInHierarchy) go.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name)
        {
            // Only an exact name is matched, so a name containing slashes finds nothing here,
            // while Unity's GameObject.Find also accepts a hierarchy path.
            return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        /// <summary>Copies the object and its children with every component's fields; references
        /// into the copied hierarchy point at the copies, as Instantiate does in Unity.</summary>
        internal GameObject Clone()
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(this, null, map, pairs);
            root.name = name + "(Clone)";
            foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
            root.isAsset = false;
            foreach (GameObject go in root.Subtree()) go.isAsset = false;
            // A copy of an asset is made active whatever the asset's own state, whereas Unity's
            // Instantiate keeps the original's active state.
            if (isAsset) root.selfActive = true;
            root.wasActive = false;
            root.RefreshActive();
            return root;
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(src.name);
            copy.isAsset = true;
            copy.selfActive = src.selfActive;
            copy.tag = src.tag;
            copy.layer = src.layer;
            map[src] = copy;
            Transform t = copy.transform;
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            if (parent != null) t.SetParentRaw(parent);
            map[src.transform] = t;
            foreach (Component c in src.components.Skip(1))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                if (cc is MonoBehaviour mb) Engine.behaviours.Add(mb);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, t, map, pairs);
            return copy;
        }

        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type type = src.GetType(); type != null && type != typeof(Component); type = type.BaseType)
            {
                // Every instance field is copied, private and non-serialized ones too, and other
                // references, such as plain class instances or lists holding no engine objects,
                // end up shared with the original; Unity copies only serialized fields and gives
                // the copy its own copies of serializable class values.
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour)) continue;
                    object value = f.GetValue(src);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                    else if (value is IList list && (f.FieldType.IsArray || f.FieldType.IsGenericType) && list.Cast<object>().Any(e => e is Object))
                    {
                        IList copy = f.FieldType.IsArray ? (IList)Array.CreateInstance(f.FieldType.GetElementType(), list.Count) : (IList)Activator.CreateInstance(f.FieldType);
                        for (int i = 0; i < list.Count; i++)
                        {
                            object e = list[i];
                            if (e is Object eo && map.TryGetValue(eo, out Object em)) e = em;
                            if (copy.IsFixedSize) copy[i] = e; else copy.Add(e);
                        }
                        value = copy;
                    }
                    f.SetValue(dst, value);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name
        {
            get { return gameObject != null ? gameObject.name : base.name; }
            set { if (gameObject != null) gameObject.name = value; else base.name = value; }
        }

        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : class { return gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
        public bool CompareTag(string t) { return gameObject.CompareTag(t); }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObject.BroadcastMessage(methodName, parameter, options);
        }

        public Renderer renderer { get { return gameObject.renderer; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public Collider collider { get { return gameObject.collider; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Camera camera { get { return gameObject.camera; } }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool awoken;
        internal bool live;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject != null && !gameObject.isAsset) RefreshState();
            }
        }

        /// <summary>Awake once the object is first active, then OnEnable/OnDisable as the state changes.</summary>
        internal void RefreshState()
        {
            if (destroyed) return;
            if (!awoken && gameObject.activeInHierarchy)
            {
                awoken = true;
                if (this is MonoBehaviour) Engine.Call(this, "Awake", null, false);
            }
            bool shouldLive = isEnabled && gameObject.activeInHierarchy && !destroyed;
            if (shouldLive && !live)
            {
                live = true;
                if (this is MonoBehaviour) Engine.Call(this, "OnEnable", null, false);
            }
            else if (!shouldLive && live)
            {
                live = false;
                if (this is MonoBehaviour mb)
                {
                    Engine.Call(this, "OnDisable", null, false);
                    if (!gameObject.activeInHierarchy) mb.StopAllCoroutines();
                }
            }
        }
    }

    public class ScriptableObject : Object
    {
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
