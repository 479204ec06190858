// Stand-in for Unity's message dispatch (internal): finds Awake, Update, ... by name at any access level
// on the type or its bases (the most derived declaration wins), caches it per type, and calls it; an
// exception thrown by game code is logged and kept in Host.exceptions, and the frame goes on.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static partial class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The message method with no parameter (or paramCount), or null.</summary>
        internal static MethodInfo Find(Type type, string name, int paramCount = 0)
        {
            (Type, string, int) key = (type, name, paramCount);
            if (!s_Cache.TryGetValue(key, out MethodInfo found))
            {
                found = FindByName(type, name, paramCount);
                s_Cache[key] = found;
            }
            return found;
        }

        /// <summary>Walks from the most derived type to its bases, stopping at the engine's own classes.</summary>
        internal static MethodInfo FindByName(Type type, string name, int paramCount)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        internal static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m != null)
            {
                Call(b, m, null);
            }
        }

        /// <summary>Invokes; a thrown exception is reported, not rethrown.</summary>
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
            return null;
        }

        /// <summary>Logs an exception from game code (Console and Host.log) and keeps it in Host.exceptions.</summary>
        internal static void Report(Exception e)
        {
            Host.exceptions.Add(e);
            Debug.LogException(e);
        }

        /// <summary>SendMessage: every script on the object with a method of that name.</summary>
        internal static void Send(GameObject go, string methodName, object value, bool hasValue)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed)
                {
                    continue;
                }
                MethodInfo m = null;
                if (hasValue)
                {
                    m = Find(mb.GetType(), methodName, 1);
                }
                if (m != null)
                {
                    Call(mb, m, new[] { value });
                    continue;
                }
                m = Find(mb.GetType(), methodName, 0);
                if (m != null)
                {
                    Call(mb, m, null);
                }
            }
        }
    }
}
