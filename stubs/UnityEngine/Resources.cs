// Stand-in for UnityEngine's Resources: Load returns what the host registered (Host.RegisterPrefab) under the
// path, else a blank placeholder of the asked type named after the path's last part, cached per path and type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Resources
    {
        private static readonly Dictionary<string, Func<GameObject>> s_Factories = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();

        internal static void Register(string path, Func<GameObject> build)
        {
            path = Normalize(path);
            s_Factories[path] = build;
            s_Cache.Remove((path, typeof(GameObject)));
        }

        private static string Normalize(string path) => (path ?? "").Replace('\\', '/').Trim('/');

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = Normalize(path);
            // A request for plain Object is treated as a GameObject request, while Unity returns
            // whatever asset is stored at the path.
            Type type = systemTypeInstance == typeof(Object) ? typeof(GameObject) : systemTypeInstance;
            if (s_Cache.TryGetValue((path, type), out Object cached) && Object.IsAlive(cached))
            {
                return cached;
            }
            Object result;
            if (s_Factories.TryGetValue(path, out Func<GameObject> build) && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                GameObject prefab = BuildAsset(build);
                result = type == typeof(GameObject) ? prefab : prefab != null ? prefab.GetComponent(type) : null;
            }
            else
            {
                // Unity returns null when no asset exists at the path, while this stub builds a
                // new blank object of the requested type.
                result = Placeholder(path, type);
            }
            if (result != null)
            {
                s_Cache[(path, type)] = result;
            }
            return result;
        }

        /// <summary>Runs a prefab factory; the objects it makes are assets (no messages, not in the scene).</summary>
        internal static GameObject BuildAsset(Func<GameObject> build)
        {
            Engine.assetDepth++;
            try
            {
                return build();
            }
            finally
            {
                Engine.assetDepth--;
            }
        }

        private static Object Placeholder(string path, Type type)
        {
            int slash = path.LastIndexOf('/');
            string name = slash >= 0 ? path.Substring(slash + 1) : path;
            if (type == typeof(GameObject))
            {
                return BuildAsset(() => new GameObject(name));
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = BuildAsset(() => new GameObject(name));
                Engine.assetDepth++;
                try
                {
                    return go.AddComponent(type);
                }
                finally
                {
                    Engine.assetDepth--;
                }
            }
            if (type == typeof(Sprite))
            {
                return Sprite.Blank(name);
            }
            if (type == typeof(AudioClip))
            {
                return new AudioClip { name = name };
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return new Texture2D(1, 1) { name = name };
            }
            if (type == typeof(Material))
            {
                return new Material(name);
            }
            try
            {
                Object o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal static void Reset()
        {
            s_Factories.Clear();
            s_Cache.Clear();
        }
    }
}
