// Stand-in for UnityEngine's AndroidJavaObject and AndroidJavaClass (no Android device here): each call is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string m_Kind;
        private readonly string m_Name;

        internal AndroidJavaObject(string kind, string name)
        {
            m_Kind = kind;
            m_Name = name;
        }

        public T GetStatic<T>(string fieldName)
        {
            Console.WriteLine("[android] " + this + ".GetStatic " + fieldName);
            return (T)(object)new AndroidJavaObject("AndroidJavaObject", m_Name + "." + fieldName);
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
            foreach (object arg in args)
            {
                parts.Add(arg.ToString());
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
