// Stand-in for the Unity engine (no part of the game): the object registry, messages in Unity's
// order, coroutines, Instantiate and Destroy, scene loading and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingOn;
        internal float resumeAt;
        internal long yieldedIn;
        internal bool done;
    }

    static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static List<GameObject> deferred;
        internal static string activeScene = "", pendingScene;
        static float fixedAccumulator;
        static long frame;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Reset()
        {
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            builders.Clear();
            deferred = null;
            activeScene = "";
            pendingScene = null;
            fixedAccumulator = 0;
            // As entering play mode does, the scripts' static fields start from their initial values.
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                if (a.GetName().Name == "Assembly-CSharp")
                    foreach (Type t in a.GetTypes())
                    {
                        if (t.ContainsGenericParameters) continue;
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                        if (t.TypeInitializer != null) RunAgain(t.TypeInitializer);
                    }
        }

        // Reflection runs a type initializer once per process; a call from emitted code runs it again.
        static void RunAgain(ConstructorInfo cctor)
        {
            DynamicMethod dm = new DynamicMethod("cctor", null, Type.EmptyTypes, cctor.Module, true);
            ILGenerator il = dm.GetILGenerator();
            il.Emit(OpCodes.Call, cctor);
            il.Emit(OpCodes.Ret);
            dm.Invoke(null, null);
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            deferred?.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.isPrefab) yield return go;
        }

        internal static bool Live(GameObject go) => !go.destroyed && !go.isPrefab && (deferred == null || !deferred.Contains(go));

        // ---- messages ----

        internal static MethodInfo FindMethod(Type t, string name, int args)
        {
            if (methods.TryGetValue((t, name, args), out MethodInfo m)) return m;
            for (Type k = t; k != null && k != typeof(MonoBehaviour) && m == null; k = k.BaseType)
                foreach (MethodInfo mi in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == args) { m = mi; break; }
            methods[(t, name, args)] = m;
            return m;
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), message, args.Length);
            if (m == null) return;
            try
            {
                object r = m.Invoke(b, args);
                if (r is IEnumerator e) StartCoroutine(b, e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
        }

        static void Wake(GameObject go)
        {
            go.awakened = true;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (!(c is Behaviour beh) || beh.enabledValue) c.EngineEnable();
                if (c is MonoBehaviour b)
                {
                    if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
                    if (b.enabledValue && !b.enableSent && go.activeInHierarchy) { b.enableSent = true; Send(b, "OnEnable"); }
                }
            }
        }

        static void Sleep(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                c.EngineDisable();
                if (c is MonoBehaviour b)
                {
                    StopCoroutines(b, null);
                    if (b.enableSent) { b.enableSent = false; Send(b, "OnDisable"); }
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            if (!Live(go)) return;
            bool now = go.activeInHierarchy;
            if (before == now) return;
            foreach (Transform t in go.transform.SelfAndDescendants())
            {
                if (t.gameObject.destroyed || (t != go.transform && !t.gameObject.activeSelf)) continue;
                if (now && t.gameObject.activeInHierarchy) Wake(t.gameObject);
                else if (!now) Sleep(t.gameObject);
            }
        }

        internal static void ParentChanged(Transform t, bool before)
        {
            if (t.parentValue != null && t.parentValue.gameObject.isPrefab)
                foreach (Transform d in t.SelfAndDescendants()) d.gameObject.isPrefab = true;
            ActiveChanged(t.gameObject, before);
        }

        internal static void ComponentAdded(Component c)
        {
            GameObject go = c.gameObject;
            if (!Live(go) || !go.activeInHierarchy) return;
            go.awakened = true;
            if (!(c is Behaviour beh) || beh.enabledValue) c.EngineEnable();
            if (c is MonoBehaviour b)
            {
                b.awoken = true;
                Send(b, "Awake");
                if (b.enabledValue && !b.enableSent && !b.destroyed) { b.enableSent = true; Send(b, "OnEnable"); }
            }
        }

        internal static void EnabledChanged(Behaviour beh)
        {
            if (!Live(beh.gameObject) || !beh.gameObject.activeInHierarchy || !beh.gameObject.awakened) return;
            if (beh.enabledValue) beh.EngineEnable(); else beh.EngineDisable();
            if (!(beh is MonoBehaviour b) || !b.awoken) return;
            if (b.enabledValue && !b.enableSent) { b.enableSent = true; Send(b, "OnEnable"); }
            else if (!b.enabledValue && b.enableSent) { b.enableSent = false; Send(b, "OnDisable"); }
        }

        // Runs a builder with Awake and OnEnable held back until it returns, as a loaded scene's are.
        internal static void Build(Action builder)
        {
            List<GameObject> outer = deferred;
            deferred = new List<GameObject>();
            List<GameObject> made;
            try { builder?.Invoke(); }
            finally
            {
                made = deferred;
                deferred = outer;
            }
            foreach (GameObject go in made)
                if (!go.destroyed && !go.isPrefab && go.activeInHierarchy) Wake(go);
        }

        static List<MonoBehaviour> Running()
        {
            List<GameObject> gos = new List<GameObject>();
            foreach (GameObject go in objects) if (Live(go) && go.activeInHierarchy) gos.Add(go);
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in gos)
                foreach (Component c in go.components)
                    if (c is MonoBehaviour b && b.enabledValue && !b.destroyed && b.awoken) list.Add(b);
            return list;
        }

        static bool StillRunning(MonoBehaviour b) => !b.destroyed && b.enabledValue && Live(b.gameObject) && b.gameObject.activeInHierarchy;

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour b in Running())
                    if (!b.started && StillRunning(b)) { b.started = true; any = true; Send(b, "Start"); }
                if (!any) break;
            }
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour b in Running())
                if (b.started && StillRunning(b)) Send(b, message);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            if (routine == null) { c.done = true; return c; }
            Advance(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); more = false; }
            if (!more) { c.done = true; return; }
            object y = c.routine.Current;
            if (y is IEnumerator e) y = StartCoroutine(c.owner, e);
            c.waitingOn = y;
            if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            c.yieldedIn = frame;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner && (routine == null || c.routine == routine)) c.done = true;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                GameObject go = c.owner.gameObject;
                if (c.owner.destroyed || go == null || go.destroyed || !go.activeInHierarchy) { c.done = true; continue; }
                object w = c.waitingOn;
                bool ready;
                if (w is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame || c.yieldedIn == frame) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= c.resumeAt;
                else if (w is Coroutine inner) ready = inner.done;
                else ready = true;
                if (ready) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CloneAsset(original);
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<GameObject> outer = deferred;
            deferred = new List<GameObject>();
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally
            {
                List<GameObject> made = deferred;
                deferred = outer;
                if (outer != null) outer.AddRange(made);
            }
            if (deferred == null)
                foreach (Transform t in copy.transform.SelfAndDescendants())
                    if (t.gameObject.activeInHierarchy) Wake(t.gameObject);
            return original is Component comp ? (Object)map[comp] : copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.activeSelfValue = source.activeSelfValue;
            map[source] = go;
            map[source.transform] = go.transform;
            for (int i = 1; i < source.components.Count; i++)
            {
                Component from = source.components[i];
                if (from.destroyed) continue;
                Component to = (Component)Activator.CreateInstance(from.GetType(), true);
                to.gameObject = go;
                go.components.Add(to);
                map[from] = to;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject c = CopyTree(child.gameObject, map);
                c.transform.parentValue = go.transform;
                go.transform.children.Add(c.transform);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, MapValue(f.GetValue(from), map));
                }
            }
            if (from is Behaviour b) ((Behaviour)to).enabledValue = b.enabledValue;
        }

        static object MapValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) copy.Add(MapValue(e, map));
                return copy;
            }
            // Any other reference value, such as an instance of a serializable class, is shared by
            // the original and the clone. Unity's Instantiate gives the clone its own copy of such
            // fields.
            return v;
        }

        static Object CloneAsset(Object original)
        {
            Object copy = (Object)original.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // ---- Destroy ----

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<Transform> all = new List<Transform>(go.transform.SelfAndDescendants());
                if (Live(go) && go.activeInHierarchy) Sleep(go);
                foreach (Transform t in all)
                {
                    if (t != go.transform && Live(t.gameObject) && t.gameObject.activeInHierarchy) Sleep(t.gameObject);
                }
                foreach (Transform t in all)
                {
                    foreach (Component c in t.gameObject.components.ToArray())
                    {
                        if (c is MonoBehaviour b && b.awoken && !t.gameObject.isPrefab) Send(b, "OnDestroy");
                        c.destroyed = true;
                    }
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.parentValue?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is skipped here without any message, where Unity logs an
                // error.
                if (c is Transform) return;
                if (c is MonoBehaviour b)
                {
                    StopCoroutines(b, null);
                    if (b.enableSent) { b.enableSent = false; Send(b, "OnDisable"); }
                    if (b.awoken) Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void RunDestroys(bool all)
        {
            foreach (Object o in destroyQueue.ToArray())
                if (all || Time.time >= o.destroyAt) { destroyQueue.Remove(o); DestroyNow(o); }
        }

        // ---- scenes and frames ----

        internal static void LoadNow(string scene)
        {
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.isPrefab && go.transform.parentValue == null && !go.keptOnLoad) DestroyNow(go);
            destroyQueue.RemoveAll(o => o.destroyed);
            activeScene = scene;
            Time.levelLoadTime = Time.time;
            builders.TryGetValue(scene, out Action builder);
            Build(builder);
        }

        internal static void Frame(float dt)
        {
            frame++;
            Input.NextFrame();
            Time.realtimeSinceStartup += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            RunStarts();
            fixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            // This loop runs as many fixed steps as the accumulated time allows, with no cap.
            // Unity limits the fixed steps in one frame through Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendAll("FixedUpdate");
                // Bodies here move only by their velocity. No gravity, drag or collisions act on
                // them, unlike Unity's physics, where a non-kinematic Rigidbody with gravity on
                // falls and collides.
                foreach (GameObject go in SceneObjects())
                    if (go.activeInHierarchy)
                        foreach (Rigidbody rb in go.GetComponents<Rigidbody>())
                            if (!rb.isKinematic) go.transform.position += rb.velocity * Time.fixedDeltaTime;
            }
            Time.deltaTime = frameDelta;

            SendAll("Update");
            StepCoroutines(false);
            foreach (GameObject go in SceneObjects())
                if (go.activeInHierarchy)
                    foreach (AI.NavMeshAgent agent in go.GetComponents<AI.NavMeshAgent>())
                        if (agent.enabled) agent.Step(Time.deltaTime);
            SendAll("LateUpdate");
            GUI.BeginFrame();
            // OnGUI is sent once per frame here. Unity may call it several times in one frame,
            // once for each GUI event such as layout, repaint and input.
            SendAll("OnGUI");
            StepCoroutines(true);
            RunDestroys(false);
            if (pendingScene != null) LoadNow(pendingScene);
        }
    }
}
