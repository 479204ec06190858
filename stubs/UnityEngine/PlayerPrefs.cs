// Stand-in for UnityEngine's PlayerPrefs: an in-memory key/value store (cleared by Host.Reset).
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class PlayerPrefs
    {
        /// <summary>
        /// Values stay in memory for this process only, unlike Unity, which keeps them on disk
        /// across runs.
        /// </summary>
        private static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => s_Values[key] = value;

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => s_Values[key] = value ?? "";

        public static bool HasKey(string key) => s_Values.ContainsKey(key);
        public static void DeleteAll() => s_Values.Clear();

        /// <summary>Nothing is written to disk.</summary>
        public static void Save()
        {
        }

        internal static void Reset()
        {
            s_Values.Clear();
        }
    }
}
