// Stand-in for the game engine's object model and frame loop (UnityEngine 3.x scripting API):
// objects, game objects, components, behaviours, messages, coroutines, timers and scenes.
// It is not the engine: it runs the scripts' messages in the engine's order so the game can run
// under the host example (host/), which builds the scenes and drives Engine.Step().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public readonly Type type; public RequireComponent(Type t) { type = t; } }
    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        string objName = "";
        internal bool destroyed;
        public virtual string name { get { return objName; } set { objName = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : (o == null && !this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            Engine.pendingDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation);
        }

        internal virtual Object CloneAsset() { return (Object)MemberwiseClone(); }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => type.IsInstanceOfType(c) && c).Cast<Object>().ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public Renderer renderer { get { return go.renderer; } }
        public AudioSource audio { get { return go.audio; } }
        public GUITexture guiTexture { get { return go.guiTexture; } }
        public Animation animation { get { return go.animation; } }
        public Camera camera { get { return go.camera; } }
        public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }

        public Component GetComponent(Type t) { return go.GetComponent(t); }
        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        /// <summary>
        /// Switching enabled sends no OnEnable or OnDisable in this stub, unlike Unity, which calls
        /// them when a behaviour on an active object is turned on or off. Here the flag only keeps
        /// Engine.Step from calling Start, Update, LateUpdate, OnPreCull and OnGUI on it, while
        /// messages, invokes and coroutines still reach it.
        /// </summary>
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float waitUntil = -1f;
        internal Coroutine waitFor;
        internal WWW waitWww;
        internal bool done;
        internal string methodName;

        // Runs the routine until its next yield; false when it has finished.
        internal void Advance()
        {
            while (stack.Count > 0 && !done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                // as the engine does: an exception ends the coroutine and is logged
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!moved) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is WaitForSeconds w) { waitUntil = Time.time + w.seconds; return; }
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                if (y is Coroutine c) { if (!c.done) { waitFor = c; return; } continue; }
                if (y is WWW www) { if (!www.isDone) { waitWww = www; return; } continue; }
                return;
            }
            done = true;
        }

        internal bool Ready()
        {
            if (waitUntil >= 0 && Time.time < waitUntil - 1e-5f) return false;
            if (waitFor != null && !waitFor.done) return false;
            if (waitWww != null && !waitWww.isDone) return false;
            waitUntil = -1; waitFor = null; waitWww = null;
            return true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> routines = new List<Coroutine>();
        internal List<KeyValuePair<float, string>> invokes = new List<KeyValuePair<float, string>>();
        internal bool awoken, started;
        internal int guiDepth;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this };
            c.stack.Push(routine);
            routines.Add(c);
            c.Advance();
            return c;
        }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            // A name that matches no method leaves m null, and the next line then throws a
            // NullReferenceException in this stub, where Unity logs that the coroutine couldn't be
            // started and goes on.
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            object r = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            Coroutine c = StartCoroutine((IEnumerator)r);
            c.methodName = methodName;
            return c;
        }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in routines.Where(r => r.methodName == methodName)) c.done = true;
        }
        public void StopAllCoroutines() { foreach (Coroutine c in routines) c.done = true; }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<float, string>(Time.time + time, methodName));
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool keepOnLoad;
        internal bool asset;   // a prefab or bundle asset: not in any scene
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            AddInternal(new Transform());
            Engine.objects.Add(this);
            foreach (Type t in types) AddComponent(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public GameObject gameObject { get { return this; } }

        public bool active
        {
            get { return activeSelf && !destroyed; }
            set
            {
                bool was = activeInHierarchy;
                activeSelf = value;
                if (was != activeInHierarchy) Engine.ActivationChanged(this);
            }
        }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentRaw)
                    if (!t.gameObject.activeSelf || t.gameObject.destroyed || t.gameObject.asset) return false;
                return true;
            }
        }
        public void SetActiveRecursively(bool state)
        {
            foreach (GameObject g in Hierarchy()) g.activeSelf = state;
            Engine.ActivationChanged(this);
        }
        // this object and all its descendants, depth first
        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject g in child.gameObject.Hierarchy()) yield return g;
        }

        public Component AddComponent(Type t)
        {
            foreach (RequireComponent req in t.GetCustomAttributes<RequireComponent>(true))
                if (!GetComponent(req.type)) AddComponent(req.type);
            Component c = (Component)Activator.CreateInstance(t);
            Engine.ApplySerializerDefaults(c);
            AddInternal(c);
            Engine.ComponentAdded(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        internal void AddInternal(Component c) { c.go = this; components.Add(c); }

        public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c) && c); }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type t) { return components.Where(c => t.IsInstanceOfType(c) && c).ToArray(); }
        /// <summary>
        /// Components on inactive objects of the hierarchy are included in this stub, unlike Unity,
        /// whose GetComponentsInChildren(Type) leaves out inactive game objects by default.
        /// Destroyed components are still left out by GetComponents.
        /// </summary>
        public Component[] GetComponentsInChildren(Type t)
        {
            return Hierarchy().SelectMany(g => g.GetComponents(t)).ToArray();
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject root in Engine.objects.Where(g => g.transform.parentRaw == null && g.name == parts[0] && g.activeInHierarchy).ToList())
                {
                    Transform t = root.transform;
                    for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public void SendMessage(string m, object v, SendMessageOptions o)
        {
            if (!Engine.Send(new[] { this }, m, v) && o == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + m + " has no receiver!");
        }
        public void BroadcastMessage(string m) { BroadcastMessage(m, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string m, object v) { BroadcastMessage(m, v, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string m, SendMessageOptions o) { BroadcastMessage(m, null, o); }
        public void BroadcastMessage(string m, object v, SendMessageOptions o)
        {
            // A SendMessageOptions value passed as the argument is taken as the options in this
            // stub, and no argument is sent. Unity instead passes it on to the receivers as the
            // message's argument.
            if (v is SendMessageOptions so) { o = so; v = null; }
            if (!Engine.Send(Hierarchy().Where(g => g.activeInHierarchy), m, v) && o == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + m + " has no receiver!");
        }
    }

    // The hierarchy half of Transform; its maths half (positions, rotations, matrices) is in Space.cs.
    public partial class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentT;
        internal Transform parentRaw { get { return parentT; } }
        // links a parent without changing the local pose (scene building and copies)
        internal void SetParentRaw(Transform p)
        {
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
        }
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    /// <summary>
    /// The stand-in's engine room: the live objects, the scenes the host registers, and the frame
    /// loop the host calls once a frame (Step), at a fixed 30 frames a second of game time.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static HashSet<Animation> animations = new HashSet<Animation>();
        internal static List<KeyValuePair<float, Object>> pendingDestroys = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<string, KeyValuePair<int, Action>> scenes = new Dictionary<string, KeyValuePair<int, Action>>();
        static List<Component> pendingAwake;
        static string pendingLevel;
        static bool pendingAdditive;
        public static bool quitRequested;

        public static void RegisterScene(string name, int index, Action build)
        {
            scenes[name] = new KeyValuePair<int, Action>(index, build);
        }
        /// <summary>A game object kept out of every scene, as a prefab or bundle asset is; Instantiate copies it in.</summary>
        public static GameObject CreatePrefab(string name)
        {
            GameObject g = new GameObject(name) { asset = true };
            objects.Remove(g);
            return g;
        }
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => g); } }

        internal static void RequestLoad(string name, bool additive)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
            pendingLevel = name;
            pendingAdditive = additive;
        }
        internal static string SceneName(int index)
        {
            return scenes.FirstOrDefault(s => s.Value.Key == index).Key;
        }

        /// <summary>Loads a scene now (the host's first scene, and the end-of-frame load).</summary>
        public static void LoadScene(string name, bool additive = false)
        {
            KeyValuePair<int, Action> scene = scenes[name];
            if (!additive)
                foreach (GameObject g in objects.ToList())
                    if (!g.transform.root.gameObject.keepOnLoad) DestroyNow(g);
            Application.loadedLevelName = name;
            if (!additive) Application.loadedLevel = scene.Key;
            BuildScene(scene.Value);
            if (!additive)
                Send(objects.Where(g => g.activeInHierarchy).ToList(), "OnLevelWasLoaded", scene.Key);
        }

        /// <summary>Runs a builder with Awake held back until every object of it stands.</summary>
        public static void BuildScene(Action build)
        {
            List<Component> outer = pendingAwake;
            pendingAwake = new List<Component>();
            try { build(); }
            finally
            {
                List<Component> list = pendingAwake;
                pendingAwake = outer;
                foreach (Component c in list) TryAwake(c);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (pendingAwake != null) pendingAwake.Add(c);
            else TryAwake(c);
        }

        static void TryAwake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.awoken || !c || !c.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        internal static void ActivationChanged(GameObject g)
        {
            foreach (GameObject h in g.Hierarchy())
                foreach (MonoBehaviour mb in h.components.OfType<MonoBehaviour>().ToList())
                {
                    if (h.activeInHierarchy) TryAwake(mb);
                    else mb.StopAllCoroutines();
                }
        }

        /// <summary>
        /// In this stub, destroying sends no OnDisable or OnDestroy to the behaviours it removes,
        /// unlike Unity, which calls OnDestroy on destroyed scripts whose object had been active.
        /// Here coroutines are stopped and the objects leave Engine.objects, so from then on they
        /// compare equal to null.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                foreach (GameObject h in g.Hierarchy().ToList())
                {
                    foreach (Component c in h.components) { c.destroyed = true; (c as MonoBehaviour)?.StopAllCoroutines(); }
                    h.destroyed = true;
                    objects.Remove(h);
                }
                g.transform.SetParentRaw(null);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                (c as MonoBehaviour)?.StopAllCoroutines();
            }
            else obj.destroyed = true;
        }

        // Instantiate: copies a game object's hierarchy with its components' field values; references
        // inside the copied hierarchy point at the copies, as the engine does.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original.CloneAsset();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = null;
            BuildScene(() =>
            {
                copy = CopyTree(src, null, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform))
                        CopyFields(from, (Component)pair.Value, map);
                copy.name = src.name + "(Clone)";
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            });
            return original is Component oc ? map[oc] : copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            // The root copy of a prefab is made active even when the prefab's activeSelf is false,
            // unlike Unity, which gives the instance the prefab's own active state. Below the
            // root, and for scene objects, activeSelf is copied as it is.
            GameObject g = new GameObject(src.name) { layer = src.layer, tag = src.tag, activeSelf = src.activeSelf || src.asset && parent == null };
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.SetParentRaw(parent);
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                g.AddInternal(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children.ToList())
                CopyTree(child.gameObject, g.transform, map);
            foreach (Component c in g.components.Skip(1)) pendingAwake.Add(c);
            return g;
        }

        /// <summary>
        /// In this stub, every instance field from the component's type up to Component is copied,
        /// private and NonSerialized ones included, apart from the scheduling fields skipped below.
        /// Unity's Instantiate copies only what its serializer keeps and deep-copies plain
        /// serializable objects and lists. Here, references into the copied tree are remapped to
        /// the copies, and arrays are cloned with their Object entries remapped. Other lists and
        /// plain class instances stay shared with the original.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "routines" || f.Name == "invokes" || f.Name == "awoken" || f.Name == "started") continue;
                    object v = f.GetValue(from);
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
                    else if (v is Array a && !(v is Object))
                    {
                        Array na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++)
                            if (na.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) na.SetValue(me, i);
                        v = na;
                    }
                    f.SetValue(to, v);
                }
        }

        // The engine's serializer gives an empty inspector slot a value: "" for strings, an empty
        // array for arrays, a new instance for serializable plain classes. Object references stay null.
        internal static void ApplySerializerDefaults(Component c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
                    Type ft = f.FieldType;
                    if (f.GetValue(c) is string[] strings)
                        for (int i = 0; i < strings.Length; i++) strings[i] = strings[i] ?? "";
                    // saved entries of a plain class come back made, without a constructor if it has none
                    else if (f.GetValue(c) is Array items && Serialized(ft.GetElementType(), false))
                        for (int i = 0; i < items.Length; i++)
                            if (items.GetValue(i) == null)
                                items.SetValue(ft.GetElementType().GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(ft.GetElementType())
                                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(ft.GetElementType()), i);
                    if (f.GetValue(c) != null) continue;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (Serialized(ft)) f.SetValue(c, Activator.CreateInstance(ft));
                }
        }
        // a plain [Serializable] class the serializer makes an instance of
        static bool Serialized(Type t, bool needsCtor = true)
        {
            return !typeof(Object).IsAssignableFrom(t) && t.IsClass && t.GetCustomAttribute<SerializableAttribute>() != null
                && (!needsCtor || t.GetConstructor(Type.EmptyTypes) != null);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methodCache.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type b = t; b != null && m == null; b = b.BaseType)
                m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methodCache[(t, name)] = m;
        }

        // Calls a message on a behaviour; a method returning IEnumerator starts as a coroutine.
        internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            object[] args = null;
            if (m.GetParameters().Length == 1)
            {
                Type pt = m.GetParameters()[0].ParameterType;
                args = new[] { arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible ? Convert.ChangeType(arg, pt) : arg };
                if (args[0] == null && pt.IsValueType) args[0] = Activator.CreateInstance(pt);
            }
            object r;
            try { r = m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
            if (r is IEnumerator e2) mb.StartCoroutine(e2);
            return true;
        }

        internal static bool Send(IEnumerable<GameObject> targets, string message, object arg)
        {
            bool any = false;
            foreach (GameObject g in targets.ToList())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (mb) any |= Call(mb, message, arg, true);
            return any;
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return objects.ToList().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(mb => mb && mb.enabled);
        }

        /// <summary>Sends a message to every active behaviour (OnApplicationPause, OnApplicationQuit).</summary>
        public static void SendToAll(string message, object arg = null)
        {
            Send(objects.Where(g => g.activeInHierarchy).ToList(), message, arg);
        }

        /// <summary>One frame: input, Start, Update, timers, coroutines, LateUpdate, OnPreCull, OnGUI,
        /// then destroys and a level load.</summary>
        public static void Step()
        {
            Time.Advance();
            Input.BeginFrame();
            foreach (MonoBehaviour mb in Live())
                if (!mb.started) { mb.started = true; Call(mb, "Start"); }
            // Physics steps once per frame by the frame's delta, and no FixedUpdate is ever sent
            // in this stub, unlike Unity, which steps physics on a fixed timestep and calls
            // FixedUpdate before each step.
            Rigidbody.Simulate(Time.deltaTime);
            foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "Update");
            foreach (Animation a in animations.ToList())
            {
                if (!a || !a.isPlaying) { animations.Remove(a); continue; }
                if (a.enabled && a.gameObject.activeInHierarchy) a.Tick(Time.deltaTime);
            }
            foreach (MonoBehaviour mb in objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()))
            {
                List<KeyValuePair<float, string>> due = mb.invokes.Where(i => i.Key <= Time.time + 1e-5f).ToList();
                foreach (KeyValuePair<float, string> i in due)
                {
                    mb.invokes.Remove(i);
                    if (mb && mb.gameObject.activeInHierarchy) Call(mb, i.Value);
                }
            }
            foreach (MonoBehaviour mb in objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()))
            {
                foreach (Coroutine c in mb.routines.ToList())
                    if (!c.done && mb && c.Ready()) c.Advance();
                mb.routines.RemoveAll(c => c.done);
            }
            foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "LateUpdate");
            foreach (MonoBehaviour mb in Live()) if (mb.camera) Call(mb, "OnPreCull");
            GUI.RunFrame(Live().Where(mb => mb.started && FindMethod(mb.GetType(), "OnGUI") != null).ToList());
            foreach (KeyValuePair<float, Object> d in pendingDestroys.Where(d => d.Key <= Time.time + 1e-5f).ToList())
            {
                pendingDestroys.Remove(d);
                DestroyNow(d.Value);
            }
            Input.EndFrame();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level, pendingAdditive);
            }
        }

        /// <summary>Forgets every object and scene state (each test starts afresh).</summary>
        public static void Reset()
        {
            objects.Clear(); pendingDestroys.Clear(); animations.Clear(); scenes.Clear(); methodCache.Clear();
            pendingLevel = null; quitRequested = false;
            Time.Reset(); Input.Reset(); GUI.Reset();
        }
    }
}
