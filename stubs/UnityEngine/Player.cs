// Stand-in for the Unity player loop (not a Unity API): the host (example/) registers scene builders,
// opens a scene and steps frames of 1/60 s. One frame: pending scene load; Start; fixed steps of 0.02 s
// (FixedUpdate, physics, WaitForFixedUpdate); Update; coroutines; Invoke timers; tweens; animators and
// audio; LateUpdate; destroyed objects removed. Also Time, Debug and Application.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary> Scene builders by scene name; each creates that scene's objects. </summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string ActiveScene { get; private set; } = "";
        public static bool QuitRequested { get; internal set; }

        internal static bool building;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static string pendingScene;
        internal static readonly List<SceneManagement.SceneLoadOperation> loads = new List<SceneManagement.SceneLoadOperation>();
        static double fixedAccumulator;
        const float FrameTime = 1f / 60f;

        internal static void Register(GameObject g) => objects.Add(g);
        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.destroyed).ToList();
        static IEnumerable<MonoBehaviour> Behaviours() => LiveObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        /// <summary> Destroys everything and clears time, input and scenes' state, for a new run. </summary>
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            objects.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingScene = null;
            loads.Clear();
            fixedAccumulator = 0;
            ActiveScene = "";
            QuitRequested = false;
            Time.Reset();
            Physics.Reset();
            OVRInput.Reset();
            Input.Reset();
            DG.Tweening.TweenManager.tweens.Clear();
            UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject = null;
        }

        /// <summary> Builds the named scene now, as opening a scene in Unity does. </summary>
        public static void Open(string scene) => Switch(scene);

        internal static void RequestScene(string scene) => pendingScene = scene;

        static void Switch(string scene)
        {
            if (!Scenes.TryGetValue(scene, out Action builder))
            {
                Debug.LogError($"Scene '{scene}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject g in LiveObjects().Where(g => g.transform.parent == null && !g.kept)) Kill(g);
            objects.RemoveAll(g => g.destroyed);
            ActiveScene = scene;
            int first = objects.Count;
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (GameObject g in objects.Skip(first).Where(g => g.activeInHierarchy).ToList())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.awoken && g.activeInHierarchy) Awaken(mb);
        }

        /// <summary> Runs frames for the given seconds of unscaled time. </summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        public static void Step()
        {
            Time.BeginFrame(FrameTime);
            Input.BeginFrame();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Switch(scene);
            }
            foreach (var op in loads.ToList())
                if (op.Advance())
                {
                    loads.Remove(op);
                    Switch(op.scene);
                    op.progress = 1;
                    op.isDone = true;
                }

            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }

            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-7)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
                Physics.Step();
                foreach (Coroutine co in coroutines.Where(c => c.WaitsForFixedUpdate).ToList()) co.Advance();
                Time.inFixedStep = false;
            }

            foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update");

            foreach (Coroutine co in coroutines.ToList()) co.Poll();
            coroutines.RemoveAll(c => c.done);

            foreach (var inv in invokes.Where(i => Time.timeAsDouble + 1e-7 >= i.at).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed) Call(inv.owner, inv.method);
            }

            DG.Tweening.TweenManager.Update(Time.deltaTime);
            foreach (GameObject g in LiveObjects().Where(g => g.activeInHierarchy))
                foreach (Component c in g.components)
                {
                    (c as Animator)?.Advance(Time.deltaTime);
                    (c as AudioSource)?.Advance(Time.unscaledDeltaTime);
                }

            foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");

            foreach (Object o in toDestroy.ToList())
            {
                if (o is GameObject g) Kill(g);
                else if (o is Component c && !c.destroyed)
                {
                    if (c is MonoBehaviour mb && mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            toDestroy.Clear();
            objects.RemoveAll(g => g.destroyed);
            Input.EndFrame();
        }

        internal static void Destroy(Object obj)
        {
            // Destroying a Transform is silently ignored here, where Unity refuses it with an
            // error.
            if (obj is Transform) return;
            if (obj != null) toDestroy.Add(obj);
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            if (g.activeInHierarchy) ActiveChanged(g, false);
            foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
            g.transform.parentT?.children.Remove(g.transform);
            coroutines.RemoveAll(c => c.owner.gameObject == g);
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Call(mb, "OnEnable");
        }

        /// <summary> An object turned active or inactive in the hierarchy: Awake/OnEnable or OnDisable below it. </summary>
        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            var below = new List<GameObject>();
            void Collect(GameObject o)
            {
                below.Add(o);
                foreach (Transform t in o.transform.children.ToList())
                    if (t.gameObject.activeSelf) Collect(t.gameObject);
            }
            Collect(g);
            foreach (GameObject o in below)
                foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToList())
                {
                    if (nowActive)
                    {
                        if (!mb.awoken) Awaken(mb);
                        else if (mb.enabled) Call(mb, "OnEnable");
                    }
                    else
                    {
                        if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                        coroutines.RemoveAll(c => c.owner == mb);
                    }
                }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary> The most derived declaration of a method by name, private or not. </summary>
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        internal static bool Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                m.Invoke(mb, ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        /// <summary> Sends a message to every MonoBehaviour on the object, as physics and SendMessage do. </summary>
        internal static bool SendMessage(GameObject g, string name, object arg)
        {
            bool received = false;
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                received |= Call(mb, name, arg);
            return received;
        }

        /// <summary> An object by name or by path from a root; the host may include inactive objects. </summary>
        public static GameObject FindPath(string path, bool includeInactive = true)
        {
            var live = LiveObjects().Where(g => includeInactive || g.activeInHierarchy);
            if (!path.Contains('/')) return live.FirstOrDefault(g => g.name == path);
            string p = path.TrimStart('/');
            return live.FirstOrDefault(g => g.transform.Path == p || g.transform.Path.EndsWith("/" + p));
        }

        /// <summary> All live objects, roots first in creation order, for the host's display. </summary>
        public static IEnumerable<GameObject> All() => LiveObjects();
    }

    public static class Time
    {
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta * timeScale;
        public static float unscaledDeltaTime => frameDelta;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        /// <summary>
        /// Inside FixedUpdate this still gives the frame's time, where Unity returns
        /// Time.fixedTime.
        /// </summary>
        public static float time => (float)timeAsDouble;
        public static double timeAsDouble { get; private set; }
        public static float realtimeSinceStartup => (float)realtimeSinceStartupAsDouble;
        /// <summary>
        /// Advances by exactly 1/60 s per stepped frame instead of following the wall clock, so it
        /// is the count of frames since the last Reset times 1/60 s.
        /// </summary>
        public static double realtimeSinceStartupAsDouble { get; private set; }
        public static int frameCount { get; private set; }
        internal static bool inFixedStep;
        static float frameDelta;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            frameDelta = dt;
            timeAsDouble += dt * timeScale;
            realtimeSinceStartupAsDouble += dt;
        }

        internal static void Reset()
        {
            timeScale = 1;
            timeAsDouble = realtimeSinceStartupAsDouble = 0;
            frameDelta = 0;
            inFixedStep = false;
        }
    }

    public static class Debug
    {
        /// <summary> Where log lines go; the console unless the host sets another writer. </summary>
        public static System.IO.TextWriter Output = Console.Out;
        /// <summary>
        /// Log lines go to Output as plain text, with "Warning: ", "Error: " or "Exception: " in
        /// front in place of Unity's console log types.
        /// </summary>
        public static void Log(object message) => Output.WriteLine(message);
        public static void LogWarning(object message) => Output.WriteLine("Warning: " + message);
        public static void LogError(object message) => Output.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Output.WriteLine("Exception: " + e);
        /// <summary>
        /// Draws nothing, while Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        /// <summary> Logs and asks the host to end. </summary>
        public static void Quit()
        {
            // Unity writes no log line here and sends OnApplicationQuit. This one only logs and
            // sets QuitRequested, which Run checks before each frame.
            Debug.Log("Application.Quit");
            Player.QuitRequested = true;
        }
    }
}
