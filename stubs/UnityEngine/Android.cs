// Stand-in for UnityEngine's AndroidJavaObject and AndroidJavaClass (no Android device here): each call is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string m_Description;

        public AndroidJavaObject(string className, params object[] args)
            : this("AndroidJavaObject(" + className + ")")
        {
            Console.WriteLine("[android] new " + m_Description + Arguments(args));
        }

        internal AndroidJavaObject(string description)
        {
            m_Description = description;
        }

        public T GetStatic<T>(string fieldName)
        {
            Console.WriteLine("[android] " + m_Description + ".GetStatic " + fieldName);
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject("AndroidJavaObject(" + m_Description + "." + fieldName + ")");
            }
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine("[android] " + m_Description + ".CallStatic " + methodName + Arguments(args));
        }

        public void Dispose()
        {
            Console.WriteLine("[android] dispose " + m_Description);
        }

        public override string ToString()
        {
            return m_Description;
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
            : base("AndroidJavaClass(" + className + ")")
        {
            Console.WriteLine("[android] class " + className);
        }
    }
}
