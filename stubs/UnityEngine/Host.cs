// The host-facing door of the engine stand-in (not a Unity class): what Unity's editor and player would do for
// the game: a fresh world, building scene objects, registering prefabs, stepping frames on the simulated
// clock, and setting input and pausing the app. The engine's work is done in Engine, Coroutines, Cloner...
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>URLs given to Application.OpenURL.</summary>
        public static readonly List<string> openedUrls = new List<string>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool quitCalled;

        /// <summary>Everything Debug.Log* printed (errors start "Error: ", exceptions "Exception: ").</summary>
        public static readonly List<string> log = new List<string>();

        /// <summary>Exceptions thrown by game code inside a message, coroutine, Invoke or handler (logged, not rethrown).</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        /// <summary>Also print Debug.Log to the Console (default true).</summary>
        public static bool echoLog = true;

        /// <summary>Scenes "in the build settings": Scene.buildIndex is the index of its name here (-1 if absent).</summary>
        public static List<string> sceneNames = new List<string>();

        public static string streamingAssetsPath = DefaultStreamingAssetsPath;

        private static string DefaultStreamingAssetsPath => Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");

        /// <summary>Raised once a frame after Updates, coroutines and Invokes, before LateUpdate (DOTween steps here).</summary>
        internal static event Action OnFrame;

        /// <summary>Raised by ApplicationPause after the scripts got OnApplicationPause.</summary>
        internal static event Action<bool> OnApplicationPaused;

        /// <summary>Raised at the end of Reset (libs clear their own state here).</summary>
        internal static event Action OnReset;

        /// <summary>
        /// A fresh world: every object dropped (without messages), prefabs, PlayerPrefs, time, input, log, URLs,
        /// exceptions and scene handlers back to their defaults, Random seeded
        /// with 0; then OnReset. sceneNames and streamingAssetsPath (build settings) are kept.
        /// </summary>
        public static void Reset()
        {
            Engine.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            SceneManager.Reset();
            Random.InitState(0);
            openedUrls.Clear();
            quitCalled = false;
            log.Clear();
            exceptions.Clear();
            OnReset?.Invoke();
        }

        /// <summary>
        /// Builds scene objects as a loaded scene would: inside, scripts get no Awake/OnEnable; when build
        /// returns, every script on an active object gets Awake then OnEnable (in creation order).
        /// </summary>
        public static void Build(Action build)
        {
            Engine.suspend++;
            try
            {
                build();
            }
            finally
            {
                Engine.suspend--;
            }
            if (Engine.suspend == 0)
            {
                Engine.RefreshAll();
            }
        }

        /// <summary>Build that returns a value (e.g. the root object).</summary>
        public static T Build<T>(Func<T> build)
        {
            T result = default;
            Build(() => { result = build(); });
            return result;
        }

        /// <summary>
        /// Registers a prefab: Resources.Load&lt;GameObject&gt;(path) runs the factory once (objects made inside are
        /// assets: no messages, not in the scene) and returns its result; Instantiate copies it.
        /// </summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            Resources.Register(path, build);
        }

        /// <summary>A UI object: a GameObject whose transform is a RectTransform, under parent (local pose zero).</summary>
        public static GameObject NewUI(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        /// <summary>Runs frames.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Engine.Step();
            }
        }

        /// <summary>Runs frames until at least seconds of simulated time have passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds - 1e-4f;
            while (Time.time < end)
            {
                Engine.Step();
            }
        }

        /// <summary>Runs frames until done() is true (checked before each frame) or maxSeconds passed; returns done().</summary>
        public static bool RunUntil(Func<bool> done, float maxSeconds = 60f)
        {
            float end = Time.time + maxSeconds;
            while (!done())
            {
                if (Time.time >= end)
                {
                    return false;
                }
                Engine.Step();
            }
            return true;
        }

        /// <summary>The mouse (screen pixels) and whether button 0 is held; Down/Up show in the next frame only.</summary>
        public static void SetMouse(Vector3 screenPos, bool held)
        {
            Input.SetMouse(screenPos, held);
        }

        /// <summary>The touches seen from the next frame on (until set again; none by default).</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.SetTouches(touches);
        }

        /// <summary>A key press: GetKeyDown/GetKey are true during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
        }

        /// <summary>Sends OnApplicationPause(paused) to every active, enabled script, as the player does; then
        /// OnApplicationPaused (the SDK stand-in sends its resume message here).</summary>
        public static void ApplicationPause(bool paused)
        {
            Engine.SendApplicationPause(paused);
            OnApplicationPaused?.Invoke(paused);
        }

        /// <summary>Loads a scene at once, outside a frame (end-of-frame rules as for LoadSceneAsync).</summary>
        public static void LoadScene(string name)
        {
            SceneManager.Load(name, null);
        }

        internal static void RaiseFrame()
        {
            Action handler = OnFrame;
            if (handler == null)
            {
                return;
            }
            foreach (Action a in handler.GetInvocationList())
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Messages.Report(e);
                }
            }
        }
    }
}
