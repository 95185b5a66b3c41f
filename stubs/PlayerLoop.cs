// Stand-in for Unity's player loop (UnityEngine): MonoBehaviour's Start and Update, coroutines, Time,
// messages to every behaviour, and scene loading (UnityEngine.SceneManagement). The player steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            // The routine is kept in one global list with no link to this behaviour, so it keeps
            // stepping after its GameObject is deactivated. Unity stops a behaviour's coroutines
            // when its GameObject is deactivated.
            PlayerLoop.routines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in PlayerLoop.routines.Where(c => c.root == routine).ToList())
            {
                coroutine.done = true;
                PlayerLoop.routines.Remove(coroutine);
            }
        }

        internal override Component CopyTo(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CopyTo(owner);
            copy.started = false;
            return copy;
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class Coroutine : YieldInstruction
    {
        internal IEnumerator root;
        internal bool done;
        private Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waiting;
        private float resumeAt;
        private int steppedInFrame = -1;

        internal Coroutine(IEnumerator routine)
        {
            root = routine;
            stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (done || steppedInFrame == Time.frameCount && !(endOfFrame && waiting is WaitForEndOfFrame))
                return false;
            if (waiting is WaitForEndOfFrame)
                return endOfFrame;
            if (waiting is Coroutine child)
                return child.done;
            if (waiting is WaitForSeconds)
                return Time.time >= resumeAt;
            return !endOfFrame;
        }

        // Runs the routine up to its next yield; a yielded IEnumerator runs nested in it
        internal void Step()
        {
            steppedInFrame = Time.frameCount;
            while (true)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        done = true;
                        PlayerLoop.routines.Remove(this);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (current is Coroutine child && child.done)
                    continue;
                waiting = current;
                if (current is WaitForSeconds wait)
                    resumeAt = Time.time + wait.seconds;
                return;
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float time;
        public static float realtimeSinceStartup;
        public static int frameCount;
    }

    // The host's side of the loop: the player builds scenes, steps frames and sends messages
    public static class PlayerLoop
    {
        /// <summary>
        /// Each frame advances by this fixed sixtieth of a second. In Unity, deltaTime and
        /// unscaledDeltaTime follow the real time each frame took.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        public static Action<int> sceneBuilder;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        private static int pendingScene = -1;

        public static IEnumerable<GameObject> Objects => objects;

        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            pendingScene = -1;
            Time.timeScale = 1f;
            Time.deltaTime = Time.unscaledDeltaTime = Time.time = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Random.Reset();
            Input.Reset();
            PlayerPrefs.Unload();
            Application.quitting = false;
            SmartLocalization.LanguageManager.Unload();
        }

        public static void LoadScene(int index)
        {
            objects.Clear();
            routines.Clear();
            pendingScene = -1;
            sceneBuilder(index);
        }

        internal static void RequestScene(int index)
        {
            pendingScene = index;
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledDeltaTime = FrameTime;
            Time.realtimeSinceStartup += FrameTime;
            // Only Start and Update are called here. Unity also calls Awake, OnEnable, FixedUpdate
            // and LateUpdate in its loop, but this stub never runs them.
            foreach (MonoBehaviour behaviour in ActiveBehaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in ActiveBehaviours())
                Call(behaviour, "Update");
            foreach (Coroutine coroutine in routines.ToList().Where(c => c.Ready(false)))
                coroutine.Step();
            foreach (Coroutine coroutine in routines.ToList().Where(c => c.Ready(true)))
                coroutine.Step();
            Input.EndFrame();
            if (pendingScene >= 0)
                LoadScene(pendingScene);
        }

        // Sends a message such as OnApplicationFocus to every active behaviour
        public static void Send(string message, object value)
        {
            foreach (MonoBehaviour behaviour in ActiveBehaviours())
                Call(behaviour, message, value);
        }

        private static List<MonoBehaviour> ActiveBehaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        private static void Call(MonoBehaviour behaviour, string name, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null);
            method?.Invoke(behaviour, args);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// This returns nothing, while Unity returns an AsyncOperation. The requested scene is
        /// built in one step at the end of the current Frame, after its coroutines.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            PlayerLoop.RequestScene(sceneBuildIndex);
        }
    }
}
