// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode): a load happens at the end of
// the frame: the scene's objects (not DontDestroyOnLoad ones) are destroyed, the active scene changes and
// sceneLoaded is raised; the host's handler builds the new scene's objects (with Host.Build).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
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

        public bool Equals(Scene other) => name == other.name;
        public override bool Equals(object obj) => obj is Scene s && Equals(s);
        public override int GetHashCode() => name.GetHashCode();
    }

    public static partial class SceneManager
    {
        private static Scene s_Active = new Scene("");
        private static readonly List<(string name, AsyncOperation op)> s_Pending = new List<(string, AsyncOperation)>();

        /// <summary>Raised after a load, once the old scene's objects are gone; the host builds the new scene here.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => s_Active;

        /// <summary>Loads at the end of the current frame (or of the next one, when called between frames).</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            s_Pending.Add((sceneName, op));
            return op;
        }

        /// <summary>End of frame: performs the requested loads in order.</summary>
        internal static void ProcessPendingLoads()
        {
            while (s_Pending.Count > 0)
            {
                (string name, AsyncOperation op) = s_Pending[0];
                s_Pending.RemoveAt(0);
                Load(name, op);
            }
        }

        /// <summary>Loads at once (used by the frame loop and by Host.LoadScene).</summary>
        internal static void Load(string name, AsyncOperation op)
        {
            Engine.UnloadScene();
            s_Active = new Scene(name);
            op?.Complete();
            Raise(() => sceneLoaded?.Invoke(new Scene(name), LoadSceneMode.Single));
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

        /// <summary>Drops pending loads and every sceneLoaded handler.</summary>
        internal static void Reset()
        {
            s_Pending.Clear();
            sceneLoaded = null;
            s_Active = new Scene("");
        }
    }
}
