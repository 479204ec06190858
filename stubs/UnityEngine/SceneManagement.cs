// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode): a load happens at the end of
// the frame: the scene's objects (not DontDestroyOnLoad ones) are destroyed, the active scene changes and
// sceneLoaded is raised; the host's handler builds the new scene's objects (with Host.Build).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public partial struct Scene : IEquatable<Scene>
    {
        private readonly string m_Name;

        internal Scene(string name)
        {
            m_Name = name ?? "";
        }

        public string name => m_Name ?? "";

        /// <summary>The index of the name in Host.sceneNames, or -1.</summary>
        public int buildIndex => Host.sceneNames.IndexOf(name);

        public bool isLoaded => this == SceneManager.GetActiveScene();

        public string path => "Assets/Scenes/" + name + ".unity";

        public bool IsValid() => !string.IsNullOrEmpty(m_Name);

        public int handle => name.GetHashCode();

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject g in Engine.SceneObjects())
            {
                if (g.transform.parent == null)
                {
                    roots.Add(g);
                }
            }
            return roots.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.name == b.name;
        public static bool operator !=(Scene a, Scene b) => a.name != b.name;
        public bool Equals(Scene other) => name == other.name;
        public override bool Equals(object obj) => obj is Scene s && Equals(s);
        public override int GetHashCode() => name.GetHashCode();
    }

    public static partial class SceneManager
    {
        private static Scene s_Active = new Scene("");
        private static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(string, LoadSceneMode, AsyncOperation)>();

        /// <summary>Raised after a load, once the old scene's objects are gone; the host builds the new scene here.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static event Action<Scene> sceneUnloaded;

        public static event Action<Scene, Scene> activeSceneChanged;

        public static int sceneCount => 1;

        public static int sceneCountInBuildSettings => Host.sceneNames.Count;

        public static Scene GetActiveScene() => s_Active;

        public static Scene GetSceneByName(string name) => new Scene(name);

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < Host.sceneNames.Count ? new Scene(Host.sceneNames[buildIndex]) : new Scene("");
        }

        public static bool SetActiveScene(Scene scene)
        {
            s_Active = scene;
            return true;
        }

        /// <summary>Loads at the end of the current frame (or of the next one, when called between frames).</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            s_Pending.Add((sceneName, mode, op));
            return op;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(NameOf(sceneBuildIndex));

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName, mode);

        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(NameOf(sceneBuildIndex));

        private static string NameOf(int index) => index >= 0 && index < Host.sceneNames.Count ? Host.sceneNames[index] : index.ToString();

        /// <summary>End of frame: performs the requested loads in order.</summary>
        internal static void ProcessPendingLoads()
        {
            while (s_Pending.Count > 0)
            {
                (string name, LoadSceneMode mode, AsyncOperation op) = s_Pending[0];
                s_Pending.RemoveAt(0);
                Load(name, mode, op);
            }
        }

        /// <summary>Loads at once (used by the frame loop and by Host.LoadScene).</summary>
        internal static void Load(string name, LoadSceneMode mode, AsyncOperation op)
        {
            Scene old = s_Active;
            if (mode == LoadSceneMode.Single)
            {
                Engine.UnloadScene();
                Raise(() => sceneUnloaded?.Invoke(old));
                s_Active = new Scene(name);
                Time.MarkLevelLoad();
                Raise(() => activeSceneChanged?.Invoke(old, s_Active));
            }
            op?.Complete();
            Raise(() => sceneLoaded?.Invoke(new Scene(name), mode));
        }

        private static void Raise(Action a)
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

        /// <summary>Drops pending loads and every sceneLoaded / sceneUnloaded / activeSceneChanged handler.</summary>
        internal static void Reset()
        {
            s_Pending.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
            s_Active = new Scene("");
        }
    }
}
