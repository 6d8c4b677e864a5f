// Stand-in for the Unity player's runtime: the object registry, the lifecycle messages (Awake,
// OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), the fixed-step frame
// loop, coroutines, Invoke, the end-of-frame Destroy, scene loading through builders registered
// by name, Instantiate, and the synchronization context on which async methods continue.
// Engine itself is not a Unity API: it is what the host program (and the tests) drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The simulated length of one frame, in seconds of unscaled time.</summary>
        public static float frameStep = 1f / 60f;

        private static List<(string name, Action build)> s_SceneBuilders = new List<(string, Action)>();
        private static List<GameObject> s_GameObjects = new List<GameObject>();
        private static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        private static List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static List<(Object obj, double time)> s_DelayedDestroys = new List<(Object, double)>();
        private static List<Object> s_PendingDestroys = new List<Object>();
        private static List<SceneRequest> s_SceneRequests = new List<SceneRequest>();
        private static Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        private static List<SceneData> s_LoadedScenes = new List<SceneData>();
        private static SceneData s_ActiveScene = new SceneData("Untitled", -1);
        private static SceneData s_DontDestroyScene = new SceneData("DontDestroyOnLoad", -1);
        private static SceneData s_BuildingScene;
        private static int s_Deferring;
        private static int s_AssetMode;
        private static double s_FixedAccumulator;
        private static UnitySynchronizationContext s_Context = new UnitySynchronizationContext();

        private sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public double time;
            public float repeat;
        }

        private sealed class SceneRequest
        {
            public int index;
            public LoadSceneMode mode;
            public AsyncOperation operation;
        }

        #region Host interface

        /// <summary>Registers a scene under its name, in build order; its builder creates the scene's objects.</summary>
        public static void AddScene(string name, Action build) => s_SceneBuilders.Add((name, build));

        internal static int SceneIndex(string name) => s_SceneBuilders.FindIndex(s => s.name == name);

        internal static string SceneName(int index) => index >= 0 && index < s_SceneBuilders.Count ? s_SceneBuilders[index].name : null;

        /// <summary>
        /// Builds a prefab or another asset: the objects created by <paramref name="build"/> belong to no
        /// scene and get no lifecycle; Instantiate makes live copies of them.
        /// </summary>
        public static T Asset<T>(Func<T> build)
        {
            s_AssetMode++;
            try { return build(); }
            finally { s_AssetMode--; }
        }

        /// <summary>
        /// Enters play mode afresh, as the Unity editor does with a domain reload: every object is
        /// dropped, the static fields of the engine, its packages and the given game assemblies are
        /// set back to their initial values, and PlayerPrefs are read again from
        /// Application.persistentDataPath.
        /// </summary>
        public static void Reset(params Assembly[] gameAssemblies)
        {
            foreach (Assembly assembly in gameAssemblies.Prepend(typeof(Engine).Assembly).Distinct())
                ResetStatics(assembly);
            SynchronizationContext.SetSynchronizationContext(s_Context);
        }

        private static void ResetStatics(Assembly assembly)
        {
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            types = types.Where(t => !t.ContainsGenericParameters).ToArray();
            foreach (Type t in types)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly)
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            foreach (Type t in types)
                if (t.TypeInitializer != null) RerunTypeInitializer(t);
        }

        /// <summary>
        /// Runs a static constructor again (reflection's Invoke does not once it has run). Static
        /// state that must come back fresh is kept in fields that are not readonly, since the JIT may
        /// fold readonly ones into compiled code.
        /// </summary>
        private static void RerunTypeInitializer(Type t)
        {
            var method = new DynamicMethod("reset_" + t.Name, null, Type.EmptyTypes, t.Module, true);
            ILGenerator il = method.GetILGenerator();
            il.Emit(OpCodes.Call, t.TypeInitializer);
            il.Emit(OpCodes.Ret);
            ((Action)method.CreateDelegate(typeof(Action)))();
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            SynchronizationContext.SetSynchronizationContext(s_Context);
            // Each frame advances unscaled time by the fixed frameStep, whatever real time has
            // passed, whereas Unity measures the real time between frames; so a run of N frames
            // always covers N times frameStep seconds.
            Time.BeginFrame(frameStep);
            Input.BeginFrame();

            ProcessSceneRequests();
            RunStarts();

            s_FixedAccumulator += Time.deltaTime;
            while (s_FixedAccumulator >= Time.fixedDeltaTime - 1e-9)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedTimeStep = true;
                CallAll("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                ResumeCoroutines(CoroutinePhase.FixedUpdate);
                Time.inFixedTimeStep = false;
            }

            CallAll("Update");
            RunInvokes();
            ResumeCoroutines(CoroutinePhase.Update);
            s_Context.Pump();
            Animator.TickAll();
            CallAll("LateUpdate");
            ResumeCoroutines(CoroutinePhase.EndOfFrame);

            for (int i = s_DelayedDestroys.Count - 1; i >= 0; i--)
                if (s_DelayedDestroys[i].time <= Time.timeAsDouble)
                {
                    ScheduleDestroy(s_DelayedDestroys[i].obj, 0);
                    s_DelayedDestroys.RemoveAt(i);
                }
            while (s_PendingDestroys.Count > 0)
            {
                Object o = s_PendingDestroys[0];
                s_PendingDestroys.RemoveAt(0);
                DestroyNow(o);
            }
            PlayerPrefs.Flush();
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / frameStep));
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Runs frames until the condition holds or the seconds of unscaled time are over; returns whether it holds.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            double end = Time.unscaledTimeAsDouble + seconds;
            while (!condition())
            {
                if (Time.unscaledTimeAsDouble >= end) return false;
                Step();
            }
            return true;
        }

        /// <summary>Every live GameObject of the loaded scenes, the persistent ones included, in creation order.</summary>
        public static IEnumerable<GameObject> LoadedGameObjects() =>
            s_GameObjects.Where(g => Object.IsAlive(g) && g.m_Scene != null).ToList();

        internal static IEnumerable<GameObject> LoadedRoots() => LoadedGameObjects().Where(g => g.transform.parent == null);

        #endregion

        #region Registry

        internal static SceneData ActiveScene => s_ActiveScene;

        internal static SceneData SceneForNewObject() => s_AssetMode > 0 ? null : s_BuildingScene ?? EnsureActiveScene();

        private static SceneData EnsureActiveScene()
        {
            if (!s_LoadedScenes.Contains(s_ActiveScene)) s_LoadedScenes.Add(s_ActiveScene);
            return s_ActiveScene;
        }

        internal static void Register(GameObject go) => s_GameObjects.Add(go);

        internal static int RootIndex(Transform t) =>
            s_GameObjects.Where(g => Object.IsAlive(g) && g.m_Scene == t.gameObject.m_Scene && g.transform.parent == null).ToList().IndexOf(t.gameObject);

        internal static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            c.m_Alive = true;
            go.m_Components.Add(c);
            if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
        }

        internal static void ReplaceTransform(GameObject go, Transform t)
        {
            Transform old = go.transform;
            t.m_GameObject = go;
            t.m_Alive = true;
            t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
            t.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = t;
            foreach (Transform c in old.m_Children) { c.m_Parent = t; t.m_Children.Add(c); }
            old.m_Children.Clear();
            old.m_Alive = false;
            go.m_Components[go.m_Components.IndexOf(old)] = t;
            go.SetTransform(t);
        }

        internal static IEnumerable<Transform> Hierarchy(Transform root)
        {
            yield return root;
            foreach (Transform c in root.m_Children.ToList())
                foreach (Transform t in Hierarchy(c)) yield return t;
        }

        internal static IEnumerable<Component> ComponentsInChildren(GameObject go, Type type, bool includeInactive)
        {
            foreach (Transform t in Hierarchy(go.transform))
            {
                GameObject g = t.gameObject;
                if (!includeInactive && !g.activeInHierarchy) continue;
                foreach (Component c in g.m_Components.ToList())
                    if (Object.IsAlive(c) && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject g in LoadedGameObjects())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) { yield return g; continue; }
                foreach (Component c in g.m_Components.ToList())
                    if (Object.IsAlive(c) && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static void OnParentChanged(Transform t)
        {
            if (t.m_Parent == null) return;
            SceneData scene = t.m_Parent.gameObject.m_Scene;
            foreach (Transform c in Hierarchy(t)) c.gameObject.m_Scene = scene;
        }

        internal static void MoveToDontDestroyOnLoad(GameObject root)
        {
            if (root.m_Scene == null) return;
            foreach (Transform t in Hierarchy(root.transform)) t.gameObject.m_Scene = s_DontDestroyScene;
        }

        #endregion

        #region Lifecycle

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                if (m != null) break;
            }
            s_Methods[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a message on a behaviour, logging an exception as Unity does; returns whether it has the method.</summary>
        internal static bool InvokeMessage(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && Object.IsAlive(mb) && mb.gameObject.activeInHierarchy)
                    StartCoroutine(mb, routine, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
            catch (ArgumentException e) { Debug.LogException(e, mb); }
            return true;
        }

        private static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && mb.m_EnableState && Object.IsAlive(mb) && FindMethod(mb.GetType(), message) != null)
                    InvokeMessage(mb, message, null);
        }

        internal static void OnComponentAdded(Component c)
        {
            if (s_Deferring > 0 || !c.gameObject.activeInHierarchy) return;
            Awaken(c);
        }

        private static void Awaken(Component c)
        {
            if (!Object.IsAlive(c)) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is MonoBehaviour mb) InvokeMessage(mb, "Awake", null);
            }
            if (c is Behaviour b) Reconcile(b);
        }

        /// <summary>Delivers OnEnable or OnDisable when the behaviour's effective state has changed.</summary>
        private static void Reconcile(Behaviour b)
        {
            bool want = Object.IsAlive(b) && b.m_Awoken && b.m_Enabled && b.gameObject.activeInHierarchy;
            if (want == b.m_EnableState) return;
            b.m_EnableState = want;
            b.OnStateChanged(want);
            if (!(b is MonoBehaviour mb)) return;
            if (want)
            {
                InvokeMessage(mb, "OnEnable", null);
                if (!mb.m_Started && !s_StartQueue.Contains(mb)) s_StartQueue.Add(mb);
            }
            else
                InvokeMessage(mb, "OnDisable", null);
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (s_Deferring > 0 || !Object.IsAlive(b)) return;
            if (b.m_Enabled && !b.m_Awoken && b.gameObject.activeInHierarchy) Awaken(b);
            else Reconcile(b);
        }

        internal static void OnActiveChanged(GameObject go, bool wasActive)
        {
            if (s_Deferring > 0 || !Object.IsAlive(go)) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) ActivateHierarchy(go);
            else
                foreach (Transform t in Hierarchy(go.transform))
                    foreach (Component c in t.gameObject.m_Components.ToList())
                    {
                        if (c is Behaviour b) Reconcile(b);
                        if (c is MonoBehaviour mb) StopAllCoroutines(mb);
                    }
        }

        private static void ActivateHierarchy(GameObject go)
        {
            foreach (Transform t in Hierarchy(go.transform))
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.m_Components.ToList()) Awaken(c);
            }
        }

        private static void RunStarts()
        {
            while (s_StartQueue.Count > 0)
            {
                MonoBehaviour mb = s_StartQueue[0];
                s_StartQueue.RemoveAt(0);
                if (mb.m_Started || !Object.IsAlive(mb) || !mb.m_EnableState || DestroyPending(mb)) continue;
                mb.m_Started = true;
                InvokeMessage(mb, "Start", null);
            }
        }

        /// <summary>A behaviour destroyed before its first frame (e.g. in Awake) never starts, as in Unity.</summary>
        private static bool DestroyPending(MonoBehaviour mb)
        {
            if (mb.m_DestroyPending) return true;
            for (Transform t = mb.transform; t != null; t = t.parent)
                if (t.gameObject.m_DestroyPending) return true;
            return false;
        }

        #endregion

        #region Destroy

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t > 0) { s_DelayedDestroys.Add((obj, Time.timeAsDouble + t)); return; }
            if (obj.m_DestroyPending) return;
            obj.m_DestroyPending = true;
            s_PendingDestroys.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    List<Transform> all = Hierarchy(go.transform).ToList();
                    bool wasActive = go.activeInHierarchy;
                    foreach (Transform t in all)
                        foreach (Component c in t.gameObject.m_Components.ToList()) Teardown(c);
                    go.transform.m_Parent?.m_Children.Remove(go.transform);
                    foreach (Transform t in all)
                    {
                        foreach (Component c in t.gameObject.m_Components) c.m_Alive = false;
                        t.gameObject.m_Alive = false;
                        s_GameObjects.Remove(t.gameObject);
                    }
                    break;
                case Transform _:
                    Debug.LogError("Can't destroy Transform component. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                case Component comp:
                    Teardown(comp);
                    comp.m_Alive = false;
                    comp.gameObject.m_Components.Remove(comp);
                    break;
                default:
                    obj.m_Alive = false;
                    break;
            }
        }

        private static void Teardown(Component c)
        {
            if (!Object.IsAlive(c)) return;
            if (c is Behaviour b && b.m_EnableState)
            {
                b.m_EnableState = false;
                if (b is MonoBehaviour m) InvokeMessage(m, "OnDisable", null);
            }
            if (c is MonoBehaviour mb)
            {
                StopAllCoroutines(mb);
                CancelInvoke(mb, null);
                if (mb.m_Awoken) InvokeMessage(mb, "OnDestroy", null);
                s_Behaviours.Remove(mb);
                s_StartQueue.Remove(mb);
            }
        }

        #endregion

        #region Instantiate

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)Serializer.CreateInstance(original.GetType());
                Serializer.CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }

            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone;
            s_Deferring++;
            try
            {
                clone = CloneHierarchy(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                    if (pair.Key is Component src && !(pair.Key is Transform))
                        Serializer.CopyFields(src, pair.Value, map);
                clone.name = source.name + "(Clone)";
                Transform ct = clone.transform;
                if (parent != null)
                {
                    ct.SetParent(parent, false);
                    if (worldSpace && position == null) { ct.position = source.transform.position; ct.rotation = source.transform.rotation; }
                }
                if (position != null) ct.position = position.Value;
                if (rotation != null) ct.rotation = rotation.Value;
            }
            finally { s_Deferring--; }

            // While a scene is being built, its activation wakes the copy with the rest.
            if (s_Deferring == 0 && clone.activeInHierarchy) ActivateHierarchy(clone);
            return map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            Transform st = source.transform;
            var clone = new GameObject(source.name, st is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            map[source] = clone;
            clone.m_ActiveSelf = source.m_ActiveSelf;
            clone.layer = source.layer;
            clone.tag = source.tag;
            Transform ct = clone.transform;
            Serializer.CopyFields(st, ct, map);
            map[st] = ct;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || !Object.IsAlive(c)) continue;
                var copy = (Component)Serializer.CreateInstance(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                Attach(clone, copy);
                map[c] = copy;
            }
            foreach (Transform child in st.m_Children.ToList())
            {
                GameObject cc = CloneHierarchy(child.gameObject, map);
                cc.transform.m_Parent = ct;
                ct.m_Children.Add(cc.transform);
                cc.m_Scene = clone.m_Scene;
                cc.transform.localPosition = child.localPosition;
                cc.transform.localRotation = child.localRotation;
                cc.transform.localScale = child.localScale;
            }
            return clone;
        }

        #endregion

        #region Scenes

        internal static AsyncOperation RequestScene(int index, LoadSceneMode mode, bool async)
        {
            if (index < 0 || index >= s_SceneBuilders.Count)
            {
                Debug.LogError($"Scene with build index {index} couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var request = new SceneRequest { index = index, mode = mode, operation = async ? new AsyncOperation() : null };
            s_SceneRequests.Add(request);
            return request.operation;
        }

        private static void ProcessSceneRequests()
        {
            while (s_SceneRequests.Count > 0)
            {
                SceneRequest r = s_SceneRequests[0];
                if (r.operation != null && !r.operation.allowSceneActivation)
                {
                    r.operation.progress = 0.9f;
                    return;
                }
                s_SceneRequests.RemoveAt(0);
                LoadNow(r.index, r.mode);
                r.operation?.Complete();
            }
        }

        private static void LoadNow(int index, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in LoadedRoots().Where(g => g.m_Scene != s_DontDestroyScene).ToList())
                    DestroyNow(root);
                s_LoadedScenes.Clear();
            }
            var scene = new SceneData(SceneName(index), index);
            s_LoadedScenes.Add(scene);
            if (mode == LoadSceneMode.Single) s_ActiveScene = scene;
            Time.OnSceneLoaded();

            s_Deferring++;
            s_BuildingScene = scene;
            try { s_SceneBuilders[index].build(); }
            finally { s_BuildingScene = null; s_Deferring--; }

            foreach (GameObject root in LoadedRoots().Where(g => g.m_Scene == scene).ToList())
                if (root.activeInHierarchy) ActivateHierarchy(root);
            SceneManager.RaiseSceneLoaded(new Scene(scene), mode);
        }

        #endregion

        #region Coroutines

        internal enum CoroutinePhase { Update, FixedUpdate, EndOfFrame }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, co.owner);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.wait = current;
                co.waitFrame = Time.frameCount;
                co.waitUntil = current is WaitForSeconds w ? Time.timeAsDouble + w.m_Seconds : 0;
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            s_Coroutines.Remove(co);
        }

        private static bool Ready(Coroutine co, CoroutinePhase phase)
        {
            switch (co.wait)
            {
                case WaitForEndOfFrame _: return phase == CoroutinePhase.EndOfFrame;
                case WaitForFixedUpdate _: return phase == CoroutinePhase.FixedUpdate;
            }
            if (phase != CoroutinePhase.Update || co.waitFrame >= Time.frameCount) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.timeAsDouble >= co.waitUntil - 1e-9;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        private static void ResumeCoroutines(CoroutinePhase phase)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (!co.done && Ready(co, phase)) Advance(co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co, IEnumerator routine, string methodName)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (c.owner == (object)owner && (c == co || (routine != null && c.root == routine) || (methodName != null && c.methodName == methodName)))
                    Finish(c);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (c.owner == (object)owner) Finish(c);
        }

        #endregion

        #region Invoke

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            if (FindMethod(target.GetType(), method) == null)
            {
                Debug.LogError($"Trying to Invoke method: {target.GetType().Name}.{method} couldn't be called.");
                return;
            }
            s_Invokes.Add(new InvokeEntry { target = target, method = method, time = Time.timeAsDouble + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            s_Invokes.RemoveAll(e => e.target == (object)target && (method == null || e.method == method));

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.OrderBy(e => e.time).ToList())
            {
                if (!s_Invokes.Contains(e) || e.time > Time.timeAsDouble + 1e-9) continue;
                if (e.repeat > 0) e.time += e.repeat;
                else s_Invokes.Remove(e);
                if (Object.IsAlive(e.target)) InvokeMessage(e.target, e.method, null);
            }
        }

        #endregion
    }

    /// <summary>A loaded scene's record; <see cref="Scene"/> is the handle the scripts see.</summary>
    internal sealed class SceneData
    {
        public readonly string name;
        public readonly int buildIndex;

        public SceneData(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    /// <summary>Runs the continuations of async methods on the frame loop, as Unity's context does.</summary>
    internal sealed class UnitySynchronizationContext : SynchronizationContext
    {
        private readonly Queue<(SendOrPostCallback, object)> m_Queue = new Queue<(SendOrPostCallback, object)>();

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (m_Queue) m_Queue.Enqueue((d, state));
        }

        /// <summary>
        /// Runs the callback at once on whichever thread calls Send. Unity's context does this only
        /// on the main thread; from any other thread it queues the callback and blocks until the
        /// frame loop runs it.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state) => d(state);

        public override SynchronizationContext CreateCopy() => this;

        public void Pump()
        {
            int count;
            lock (m_Queue) count = m_Queue.Count;
            for (int i = 0; i < count; i++)
            {
                (SendOrPostCallback d, object state) item;
                lock (m_Queue) item = m_Queue.Dequeue();
                try { item.d(item.state); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
