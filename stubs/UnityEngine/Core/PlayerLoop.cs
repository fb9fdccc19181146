// The engine stand-in's own frame loop (not a Unity API): the host and the tests drive the scripts through it.
// It calls Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy through reflection as Unity does,
// runs coroutines and Invoke timers with a fixed time step, destroys objects at the end of the frame and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>Game seconds one frame advances.</summary>
        public static float DeltaTime = 1f / 30f;

        /// <summary>Raised once a frame after the Update calls (the UniRx stand-in's EveryUpdate hangs on it).</summary>
        public static event Action Updated;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, float time)> destroyQueue = new List<(Object, float)>();
        static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingScene;
        internal static List<AsyncOperation> pendingSceneOps = new List<AsyncOperation>();

        class InvokeTimer { public MonoBehaviour target; public string method; public float time; }

        /// <summary>Destroys every object and clears the loop, time, scenes and messages: a fresh engine.</summary>
        public static void Reset()
        {
            foreach (var go in Objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            Objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            pendingScene = null;
            pendingSceneOps.Clear();
            Updated = null;
            Time.Reset();
            Input.Reset();
            SceneManagement.SceneManager.ResetScenes();
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) RunFrame();
        }

        /// <summary>Runs frames until the condition holds; false when maxFrames ran out first.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                RunFrame();
            }
            return condition();
        }

        /// <summary>
        /// No FixedUpdate call is made in this frame, so a script's FixedUpdate never runs here,
        /// unlike Unity, whose loop calls FixedUpdate on each physics step.
        /// </summary>
        public static void RunFrame()
        {
            Time.Advance(DeltaTime);
            var behaviours = LiveBehaviours();
            foreach (var mb in behaviours)
            {
                if (mb.started || !mb.isActiveAndEnabled || mb.destroyed) continue;
                mb.started = true;
                if (Invoke(mb, "Start", null, false) is IEnumerator routine) StartCoroutine(mb, routine);
            }
            foreach (var mb in behaviours)
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Invoke(mb, "Update", null, false);
            try { Updated?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            RunInvokes();
            StepCoroutines(false);
            foreach (var mb in behaviours)
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Invoke(mb, "LateUpdate", null, false);
            StepCoroutines(true);
            RunDestroyQueue();
            if (pendingScene != null) SceneManagement.SceneManager.FinishLoad();
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in Objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        // objects and lifecycle ----------------------------------------------------------------------
        /// <summary>
        /// The stand-in's own: a prefab, as an asset holds it: an active GameObject kept out of the scene (not found,
        /// not updated, its components not woken) that Instantiate copies into the scene.
        /// </summary>
        public static GameObject CreatePrefab(string name, params Type[] components)
        {
            var prefab = new GameObject(name) { asset = true };
            Objects.Remove(prefab);
            foreach (var type in components) prefab.AddComponent(type);
            return prefab;
        }

        internal static void Register(GameObject go) { Objects.Add(go); }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.activeInHierarchy) Wake(c, true);
        }

        /// <summary>Brings a newly built hierarchy to life: Awake and OnEnable where it is active.</summary>
        internal static void Activate(GameObject root) { SyncActive(root); }

        static void Wake(Component c, bool active)
        {
            if (!c.awoken && active)
            {
                c.awoken = true;
                if (c is MonoBehaviour) Invoke(c, "Awake", null, false);
            }
            if (c is Behaviour b && !c.destroyed) SyncEnabled(b);
        }

        internal static void SyncEnabled(Behaviour b)
        {
            bool want = b.enabled && b.gameObject.activeInHierarchy && !b.destroyed;
            if (want == b.enabledState || !b.awoken) return;
            b.enabledState = want;
            if (!(b is MonoBehaviour mb)) return;
            Invoke(mb, want ? "OnEnable" : "OnDisable", null, false);
        }

        internal static void SyncActive(GameObject go)
        {
            if (go == null || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (now != go.activeState)
            {
                go.activeState = now;
                foreach (var c in go.components.ToArray())
                {
                    if (c.destroyed) continue;
                    Wake(c, now);
                    if (!now && c is MonoBehaviour mb) StopCoroutines(mb, r => true);
                }
            }
            foreach (Transform child in go.transform) SyncActive(child.gameObject);
        }

        internal static void QueueDestroy(Object target, float delay)
        {
            destroyQueue.Add((target, Time.time + delay));
        }

        static void RunDestroyQueue()
        {
            var due = destroyQueue.Where(d => d.time <= Time.time + 1e-6f).ToList();
            destroyQueue.RemoveAll(d => d.time <= Time.time + 1e-6f);
            foreach (var d in due) if (!d.target.destroyed) DestroyNow(d.target);
        }

        internal static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
                go.transform.SetParentQuiet(null, false);
                go.transform.destroyed = true;
                go.destroyed = true;
                Objects.Remove(go);
            }
            else if (target is Transform t)
            {
                // Destroying a Transform destroys its whole GameObject and children in this stub,
                // unlike Unity, which refuses to destroy a Transform and logs an error telling you
                // to destroy the GameObject instead.
                DestroyNow(t.gameObject);
            }
            else if (target is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                target.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && b.enabledState && c is MonoBehaviour)
            {
                b.enabledState = false;
                Invoke(c, "OnDisable", null, false);
            }
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, r => true);
                invokes.RemoveAll(i => i.target == (object)mb);
                if (c.awoken) Invoke(c, "OnDestroy", null, false);
            }
            c.destroyed = true;
        }

        // messages ----------------------------------------------------------------------------------
        static MethodInfo Find(Type type, string name, bool withArgument)
        {
            var key = (type, name + (withArgument ? "/1" : "/0"));
            if (methods.TryGetValue(key, out var found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (withArgument ? 1 : 0) && !m.IsGenericMethodDefinition);
            if (found == null && withArgument) found = Find(type, name, false);
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a method by name, as Unity calls messages; a thrown exception is logged, as Unity does.</summary>
        internal static object Invoke(object target, string name, object value, bool withArgument)
        {
            var m = Find(target.GetType(), name, withArgument);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>SendMessage's call: true when the target has the method.</summary>
        internal static bool Call(object target, string name, object value)
        {
            if (Find(target.GetType(), name, true) == null) return false;
            Invoke(target, name, value, true);
            return true;
        }

        // coroutines --------------------------------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            var c = new Coroutine(owner, routine, methodName);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToArray()) Stop(c);
        }

        static void Stop(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
            if (c.child != null) Stop(c.child);
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.endOfFrame != endOfFrame || !Ready(c)) continue;
                Step(c);
            }
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case null: return c.readyFrame <= Time.frameCount;
                case WaitForSeconds w: return Time.time + 1e-6f >= c.resumeAt;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return true;
            }
        }

        static void Step(Coroutine c)
        {
            c.wait = null;
            c.endOfFrame = false;
            c.child = null;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            object y = c.routine.Current;
            c.readyFrame = Time.frameCount + 1;
            switch (y)
            {
                case WaitForSeconds w:
                    c.wait = w;
                    c.resumeAt = Time.time + w.seconds;
                    break;
                case WaitForEndOfFrame _:
                    c.endOfFrame = true;
                    break;
                case Coroutine other:
                    c.wait = other;
                    break;
                case CustomYieldInstruction custom:
                    c.wait = custom;
                    break;
                case IEnumerator nested:
                    c.child = StartCoroutine(c.owner, nested);
                    c.wait = c.child;
                    break;
                case AsyncOperation op:
                    c.wait = op;
                    break;
            }
        }

        // Invoke timers -----------------------------------------------------------------------------
        internal static void AddInvoke(MonoBehaviour target, string method, float time)
        {
            invokes.Add(new InvokeTimer { target = target, method = method, time = Time.time + time });
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.time > Time.time + 1e-6f || !invokes.Remove(i) || i.target.destroyed) continue;
                Invoke(i.target, i.method, null, false);
            }
        }
    }
}
