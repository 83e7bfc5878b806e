// Plain stand-in for the Unity engine: the frame loop that Unity itself would run (messages by reflection,
// coroutines, Invoke, deferred Destroy, scene loading). Not a Unity API: the launcher and tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static int pendingLevel = -1;
        static float fixedTime;
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        // Creates the roots of scene n (set by the launcher); called by Application.LoadLevel.
        public static Action<int> SceneLoader;

        public static void RunFrame()
        {
            Time.frameCount++;
            // Every frame advances scaled, unscaled and realtime clocks by the same
            // Time.frameStep. Unity measures each frame's real duration instead.
            Time.unscaledDeltaTime = Time.frameStep;
            Time.frameDelta = Time.frameStep * Time.timeScale;
            Time.time += Time.frameDelta;
            Time.realtimeSinceStartup += Time.frameStep;
            Input.BeginFrame();

            foreach (MonoBehaviour mb in Running())
            {
                if (!mb.started && IsRunning(mb))
                {
                    mb.started = true;
                    object r = Send(mb, "Start");
                    if (r is IEnumerator e)
                    {
                        mb.StartCoroutine(e);
                    }
                }
            }
            Time.inFixed = true;
            // Unity caps a frame's time at Time.maximumDeltaTime before running fixed steps. Here
            // nothing caps it, so a large frameDelta runs as many FixedUpdate calls as fit.
            for (fixedTime += Time.frameDelta; fixedTime >= Time.fixedStep; fixedTime -= Time.fixedStep)
            {
                Call("FixedUpdate");
            }
            Time.inFixed = false;
            Call("Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                co.Step();
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.due <= Time.time && invokes.Remove(inv) && inv.owner != null)
                {
                    Send(inv.owner, inv.method);
                }
            }
            Call("LateUpdate");
            foreach (KeyValuePair<Object, float> d in pendingDestroys.ToArray())
            {
                if (d.Value <= Time.time)
                {
                    pendingDestroys.Remove(d);
                    Object.DestroyImmediate(d.Key);
                }
            }
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                foreach (GameObject go in objects.ToArray())
                {
                    if (go.transform.parent == null && !go.keptOnLoad)
                    {
                        go.DestroyNow();
                    }
                }
                if (SceneLoader != null)
                {
                    SceneLoader(level);
                }
            }
            Input.EndFrame();
        }

        public static void Clear()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    go.DestroyNow();
                }
            }
            objects.Clear();
            pendingDestroys.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingLevel = -1;
            fixedTime = 0f;
            Time.Reset();
            Input.Reset();
        }

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour mb)
                        {
                            list.Add(mb);
                        }
                    }
                }
            }
            return list;
        }

        static bool IsRunning(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour mb in Running())
            {
                if (mb.started && IsRunning(mb))
                {
                    Send(mb, message);
                }
            }
        }

        // Calls a Unity message by name (public or not, in base classes too; the most derived wins).
        // As in Unity, an exception is logged and the frame goes on.
        internal static object Send(MonoBehaviour target, string message, params object[] args)
        {
            Type type = target.GetType();
            string key = type.FullName + ":" + message + ":" + args.Length;
            MethodInfo m;
            if (!messages.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == message && candidate.GetParameters().Length == args.Length && !candidate.IsGenericMethodDefinition)
                        {
                            m = candidate;
                            break;
                        }
                    }
                }
                messages[key] = m;
            }
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner)
                {
                    co.done = true;
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object wait;
        int resumeFrame;
        float resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        bool Ready()
        {
            if (Time.frameCount < resumeFrame)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Time.time >= resumeTime;
            }
            if (wait is Coroutine co)
            {
                return co.done;
            }
            if (wait is CustomYieldInstruction custom)
            {
                return !custom.keepWaiting;
            }
            return true;
        }

        internal void Step()
        {
            while (!done && stack.Count > 0)
            {
                if (!Ready())
                {
                    return;
                }
                wait = null;
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                wait = y;
                resumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds ws)
                {
                    resumeTime = Time.time + ws.seconds;
                }
                return;
            }
            done = true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;

        public WaitForSecondsRealtime(float time)
        {
            until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < until; }
        }
    }
}
