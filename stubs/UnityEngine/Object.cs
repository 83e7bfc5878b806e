// Plain stand-in for the Unity engine (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour):
// it keeps objects, components and their life cycle; it renders, plays and simulates nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public virtual string name
        {
            // Still returns the name after destruction; Unity throws a MissingReferenceException
            // when a destroyed object is used this way.
            get { return _name; }
            set { _name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj != null)
            {
                EngineLoop.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject go)
            {
                go.DestroyNow();
            }
            else if (obj is Component c && !(obj is Transform))
            {
                c.DestroyNow();
            }
            else if ((object)obj != null)
            {
                // A Transform also ends here and is only flagged as destroyed while its object
                // lives on; Unity instead refuses and logs an error.
                obj.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null)
            {
                // Marks the root even when called on a child; Unity only honours root objects and
                // logs a warning for the others.
                go.transform.root.gameObject.keptOnLoad = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformField;
        internal bool keptOnLoad;
        bool _activeSelf = true;
        string _tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transformField = new Transform();
            transformField.go = this;
            components.Add(transformField);
            EngineLoop.objects.Add(this);
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transformField = rect ? new RectTransform() : new Transform();
            transformField.go = this;
            components.Add(transformField);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return transformField; }
        }

        /// <summary>
        /// Any number is stored; Unity accepts only layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return _tag; }
            // Any string is accepted; Unity throws when the tag is not defined in the project.
            set { _tag = value; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                return _activeSelf && !destroyed && (transformField.parentField == null || transformField.parentField.gameObject.activeInHierarchy);
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value || destroyed)
            {
                return;
            }
            List<KeyValuePair<GameObject, bool>> before = ActivityOfSubtree();
            _activeSelf = value;
            ApplyActivity(before);
        }

        internal List<KeyValuePair<GameObject, bool>> ActivityOfSubtree()
        {
            List<KeyValuePair<GameObject, bool>> list = new List<KeyValuePair<GameObject, bool>>();
            CollectActivity(this, list);
            return list;
        }

        static void CollectActivity(GameObject go, List<KeyValuePair<GameObject, bool>> list)
        {
            list.Add(new KeyValuePair<GameObject, bool>(go, go.activeInHierarchy));
            foreach (Transform child in go.transformField.children)
            {
                CollectActivity(child.gameObject, list);
            }
        }

        internal static void ApplyActivity(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (KeyValuePair<GameObject, bool> pair in before)
            {
                GameObject go = pair.Key;
                bool now = go.activeInHierarchy;
                if (now == pair.Value || go.destroyed)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed)
                    {
                        continue;
                    }
                    if (now && go.activeInHierarchy)
                    {
                        mb.Wake();
                    }
                    else if (!now && mb.awoken && mb.enabled)
                    {
                        EngineLoop.StopCoroutines(mb);
                        EngineLoop.Send(mb, "OnDisable");
                    }
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(transformField is RectTransform))
                {
                    transformField.ReplaceWith(new RectTransform());
                }
                return transformField;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
            {
                mb.Wake();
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

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transformField.children)
            {
                CollectInChildren(child.gameObject, includeInactive, list);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformField; t != null; t = t.parentField)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    T found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            // Compares whole names only; Unity also reads a name containing '/' as a path through
            // the hierarchy.
            foreach (GameObject go in EngineLoop.objects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        internal void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    mb.Unwake(wasActive);
                }
            }
            foreach (Transform child in transformField.children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            if (transformField.parentField != null)
            {
                transformField.parentField.children.Remove(transformField);
                transformField.parentField = null;
            }
            destroyed = true;
            EngineLoop.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transformField; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return go.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return go.GetComponentsInChildren<T>(false);
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>();
        }

        internal void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            if (this is MonoBehaviour mb)
            {
                mb.Unwake(go.activeInHierarchy);
            }
            go.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (this is MonoBehaviour mb && mb.awoken && !destroyed && go.activeInHierarchy)
                {
                    EngineLoop.Send(mb, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                EngineLoop.Send(this, "Awake");
            }
            if (enabled && !destroyed && go.activeInHierarchy)
            {
                EngineLoop.Send(this, "OnEnable");
            }
        }

        internal void Unwake(bool wasActive)
        {
            EngineLoop.StopCoroutines(this);
            EngineLoop.invokes.RemoveAll(i => i.owner == this);
            if (awoken && enabled && wasActive)
            {
                EngineLoop.Send(this, "OnDisable");
            }
            if (awoken)
            {
                EngineLoop.Send(this, "OnDestroy");
            }
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, due = Time.time + time });
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(co);
            co.Step();
            return co;
        }
    }
}
