// Stand-in for the game engine's player loop: the open scene's objects, fixed 1/30 s frames that
// call the scripts' Awake / Start / FixedUpdate / Update / OnDestroy by name (public or private),
// the physics step, Invoke timers, coroutines, scene loading and end-of-frame destruction.
// Host.Open / Step / Run and Host.scenes are the entry for the program that hosts the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame lasts exactly 1/30 s here, unlike the engine, whose frame time varies.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        private const float Epsilon = 1e-4f;

        /// <summary>Scene builders by build index, for SceneManager.LoadSceneAsync.</summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        /// <summary>Exceptions the scripts threw; like the engine, the loop logs them and goes on.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Timer> invokes = new List<Timer>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static bool building;
        private static AsyncOperation loading;
        private static int loadingIndex;

        private class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
            public float repeat;
        }

        /// <summary>Starts afresh with the scene that build makes and runs its first frame, at time 0.</summary>
        public static void Open(Action build)
        {
            Time.frameCount = -1;
            Input.Reset();
            // Reseeded with 0 on every Open, so runs repeat exactly; the engine seeds Random
            // differently at each start.
            Random.InitState(0);
            errors.Clear();
            Load(build);
            Frame();
        }

        private static void Load(Action build)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            doomed.Clear();
            Physics.Clear();
            loading = null;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                Awaken(go);
            }
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>Runs frames for the given number of seconds.</summary>
        public static void Run(float seconds)
        {
            Step((int)Math.Round(seconds / FrameTime));
        }

        private static void Frame()
        {
            Time.frameCount++;
            Input.NextFrame();
            foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (!mb.started && Live(mb))
                {
                    mb.started = true;
                    if (Call(mb, "Start", new object[0], false) is IEnumerator routine)
                    {
                        StartCoroutine(mb, routine);
                    }
                }
            }
            // FixedUpdate and one physics step run exactly once per frame here; the engine runs
            // them on their own fixed timestep, zero or more times per frame.
            Each("FixedUpdate");
            Physics.Step();
            Each("Update");
            RunInvokes();
            RunCoroutines();
            if (loading != null)
            {
                // A load always takes 60 frames (2 s) here, because progress grows by 1/60 each
                // frame; the engine's progress follows the actual loading work.
                loading.progress = Math.Min(1f, loading.progress + FrameTime / 2f);
                if (loading.progress >= 1f)
                {
                    loading.isDone = true;
                    Action build;
                    Load(scenes.TryGetValue(loadingIndex, out build) ? build : () => Debug.Log("scene " + loadingIndex + " is not registered"));
                }
            }
            foreach (KeyValuePair<Object, float> entry in doomed.ToArray())
            {
                if (entry.Value <= Time.time + Epsilon)
                {
                    doomed.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
        }

        private static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.isActiveAndEnabled;
        }

        private static void Each(string method)
        {
            foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (mb.started && Live(mb))
                {
                    Call(mb, method, new object[0], false);
                }
            }
        }

        /// <summary>Calls Awake on the object's scripts, and its children's, once they are active.</summary>
        internal static void Awaken(GameObject go)
        {
            if (building || !go.inScene || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake", new object[0], false);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Awaken(child.gameObject);
            }
        }

        /// <summary>Calls a script's method by name; a missing method is an error only when required.</summary>
        internal static object Call(MonoBehaviour mb, string name, object[] args, bool required)
        {
            string key = mb.GetType().FullName + "." + name + "/" + args.Length;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = mb.GetType(); method == null && t != null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == args.Length)
                        {
                            method = m;
                        }
                    }
                }
                methods[key] = method;
            }
            if (method == null)
            {
                if (required)
                {
                    Report(new MissingMethodException(mb.GetType().Name, name));
                }
                return null;
            }
            try
            {
                return method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        private static void Report(Exception e)
        {
            errors.Add(e);
            Debug.Log("Exception: " + e);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Timer { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(t => t.owner == owner && (method == null || t.method == method));
        }

        private static void RunInvokes()
        {
            foreach (Timer timer in invokes.ToArray())
            {
                if (!invokes.Contains(timer) || timer.at > Time.time + Epsilon)
                {
                    continue;
                }
                if (timer.owner == null)
                {
                    invokes.Remove(timer);
                    continue;
                }
                if (timer.repeat > 0f)
                {
                    timer.at += timer.repeat;
                }
                else
                {
                    invokes.Remove(timer);
                }
                Call(timer.owner, timer.method, new object[0], true);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Advance(co);
            if (!co.done)
            {
                coroutines.Add(co);
            }
            return co;
        }

        private static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
                co.done = true;
                return;
            }
            co.wait = co.routine.Current;
            co.resumeAt = Time.time;
            co.frame = Time.frameCount;
            if (co.wait is WaitForSeconds w)
            {
                co.resumeAt += w.seconds;
            }
            else if (co.wait is IEnumerator nested)
            {
                co.wait = StartCoroutine(co.owner, nested);
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner == null || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    coroutines.Remove(co);
                    continue;
                }
                bool ready = co.frame < Time.frameCount && co.resumeAt <= Time.time + Epsilon;
                if (co.wait is AsyncOperation op)
                {
                    ready = op.isDone;
                }
                else if (co.wait is Coroutine inner)
                {
                    ready = inner.done;
                }
                if (ready)
                {
                    Advance(co);
                }
            }
        }

        internal static void LoadScene(int index, AsyncOperation op)
        {
            loading = op;
            loadingIndex = index;
        }

        internal static void Destroy(Object obj, float at)
        {
            doomed.Add(new KeyValuePair<Object, float>(obj, at));
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null)
            {
                var c = (Component)obj;
                Farewell(c);
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                Farewell(c);
            }
            go.destroyed = true;
            go.transform.SetParent(null, false);
            objects.Remove(go);
        }

        private static void Farewell(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                Call(mb, "OnDestroy", new object[0], false);
            }
            c.destroyed = true;
        }
    }
}
