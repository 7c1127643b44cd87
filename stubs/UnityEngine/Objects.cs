// Stand-in for Unity (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform,
// ScriptableObject): the object model the game's scripts run on, driven by PlayerLoop.
// - A destroyed Object compares equal to null (Unity's fake null); Destroy happens at the end of the frame.
// - Every GameObject's transform is a RectTransform (so GetComponent<RectTransform>() works on UI and placeholders alike).
// - Messages (Awake, OnEnable, Start, Update, ...) are found by name by reflection, as Unity does; an exception in one is logged.
// - Serialized fields: when a component is added, each null field that Unity would serialize (public, or
//   [SerializeField]; not [Inject]) gets: a GameObject/concrete Component type -> a placeholder child GameObject named
//   after the field, holding that component (not for Zenject's contexts and installers: the host wires them); an array
//   or List<> -> an empty one; a [Serializable] class -> a new instance. Placeholders are ordinary active objects
//   (their messages run). The fields of placeholders and of the new [Serializable] instances are filled the same way,
//   FillDepth (1) level(s) below the component the code added, so that recursion ends. To set fields before Awake, as
//   a scene file would, add the components to an inactive GameObject and activate it afterwards.
// - Instantiate deep-copies a GameObject, its children and their components: serialized fields are copied (arrays,
//   lists and [Serializable] classes copied deeply), references to objects inside the copied tree point to the copies;
//   other fields keep the values of the component's constructor, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string nameField;
        public virtual string name { get => nameField; set => nameField = value; }
        internal bool destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, null) || a.destroyed ? ReferenceEquals(b, null) || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";
        internal virtual void DestroyNow() => destroyed = true;

        public static void Destroy(Object o) => Destroy(o, 0);
        public static void Destroy(Object o, float t) { if (o) PlayerLoop.destroyQueue.Add((o, Time.time + t)); }
        public static void DestroyImmediate(Object o) { if (o) o.DestroyNow(); }
        // The handlers whose target is not a destroyed Object (the SDK stand-ins drop the others when the game inits them again).
        internal static T Live<T>(T handlers) where T : Delegate
        {
            Delegate live = null;
            foreach (var d in handlers?.GetInvocationList() ?? new Delegate[0])
                if (!(d.Target is Object o) || o) live = Delegate.Combine(live, d);
            return (T)live;
        }
        public static void DontDestroyOnLoad(Object o)
        {
            var go = o as GameObject ?? (o as Component)?.gameObject;
            if (go) go.transform.root.gameObject.sceneData = SceneManager.dontDestroyOnLoad;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Clone(original, parent, instantiateInWorldSpace);

        static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                SerializedFields.CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            var made = new List<GameObject>();
            var root = CloneTree(srcGo, map, made);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) SerializedFields.CopyFields(c, (Component)pair.Value, map);
            root.name = srcGo.name + "(Clone)";
            var t = root.transform; var st = srcGo.transform;
            foreach (var go in made) { go.asset = false; PlayerLoop.objects.Add(go); }
            root.sceneData = SceneManager.activeScene;
            if (parent != null)
            {
                t.Attach(parent);
                if (worldStays) { t.position = st.position; t.rotation = st.rotation; }
            }
            else { t.localPosition = st.position; t.localRotation = st.rotation; }
            PlayerLoop.Refresh(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<GameObject> made)
        {
            var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
            go.activeSelf = src.activeSelf;
            made.Add(go);
            map[src] = go; map[src.transform] = go.transform;
            var s = (RectTransform)src.transform; var d = (RectTransform)go.transform;
            d.localPosition = s.localPosition; d.localRotation = s.localRotation; d.localScale = s.localScale;
            d.sizeDelta = s.sizeDelta; d.anchoredPosition = s.anchoredPosition;
            foreach (var c in src.components)
                if (!(c is Transform))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.gameObject = go;
                    if (copy is Behaviour b) b.enabledField = ((Behaviour)c).enabledField;
                    go.components.Add(copy);
                    if (copy is MonoBehaviour m) PlayerLoop.behaviours.Add(m);
                    map[c] = copy;
                }
            foreach (var child in s.children.ToArray()) CloneTree(child.gameObject, map, made).transform.Attach(d);
            return go;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) => PlayerLoop.objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.Cast<Object>().Prepend(g)).Where(type.IsInstanceOfType).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool live, asset;
        internal SceneManager.SceneData sceneData;

        public GameObject(string name, params Type[] components) : this(name, Resources.buildingAsset)
        {
            if (!asset) { PlayerLoop.objects.Add(this); sceneData = SceneManager.activeScene; PlayerLoop.Refresh(this); }
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name; this.asset = asset;
            components.Add(new RectTransform { gameObject = this });
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool CompareTag(string t) => tag == t;
        public Scene scene => new Scene(transform.root.gameObject.sceneData);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            PlayerLoop.Refresh(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type t) => components.FirstOrDefault(t.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.GetComponent<T>() is T c && c != null) return c;
            return default;
        }
        IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var c in transform.children.ToArray())
                foreach (var g in c.gameObject.Tree(includeInactive)) yield return g;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => AddComponent(type, 0);
        internal Component AddComponent(Type type, int depth)
        {
            if (typeof(RectTransform) == type || typeof(Transform) == type) return transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in r.types) if (GetComponent(t) == null) AddComponent(t, depth);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m) PlayerLoop.behaviours.Add(m);
            SerializedFields.Fill(c, this, depth);
            if (live && c is MonoBehaviour b) { b.Awaken(); if (b.enabled && !b.destroyed) b.Send("OnEnable"); }
            return c;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var r in PlayerLoop.objects.Where(g => g.transform.parent == null && g.name == parts[0]))
                {
                    var t = parts.Length > 1 ? r.transform.Find(parts[1]) : r.transform;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return PlayerLoop.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value)
        {
            var sent = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                sent |= value != null && b.Send(methodName, value) || b.Send(methodName);
            if (!sent) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            var t = transform;
            foreach (var child in t.children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in components.ToArray()) if (!(c is Transform)) c.DestroyNow();
            t.Attach(null);
            PlayerLoop.objects.Remove(this);
            t.destroyed = true; destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        internal override void DestroyNow()
        {
            if (destroyed) return;
            gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (this is MonoBehaviour m && m.awoken && gameObject.live) m.Send(value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal void Awaken()
        {
            if (awoken) return;
            awoken = true;
            Send("Awake");
        }

        MethodInfo Method(string name, int argc)
        {
            var key = (GetType(), name, argc);
            if (!methods.TryGetValue(key, out var mi))
            {
                for (var t = GetType(); mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
                methods[key] = mi;
            }
            return mi;
        }

        internal bool Send(string message, params object[] args)
        {
            var mi = Method(message, args.Length);
            if (mi == null) return false;
            try
            {
                if (mi.Invoke(this, args) is IEnumerator routine) StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (awoken && enabled && gameObject.live) Send("OnDisable");
            if (awoken) Send("OnDestroy");
            StopAllCoroutines();
            PlayerLoop.behaviours.Remove(this);
            base.DestroyNow();
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var args = value == null ? new object[0] : new[] { value };
            return StartCoroutine((IEnumerator)Method(methodName, args.Length).Invoke(this, args));
        }
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            PlayerLoop.routines.Add(c);
            c.Resume();
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() { foreach (var c in PlayerLoop.routines) if (c.owner == this) c.done = true; }

    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }
}
