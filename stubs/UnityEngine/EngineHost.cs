// Stand-in for the Unity player loop. The host (the example program or a test) builds objects,
// registers what each scene name holds, and calls Frame to advance one frame: Start, Update,
// coroutines, Invoke, the frame's deferred work, scene loads and Destroy, in that order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal sealed class SceneData
        {
            public string name;
            public int buildIndex = -1;
            public bool loaded = true;
        }

        sealed class Op
        {
            public AsyncOperation async;
            public Action run;
        }

        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<GameObject> pending = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly List<Action> frameEnd = new List<Action>();
        static readonly List<Op> sceneOps = new List<Op>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> buildOrder = new List<string>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        internal static SceneData DontDestroyScene = new SceneData { name = "DontDestroyOnLoad" };
        static SceneData building;

        /// <summary>Exceptions thrown by scripts the engine called, as Unity logs them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static SceneData TargetScene
        {
            get
            {
                if (building != null) return building;
                if (loaded.Count == 0) loaded.Add(new SceneData { name = "Untitled" });
                return loaded[0];
            }
        }

        /// <summary>Clears every object, scene, preference and recorded call: an empty scene.</summary>
        public static void Reset()
        {
            foreach (GameObject g in all.Where(g => g.transform.parent == null).ToArray()) DestroyNow(g);
            all.Clear(); pending.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            frameEnd.Clear(); sceneOps.Clear(); builders.Clear(); buildOrder.Clear(); loaded.Clear(); Errors.Clear();
            building = null;
            loaded.Add(new SceneData { name = "Test" });
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Input.Reset();
            Random.InitState(1);
            Application.Reset();
            AudioListener.pause = false; AudioListener.volume = 1;
            Social.Reset();
            Gizmos.Reset();
            global::Vibration.calls = 0;
            UnityEngine.Advertisements.Advertisement.Reset();
            UnityEngine.EventSystems.EventSystem.current = null;
        }

        /// <summary>Registers what a scene name holds; its build index is the order of registration.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!builders.ContainsKey(name)) buildOrder.Add(name);
            builders[name] = build;
        }

        internal static string SceneName(int buildIndex) => buildOrder[buildIndex];

        /// <summary>Loads a scene at once, as the player does for the first scene.</summary>
        public static void LoadNow(string name, UnityEngine.SceneManagement.LoadSceneMode mode = UnityEngine.SceneManagement.LoadSceneMode.Single)
        {
            if (mode == UnityEngine.SceneManagement.LoadSceneMode.Single)
            {
                foreach (SceneData s in loaded.ToArray()) DestroyScene(s);
                loaded.Clear();
            }
            var scene = new SceneData { name = name, buildIndex = buildOrder.IndexOf(name) };
            loaded.Add(scene);
            SceneData before = building;
            building = scene;
            try { if (builders.TryGetValue(name, out Action build)) build(); }
            finally { building = before; }
            Flush();
        }

        internal static void DestroyScene(SceneData s)
        {
            foreach (GameObject g in all.Where(g => g.transform.parent == null && g.sceneData == s).ToArray()) DestroyNow(g);
            s.loaded = false;
            loaded.Remove(s);
        }

        internal static void QueueSceneOp(Action run, AsyncOperation async = null) => sceneOps.Add(new Op { run = run, async = async });

        /// <summary>Marks an object tree as a prefab asset: out of the scene until instantiated.</summary>
        public static GameObject Prefab(GameObject g)
        {
            g.isPrefab = true;
            return g;
        }

        /// <summary>Runs an action at the end of the next frame (used by the service stand-ins).</summary>
        public static void NextFrame(Action action) => frameEnd.Add(action);

        internal static void Register(GameObject g, bool fromHost)
        {
            all.Add(g);
            if (fromHost) { g.pending = true; pending.Add(g); }
        }

        internal static IEnumerable<GameObject> LiveObjects() =>
            all.Where(g => !g.destroyed && !g.transform.root.gameObject.isPrefab).ToArray();

        /// <summary>Wakes the objects the host built since the last frame: Awake and OnEnable, in order.</summary>
        public static void Flush()
        {
            GameObject[] batch = pending.ToArray();
            pending.Clear();
            foreach (GameObject g in batch) g.pending = false;
            foreach (GameObject g in batch)
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray()) Awaken(c);
        }

        internal static void Awaken(GameObject root)
        {
            foreach (Transform t in root.transform.SelfAndDescendants())
                if (!t.gameObject.pending && t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.components.ToArray()) Awaken(c);
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.onEnableCalled && mb.gameObject.activeInHierarchy && !mb.destroyed)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Disable(GameObject root)
        {
            foreach (Transform t in root.transform.SelfAndDescendants())
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    StopCoroutines(mb);
                    if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
                }
        }

        /// <summary>Calls a message by name, public or private, as Unity does. False when there is none.</summary>
        internal static bool Call(MonoBehaviour target, string name, object arg = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            if (m == null) return false;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine) StartCoroutine(target, routine);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Console.WriteLine(e.InnerException);
            }
            return true;
        }

        /// <summary>Advances one frame of the given length (scaled by Time.timeScale).</summary>
        public static void Frame(float seconds = 1f / 60f)
        {
            Flush();
            Time.Advance(seconds);
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.awoken && !mb.started && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && !c.owner.destroyed && Ready(c)) Step(c);
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            foreach (var inv in invokes.ToArray())
                if (inv.time <= Time.time + 1e-4f && invokes.Remove(inv) && !inv.owner.destroyed) Call(inv.owner, inv.method);
            Action[] ends = frameEnd.ToArray();
            frameEnd.Clear();
            foreach (Action a in ends) a();
            foreach (Op op in sceneOps.ToArray())
            {
                if (op.async == null || op.async.Step()) { sceneOps.Remove(op); op.run(); if (op.async != null) op.async.Finish(); }
            }
            foreach (var d in destroys.ToArray())
                if (d.time <= Time.time + 1e-4f && destroys.Remove(d)) DestroyNow(d.obj);
            Input.EndFrame();
        }

        /// <summary>Runs frames until the given time has passed.</summary>
        public static void Run(float seconds, float step = 0.1f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += step) Frame(step);
        }

        static MonoBehaviour[] Behaviours() =>
            LiveObjects().Where(g => !g.pending).SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines) if (c.owner == (object)owner) c.done = true;
        }

        static bool Ready(Coroutine c)
        {
            if (Time.frameCount < c.resumeFrame) return false;
            switch (c.waitFor)
            {
                case WaitForSeconds _: return Time.time + 1e-4f >= c.resumeTime;
                case AsyncOperation a: return a.isDone;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Errors.Add(e); Console.WriteLine(e); c.done = true; return; }
                if (!moved) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                // A yielded value that is not a nested enumerator, WaitForSeconds, AsyncOperation
                // or Coroutine resumes on the next frame, so unlike Unity, other kinds of yield
                // instruction get no timing of their own.
                c.waitFor = y;
                c.resumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
                return;
            }
            c.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, Time.time + delay));
        internal static void CancelInvokes(MonoBehaviour owner) => invokes.RemoveAll(i => i.owner == (object)owner);
        internal static bool IsInvoking(MonoBehaviour owner, string method) => invokes.Any(i => i.owner == (object)owner && i.method == method);

        internal static void ScheduleDestroy(Object obj, float delay) => destroys.Add((obj, Time.time + delay));

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                Transform[] tree = g.transform.SelfAndDescendants().ToArray();
                if (g.activeInHierarchy) Disable(g);
                foreach (Transform t in tree)
                    foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                        if (mb.awoken) Call(mb, "OnDestroy");
                g.transform.parent?.children.Remove(g.transform);
                foreach (Transform t in tree)
                {
                    t.gameObject.destroyed = true;
                    foreach (Component c in t.gameObject.components) c.destroyed = true;
                    all.Remove(t.gameObject);
                    pending.Remove(t.gameObject);
                }
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        internal static void MakeRect(GameObject g)
        {
            Transform old = g.transform;
            if (old is RectTransform) return;
            var rt = new RectTransform { go = g, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            if (old.parent != null)
            {
                int i = old.parent.children.IndexOf(old);
                old.parent.children[i] = rt;
                rt.SetParentLink(old.parent);
            }
            foreach (Transform child in old.children) { rt.children.Add(child); child.SetParentLink(rt); }
            g.components[0] = rt;
            g.transform = rt;
        }

        internal static T Clone<T>(T original, out GameObject root) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            root = CloneTree(source, null, map);
            root.name = source.name + "(Clone)";
            root.isPrefab = false;
            root.sceneData = TargetScene;
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToArray()) Remap(c, map);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name, false) { tag = s.tag, layer = s.layer };
            g.SetActiveSilently(s.activeSelf);
            if (s.transform is RectTransform srt)
            {
                MakeRect(g);
                var rt = (RectTransform)g.transform;
                rt.sizeDelta = srt.sizeDelta; rt.offsetMin = srt.offsetMin; rt.offsetMax = srt.offsetMax; rt.anchoredPosition = srt.anchoredPosition;
            }
            g.transform.localPosition = s.transform.localPosition;
            g.transform.localRotation = s.transform.localRotation;
            g.transform.localScale = s.transform.localScale;
            if (parent != null) { parent.children.Add(g.transform); g.transform.SetParentLink(parent); }
            map[s] = g;
            map[s.transform] = g.transform;
            foreach (Component c in s.components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)c.ShallowCopy();
                copy.go = g;
                if (copy is Behaviour b) { b.awoken = b.started = b.onEnableCalled = false; }
                copy.OnCloned();
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in s.transform.children) CloneTree(child.gameObject, g.transform, map);
            return g;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    // References to objects inside the copied tree, alone or in arrays, are
                    // pointed at their copies, as Unity's Instantiate does; fields holding a List
                    // are left as they are, whereas Unity also remaps references kept in
                    // serialized lists.
                    if (v is Object o && map.TryGetValue(o, out Object m)) f.SetValue(c, m);
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) copy.SetValue(me, i);
                        f.SetValue(c, copy);
                    }
                }
        }

        /// <summary>
        /// Fills a component's unset inspector fields of engine, UI and service types with fresh
        /// objects, as a wired scene file has them. Arrays get four fresh entries. The fresh objects
        /// are roots of the scene, or children of the given transform.
        /// </summary>
        public static T Wire<T>(T component, Transform under = null) where T : Component
        {
            for (Type t = component.GetType(); t != null && t.Assembly != typeof(EngineHost).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetCustomAttribute<HideInInspector>() != null) continue;
                    if (f.GetValue(component) != null) continue;
                    Type ft = f.FieldType;
                    string label = component.GetType().Name + "." + f.Name;
                    if (ft.IsArray && Wireable(ft.GetElementType()))
                    {
                        Array a = Array.CreateInstance(ft.GetElementType(), 4);
                        for (int i = 0; i < 4; i++) a.SetValue(Fresh(ft.GetElementType(), label + i, under), i);
                        f.SetValue(component, a);
                    }
                    else if (Wireable(ft)) f.SetValue(component, Fresh(ft, label, under));
                }
            return component;
        }

        static bool Wireable(Type t) =>
            typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(EngineHost).Assembly && !t.IsAbstract && t != typeof(Object)
            && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);

        static object Fresh(Type t, string name, Transform under)
        {
            if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
            {
                var asset = (Object)Activator.CreateInstance(t, true);
                asset.name = name;
                return asset;
            }
            var g = new GameObject(name);
            if (under != null) g.transform.SetParent(under, false);
            if (t == typeof(GameObject)) return g;
            return g.AddComponent(t);
        }
    }
}
