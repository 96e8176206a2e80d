// Stand-in for the Unity engine (plain own code, not Unity's): the player loop, messages, coroutines, time and scenes.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int wakeFrame;
        internal double wakeTime;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time => (float)Engine.time;
        public static int frameCount { get; internal set; }
    }

    /// <summary>Runs posted continuations (await) on the loop's thread, once a frame.</summary>
    sealed class LoopContext : SynchronizationContext
    {
        readonly ConcurrentQueue<(SendOrPostCallback call, object state)> _queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
        public override void Post(SendOrPostCallback d, object state) => _queue.Enqueue((d, state));
        public override SynchronizationContext CreateCopy() => this;

        internal void Drain()
        {
            for (int n = _queue.Count; n > 0 && _queue.TryDequeue(out var work); n--)
            {
                try { work.call(work.state); }
                catch (Exception e) { Debug.LogError(e); }
            }
        }
    }

    /// <summary>The host's handle on the loop: frames of 1/60 s with fixed steps of 0.02 s.</summary>
    internal static class Engine
    {
        /// <summary>
        /// Each frame advances a fixed 1/60 s scaled by timeScale, whatever real time it takes,
        /// unlike Unity, whose frame length follows the real clock.
        /// </summary>
        internal const double FrameTime = 1.0 / 60, FixedStep = 0.02;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string sceneName;
        internal static double time;
        internal static bool quit;
        static double _fixedTime;
        static bool _loading;
        static string _pendingScene;
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<GameObject> _toDestroy = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static LoopContext _context = new LoopContext();

        internal static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent is null).ToArray();

        /// <summary>Forgets every object, asset and scene, as a new start of the program.</summary>
        internal static void Reset()
        {
            foreach (var o in objects) o._destroyed = true;
            objects.Clear();
            scenes.Clear();
            _coroutines.Clear();
            _toDestroy.Clear();
            sceneName = _pendingScene = null;
            time = _fixedTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            quit = false;
            _context = new LoopContext();
            Physics2D.Reset();
            AudioSource.Played.Clear();
            InputSystem.Keyboard.current = new InputSystem.Keyboard();
            InputSystem.Mouse.current = new InputSystem.Mouse();
        }

        internal static void Run(float seconds, bool paced = false)
        {
            var clock = Stopwatch.StartNew();
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 1; i <= frames && !quit; i++)
            {
                Frame();
                double ahead = i * FrameTime * 1000 - clock.Elapsed.TotalMilliseconds;
                if (paced && ahead > 0) Thread.Sleep((int)ahead);
            }
        }

        internal static void Frame()
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(_context);
            try
            {
                Time.frameCount++;
                foreach (var mb in Behaviours())
                    if (mb.awoken && !mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                    {
                        mb.started = true;
                        Send(mb, "Start");
                    }
                time += FrameTime * Time.timeScale;
                while (_fixedTime + FixedStep <= time + 1e-9)
                {
                    _fixedTime += FixedStep;
                    Time.deltaTime = (float)FixedStep;
                    Call("FixedUpdate");
                    Physics2D.Step((float)FixedStep);
                }
                Time.deltaTime = (float)(FrameTime * Time.timeScale);
                // This loop sends only Awake, Start, FixedUpdate and Update; no LateUpdate is
                // called here, unlike Unity, which calls it after Update each frame.
                Call("Update");
                _context.Drain();
                foreach (var c in _coroutines.ToArray())
                    if (!c.done && Time.frameCount >= c.wakeFrame && time >= c.wakeTime) Step(c);
                _coroutines.RemoveAll(c => c.done);
                foreach (var animator in Components<Animator>()) animator.Tick();
                while (_toDestroy.Count > 0 || _pendingScene != null)
                {
                    foreach (var o in _toDestroy.ToArray()) Kill(o);
                    _toDestroy.Clear();
                    if (_pendingScene != null) Load();
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        static void Call(string message)
        {
            foreach (var mb in Behaviours())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Send(mb, message);
        }

        static List<MonoBehaviour> Behaviours() => Components<MonoBehaviour>();
        internal static List<T> Components<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

        /// <summary>Calls a script's method by name, private ones included; a throw is logged, as in Unity.</summary>
        internal static void Send(MonoBehaviour mb, string message, object argument = null)
        {
            var key = (mb.GetType(), message);
            if (!_methods.TryGetValue(key, out var method))
                _methods[key] = method = mb.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method is null) return;
            try { method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { argument }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void Message(GameObject target, string message, object argument = null)
        {
            foreach (var mb in target.components.OfType<MonoBehaviour>().ToArray()) Send(mb, message, argument);
        }

        /// <summary>Awake for the scripts of an object, and its children, that are active for the first time.</summary>
        internal static void Awaken(GameObject go)
        {
            if (_loading || !go.registered || !go.activeInHierarchy) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
            foreach (var child in go.transform.children.ToArray()) Awaken(child.gameObject);
        }

        /// <summary>A hidden object's coroutines stop and its animators start over.</summary>
        internal static void Deactivated(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>()) StopCoroutines(mb);
            foreach (var animator in go.components.OfType<Animator>()) animator.Rewind();
            foreach (var child in go.transform.children) Deactivated(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            _coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in _coroutines) if (c.owner == owner) c.done = true;
        }

        /// <summary>Runs a coroutine to its next yield: null waits a frame, WaitForSeconds scaled time.</summary>
        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogError(e);
                return;
            }
            c.wakeFrame = Time.frameCount + 1;
            // Any yielded value other than WaitForSeconds, another Coroutine included, waits just
            // one frame here, whereas Unity waits for a yielded coroutine to finish.
            c.wakeTime = c.routine.Current is WaitForSeconds wait ? time + wait.seconds : 0;
        }

        internal static void Destroy(GameObject go) => _toDestroy.Add(go);

        static void Kill(GameObject go)
        {
            if (go._destroyed) return;
            Deactivated(go);
            go.transform.Adopt(null);
            foreach (var o in Tree(go)) { o._destroyed = true; objects.Remove(o); }
        }

        static GameObject[] Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject))).ToArray();

        internal static void LoadScene(string name) => _pendingScene = name;

        /// <summary>Replaces the scene with the host's scene of that name, keeping DontDestroyOnLoad objects.</summary>
        static void Load()
        {
            string name = _pendingScene;
            _pendingScene = null;
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' is not in the build");
                return;
            }
            foreach (var root in Roots) if (!root.persistent) Kill(root);
            sceneName = name;
            _loading = true;
            try { build(); }
            finally { _loading = false; }
            foreach (var root in Roots) Awaken(root);
        }
    }
}
