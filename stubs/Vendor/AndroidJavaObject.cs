// Stand-in for UnityEngine.AndroidJavaObject: a Java object seen from C#. There is no Java here;
// the object holds the static fields its maker set, and reading an unknown field throws as a
// missing Java field would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AndroidJavaObject
    {
        private readonly string m_ClassName;
        private readonly Dictionary<string, object> m_Statics = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            object value;
            if (!m_Statics.TryGetValue(fieldName, out value))
            {
                throw new InvalidOperationException("No static field " + fieldName + " in " + m_ClassName);
            }
            return (T)value;
        }

        public void SetStatic<T>(string fieldName, T val)
        {
            m_Statics[fieldName] = val;
        }
    }
}
