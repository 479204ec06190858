// Stand-in for what Unity's serializer does to a new script: its serialized fields (public or [SerializeField])
// never stay null — strings become "", arrays and lists empty, and [Serializable] classes such as UnityEvent
// are made — as they are for a script added to an object or loaded from a scene.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        internal static void FillDefaults(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && f.GetValue(c) == null)
                    {
                        object value = MakeDefault(f.FieldType);
                        if (value != null)
                        {
                            f.SetValue(c, value);
                        }
                    }
                }
            }
        }

        private static object MakeDefault(Type type)
        {
            if (type == typeof(string))
            {
                return string.Empty;
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            bool serializable = type.IsDefined(typeof(SerializableAttribute), false) || typeof(IList).IsAssignableFrom(type)
                || (type.Namespace != null && type.Namespace.StartsWith("UnityEngine.Events"));
            if (serializable && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
                && type.GetConstructor(Type.EmptyTypes) != null)
            {
                return Activator.CreateInstance(type);
            }
            return null;
        }
    }
}
