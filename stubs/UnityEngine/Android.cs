// Stand-in for UnityEngine's AndroidJavaObject and AndroidJavaClass (no Android device here): each call is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string m_Kind;
        private readonly string m_Name;

        public AndroidJavaObject(string className, params object[] args)
            : this("AndroidJavaObject", className)
        {
            Console.WriteLine("[android] new " + this + Arguments(args));
        }

        internal AndroidJavaObject(string kind, string name)
        {
            m_Kind = kind;
            m_Name = name;
        }

        public T GetStatic<T>(string fieldName)
        {
            Console.WriteLine("[android] " + this + ".GetStatic " + fieldName);
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject("AndroidJavaObject", m_Name + "." + fieldName);
            }
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine("[android] " + this + ".CallStatic " + methodName + Arguments(args));
        }

        public void Dispose()
        {
            Console.WriteLine("[android] dispose " + this);
        }

        public override string ToString()
        {
            return m_Kind + "(" + m_Name + ")";
        }

        private static string Arguments(object[] args)
        {
            var parts = new List<string>();
            foreach (object arg in args ?? new object[0])
            {
                parts.Add(arg == null ? "null" : arg.ToString());
            }
            return "(" + string.Join(", ", parts) + ")";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base("AndroidJavaClass", className)
        {
            Console.WriteLine("[android] class " + className);
        }
    }
}
