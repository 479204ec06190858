// Stand-in for Unity's Instantiate (internal): deep copy of a GameObject hierarchy. Components are copied field
// by field (all instance fields of the type and its bases, except the engine's bookkeeping); references to
// objects inside the copied hierarchy are pointed at the copies (also inside arrays, List<T>, Dictionary,
// HashSet and plain serializable objects, which are cloned); delegates whose target is a copied component are
// rebound to the copy; everything else outside stays shared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static partial class Cloner
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                return CloneAsset(original);
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copyRoot;
            Engine.suspend++;
            try
            {
                copyRoot = CopyHierarchy(srcRoot, map);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component src && !(src is Transform))
                    {
                        CopyFields(src, pair.Value, src.GetType(), map);
                    }
                }
                copyRoot.name = srcRoot.name + "(Clone)";
                Transform st = srcRoot.transform;
                Transform ct = copyRoot.transform;
                if (parent != null)
                {
                    ct.SetParent(parent, false);
                    if (worldSpace)
                    {
                        ct.position = st.position;
                        ct.rotation = st.rotation;
                    }
                }
                else
                {
                    ct.m_LocalPosition = st.position;
                    ct.m_LocalRotation = st.rotation;
                    ct.m_LocalScale = st.lossyScale;
                }
            }
            finally
            {
                Engine.suspend--;
            }
            // Awake and OnEnable of the copy (if active) run at once.
            Engine.RefreshHierarchy(copyRoot);
            if (original is Component oc)
            {
                return (Object)map[oc];
            }
            return copyRoot;
        }

        private static GameObject CopyHierarchy(GameObject src, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(src.name);
            map[src] = copy;
            copy.tag = src.tag;
            copy.m_ActiveSelf = src.m_ActiveSelf;
            if (src.transform is RectTransform)
            {
                Engine.PromoteToRect(copy);
            }
            Transform st = src.transform;
            Transform ct = copy.transform;
            map[st] = ct;
            ct.m_LocalPosition = st.m_LocalPosition;
            ct.m_LocalRotation = st.m_LocalRotation;
            ct.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform sr && ct is RectTransform cr)
            {
                cr.m_SizeDelta = sr.m_SizeDelta;
                cr.m_Pivot = sr.m_Pivot;
            }
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                map[c] = Engine.CreateComponent(copy, c.GetType());
            }
            foreach (Transform child in st.m_Children)
            {
                if (child.m_Destroyed)
                {
                    continue;
                }
                GameObject cc = CopyHierarchy(child.m_GameObject, map);
                cc.transform.m_Parent = ct;
                ct.m_Children.Add(cc.transform);
            }
            return copy;
        }

        /// <summary>Sprites, materials, textures...: a memberwise copy.</summary>
        private static Object CloneAsset(Object original)
        {
            Object copy = original.CloneShallow();
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            map[original] = copy;
            CopyFields(original, copy, original.GetType(), map);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>Instance fields of the type and its bases that Instantiate copies.</summary>
        private static FieldInfo[] FieldsOf(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            // Every instance field from the script's own classes is copied, private and
            // non-serialized ones included; Unity copies only serialized fields, so in a Unity
            // clone the other fields keep the values from the constructor and field initializers.
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject))
                {
                    continue;
                }
                list.AddRange(t.GetFields(Flags));
            }
            fields = list.ToArray();
            s_Fields[type] = fields;
            return fields;
        }

        private static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in FieldsOf(type))
            {
                f.SetValue(dst, Remap(f.GetValue(src), map));
            }
        }

        /// <summary>The copy's value for a field value of the original.</summary>
        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal)
            {
                return value;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is Object)
            {
                // Outside the copied hierarchy: shared, as in Unity.
                return value;
            }
            if (type.IsValueType)
            {
                return RemapStruct(value, type, map);
            }
            // Here a plain delegate is carried over and rebound to the copied component; Unity
            // does not serialize plain delegates, so a Unity clone keeps whatever the field
            // initializer gives.
            if (value is Delegate d)
            {
                return RemapDelegate(d, map);
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                map[value] = copy;
                Type et = type.GetElementType();
                if (!et.IsPrimitive && !et.IsEnum && et != typeof(string))
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Remap(array.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            if (type.IsGenericType)
            {
                Type def = type.GetGenericTypeDefinition();
                // These collections and Dictionary are all cloned here; Unity serializes only List
                // among them, so in a Unity clone the others come from field initializers.
                if (def == typeof(List<>) || def == typeof(HashSet<>) || def == typeof(Queue<>) || def == typeof(Stack<>) || def == typeof(LinkedList<>))
                {
                    return RemapCollection(value, type, def, map);
                }
                if (def == typeof(Dictionary<,>))
                {
                    IDictionary src = (IDictionary)value;
                    IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                    map[value] = copy;
                    foreach (DictionaryEntry e in src)
                    {
                        copy[Remap(e.Key, map)] = Remap(e.Value, map);
                    }
                    return copy;
                }
            }
            if (IsCloneable(type))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                CopyAllFields(value, copy, type, map);
                return copy;
            }
            return value;
        }

        private static object RemapCollection(object value, Type type, Type def, Dictionary<object, object> map)
        {
            List<object> items = new List<object>();
            foreach (object item in (IEnumerable)value)
            {
                items.Add(Remap(item, map));
            }
            if (def == typeof(Stack<>))
            {
                items.Reverse();
            }
            object copy = Activator.CreateInstance(type);
            map[value] = copy;
            MethodInfo add = type.GetMethod(def == typeof(Queue<>) ? "Enqueue" : def == typeof(Stack<>) ? "Push" : def == typeof(LinkedList<>) ? "AddLast" : "Add", new[] { type.GetGenericArguments()[0] });
            foreach (object item in items)
            {
                add.Invoke(copy, new[] { item });
            }
            return copy;
        }

        private static object RemapStruct(object value, Type type, Dictionary<object, object> map)
        {
            if (type.Namespace == "UnityEngine" || type.IsPrimitive)
            {
                return value;
            }
            object boxed = value;
            foreach (FieldInfo f in AllFields(type))
            {
                if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && f.FieldType != typeof(string))
                {
                    f.SetValue(boxed, Remap(f.GetValue(boxed), map));
                }
            }
            return boxed;
        }

        private static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate[] parts = d.GetInvocationList();
            bool changed = false;
            for (int i = 0; i < parts.Length; i++)
            {
                Delegate p = parts[i];
                if (p.Target != null && map.TryGetValue(p.Target, out object newTarget) && newTarget is Component)
                {
                    parts[i] = Delegate.CreateDelegate(d.GetType(), newTarget, p.Method);
                    changed = true;
                }
            }
            return changed ? Delegate.Combine(parts) : d;
        }

        /// <summary>
        /// Plain objects that Unity serializes into the prefab are cloned: [Serializable] classes and the
        /// UnityEngine.* helper classes (UnityEvent and its listener lists); closures and other objects are shared.
        /// </summary>
        private static bool IsCloneable(Type type)
        {
            if (typeof(YieldInstruction).IsAssignableFrom(type) || type.IsDefined(typeof(CompilerGeneratedAttribute), false) || typeof(Delegate).IsAssignableFrom(type) || type.IsPointer || type.IsCOMObject)
            {
                return false;
            }
            if (type.Namespace != null && type.Namespace.StartsWith("System"))
            {
                return false;
            }
            if (type.Namespace != null && type.Namespace.StartsWith("UnityEngine"))
            {
                return true;
            }
            return type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    yield return f;
                }
            }
        }

        private static void CopyAllFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in AllFields(type))
            {
                f.SetValue(dst, Remap(f.GetValue(src), map));
            }
        }
    }
}
