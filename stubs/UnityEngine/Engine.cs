// Stand-in for the Unity engine (UnityEngine): the player loop that a host drives frame by frame on a
// simulated clock, MonoBehaviour's life cycle and messages by reflection, coroutines, Invoke, and
// scene loading through builders that the host registers by scene name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<float, Action>> scheduled = new List<KeyValuePair<float, Action>>();
        private static readonly List<Action> nextFrame = new List<Action>();
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
        private static AsyncOperation pendingLoad;
        private static string pendingScene;

        /// <summary>Seconds of real time that one frame of Step takes.</summary>
        public const float FrameTime = 1f / 30f;

        /// <summary>Exceptions thrown by scripts; as in Unity they are logged and the game goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static bool QuitRequested { get; internal set; }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e);
        }
        public static string LoadedScene { get; private set; }

        public static void RegisterScene(string sceneName, Action builder)
        {
            sceneBuilders[sceneName] = builder;
        }

        /// <summary>Loads a scene at once, as the engine does with the first scene.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad && !go.isAsset) DestroyNow(go);
            LoadedScene = sceneName;
            Action builder;
            if (sceneBuilders.TryGetValue(sceneName, out builder)) builder();
            else Debug.LogError("Scene '" + sceneName + "' has no builder");
        }

        internal static AsyncOperation LoadAsync(string sceneName)
        {
            pendingLoad = new AsyncOperation();
            pendingScene = sceneName;
            return pendingLoad;
        }

        /// <summary>Runs frames until the given seconds of real time have passed.</summary>
        public static void Step(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Frame(FrameTime);
        }

        /// <summary>One frame: Start, Update, Invoke, coroutines, LateUpdate, end of frame, Destroy.</summary>
        public static void Frame(float realDelta = FrameTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = realDelta;
            Time.deltaTime = realDelta * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += realDelta;

            foreach (Action a in Drain(nextFrame))
            {
                try { a(); }
                catch (Exception e) { Report(e); }
            }
            MonoBehaviour[] snapshot = behaviours.ToArray();
            foreach (MonoBehaviour mb in snapshot)
                if (mb.live && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    object result = Invoke(mb, "Start", null, false);
                    if (result is IEnumerator routine) mb.StartCoroutine(routine);
                }
            foreach (MonoBehaviour mb in snapshot)
                if (mb.live && mb.started && !mb.destroyed) Call(mb, "Update", null, false);

            foreach (var item in scheduled.Where(s => s.Key <= Time.time).ToList())
            {
                scheduled.Remove(item);
                try { item.Value(); }
                catch (Exception e) { Report(e); }
            }
            foreach (Coroutine co in coroutines.ToArray())
                if (co.Ready(false)) co.MoveNext();

            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && mb.started && !mb.destroyed) Call(mb, "LateUpdate", null, false);

            foreach (Coroutine co in coroutines.ToArray())
                if (co.Ready(true)) co.MoveNext();

            foreach (Object o in Drain(pendingDestroy)) DestroyNow(o);

            // Loading spans two frames with fixed progress figures. The first frame after
            // LoadLevelAsync sets progress to 0.5, and the next one loads the scene at once and
            // sets progress to 1 and isDone. Unity's progress follows the actual loading work.
            if (pendingLoad != null && !pendingLoad.started)
            {
                pendingLoad.started = true;
                pendingLoad.progress = 0.5f;
            }
            else if (pendingLoad != null)
            {
                AsyncOperation op = pendingLoad;
                pendingLoad = null;
                Application.isLoadingLevel = true;
                LoadScene(pendingScene);
                Application.isLoadingLevel = false;
                op.progress = 1f;
                op.isDone = true;
            }
        }

        private static List<T> Drain<T>(List<T> list)
        {
            List<T> copy = list.ToList();
            list.Clear();
            return copy;
        }

        internal static void Schedule(float time, Action action)
        {
            scheduled.Add(new KeyValuePair<float, Action>(time, action));
        }

        internal static void Unschedule(Func<Action, bool> match)
        {
            scheduled.RemoveAll(s => match(s.Value));
        }

        /// <summary>Runs an action at the start of the next frame, as a plug-in's callback arrives.</summary>
        internal static void RunNextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (GameObject g in go.Subtree().Reverse().ToArray())
                {
                    foreach (Component c in g.components.ToArray()) DestroyComponent(c);
                    g.destroyed = true;
                    GameObject.all.Remove(g);
                }
                go.transform.SetParentRaw(null);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.live) { mb.live = false; Call(mb, "OnDisable", null, false); }
                mb.StopAllCoroutines();
                mb.CancelInvoke();
                if (mb.awoken) Call(mb, "OnDestroy", null, false);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        private static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo[] found;
            if (!methodCache.TryGetValue(key, out found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(l => l.GetBaseDefinition() == m.GetBaseDefinition())));
                found = list.ToArray();
                methodCache[key] = found;
            }
            return found;
        }

        /// <summary>Calls a method by name as Unity's messages do, private ones included.</summary>
        internal static bool Call(Object target, string name, object arg, bool hasArg)
        {
            if (!(target is MonoBehaviour)) return false;
            bool found;
            Invoke(target, name, arg, hasArg, out found);
            return found;
        }

        internal static object Invoke(Object target, string name, object arg, bool hasArg)
        {
            bool found;
            return Invoke(target, name, arg, hasArg, out found);
        }

        private static object Invoke(Object target, string name, object arg, bool hasArg, out bool found)
        {
            MethodInfo[] methods = Methods(target.GetType(), name);
            MethodInfo method = methods.FirstOrDefault(m => hasArg && m.GetParameters().Length == 1 && (arg == null || Accepts(m.GetParameters()[0].ParameterType, arg)))
                ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0)
                ?? methods.FirstOrDefault(m => !hasArg && m.GetParameters().Length == 1 && m.GetParameters()[0].HasDefaultValue);
            found = method != null;
            if (method == null) return null;
            object[] args = method.GetParameters().Length == 0 ? null
                : new[] { hasArg ? arg : method.GetParameters()[0].DefaultValue };
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        /// <summary>As reflection does, an enum parameter also takes a number of its underlying type.</summary>
        private static bool Accepts(Type type, object arg)
        {
            return type.IsInstanceOfType(arg) || (type.IsEnum && Enum.GetUnderlyingType(type) == arg.GetType());
        }

        /// <summary>The application ends: OnApplicationQuit is sent and PlayerPrefs are saved, as Unity does.</summary>
        public static void Shutdown()
        {
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.activeInHierarchy) go.SendMessage("OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
            PlayerPrefs.Save();
        }

        /// <summary>Destroys every object and resets the clock, prefs stay; for a fresh start in one process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.all.ToArray()) DestroyNow(go);
            pendingDestroy.Clear();
            coroutines.Clear();
            scheduled.Clear();
            nextFrame.Clear();
            pendingLoad = null;
            QuitRequested = false;
            Exceptions.Clear();
            Time.timeScale = 1f;
            Input.Clear();
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartRoutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            IEnumerator routine = Engine.Invoke(this, methodName, value, value != null) as IEnumerator;
            return routine == null ? null : StartRoutine(routine, methodName);
        }

        private Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine, methodName);
            Engine.coroutines.Add(co);
            co.MoveNext();
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in Engine.coroutines.Where(c => c.owner == this && c.methodName == methodName).ToArray()) co.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in Engine.coroutines.Where(c => c.owner == this && c.routine == routine).ToArray()) co.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.coroutines.Where(c => c.owner == this).ToArray()) co.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            Action call = new InvokeCall(this, methodName, 0).Run;
            Engine.Schedule(Time.time + time, call);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Schedule(Time.time + time, new InvokeCall(this, methodName, repeatRate).Run);
        }

        public void CancelInvoke()
        {
            Engine.Unschedule(a => a.Target is InvokeCall call && call.owner == this);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.Unschedule(a => a.Target is InvokeCall call && call.owner == this && call.methodName == methodName);
        }

        private sealed class InvokeCall
        {
            internal readonly MonoBehaviour owner;
            internal readonly string methodName;
            private readonly float repeatRate;

            internal InvokeCall(MonoBehaviour owner, string methodName, float repeatRate)
            {
                this.owner = owner;
                this.methodName = methodName;
                this.repeatRate = repeatRate;
            }

            internal void Run()
            {
                if (owner.destroyed) return;
                if (repeatRate > 0) Engine.Schedule(Time.time + repeatRate, Run);
                Engine.Invoke(owner, methodName, null, false);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal bool started;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    /// <summary>A running coroutine: a stack of nested enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly IEnumerator routine;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitFor;
        private float resumeAt;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            this.routine = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            finished = true;
            Engine.coroutines.Remove(this);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (finished) return false;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy) { Stop(); return false; }
            if (waitFor is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (waitFor is WaitForSeconds) return Time.time >= resumeAt;
            if (waitFor is AsyncOperation op) return op.isDone;
            if (waitFor is WWW www) return www.isDone;
            if (waitFor is Coroutine co) return co.finished;
            return true;
        }

        internal void MoveNext()
        {
            while (!finished)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                    Stop();
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                waitFor = current;
                if (current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale = 1f;
        public static float realtimeSinceStartup { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public enum RuntimePlatform
    {
        Android
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        private static string dataFolder;

        /// <summary>This stand-in plays the Android build of the game.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static bool isLoadingLevel { get; internal set; }
        public static string loadedLevelName { get { return Engine.LoadedScene; } }
        /// <summary>
        /// Fixed as a Data folder beside the running program, whereas Unity's value depends on the
        /// platform and the build.
        /// </summary>
        public static string dataPath { get { return System.IO.Path.Combine(AppContext.BaseDirectory, "Data"); } }

        /// <summary>The folder set for this machine: GAME_DATA_PATH, else a folder under the user's data.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataFolder == null)
                {
                    dataFolder = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    if (string.IsNullOrEmpty(dataFolder))
                        dataFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "truck-game");
                    System.IO.Directory.CreateDirectory(dataFolder);
                }
                return dataFolder;
            }
            // Unity's persistentDataPath is read-only. This stub lets the host set it, which
            // creates the folder and calls PlayerPrefs.Reload.
            set
            {
                dataFolder = value;
                System.IO.Directory.CreateDirectory(value);
                PlayerPrefs.Reload();
            }
        }

        public static NetworkReachability internetReachability
        {
            get { return WWW.ServerBase == null ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return Engine.LoadAsync(levelName);
        }

        public static void Quit()
        {
            // Only sets QuitRequested, which stops Step from running further frames. Unlike Unity,
            // the application keeps running, and OnApplicationQuit is sent only when the host
            // calls Shutdown.
            Engine.QuitRequested = true;
        }
    }
}
