// Stand-in for UnityEngine's Object (no engine here): name, null-equality of destroyed objects, Destroy, Instantiate.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : m_Name; }
            set { m_Name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_Destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_Destroyed;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && m_Destroyed);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        // At the end of the frame (Engine.Step's last phase).
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Engine.AddPendingDestroy(obj);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, true);
        }

        private static Object Clone(Object original, Transform parent, bool hasParent)
        {
            GameObject source = original as GameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyHierarchy(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyMembers(from, (Component)pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            Transform t = copy.transform;
            if (hasParent)
            {
                t.SetParentRaw(parent);
            }
            else
            {
                t.localPosition = source.transform.position;
                t.localRotation = source.transform.rotation;
            }
            copy.AwakeHierarchy();
            return map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform, false);
            copy.layer = source.layer;
            copy.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = copy;
            Transform from = source.transform;
            Transform to = copy.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            foreach (Component c in source.m_Components)
            {
                if (!(c is Transform))
                {
                    map[c] = copy.AddComponentRaw(c.GetType());
                }
            }
            for (int i = 0; i < from.childCount; i++)
            {
                GameObject child = CopyHierarchy(from.GetChild(i).gameObject, map);
                child.transform.SetParentRaw(to);
            }
            return copy;
        }

        private static void CopyMembers(Component from, Component to, Dictionary<Object, Object> map)
        {
            Type type = from.GetType();
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (IsEventLike(f.FieldType))
                {
                    continue;
                }
                f.SetValue(to, Remap(f.GetValue(from), map));
            }
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!p.CanRead || !p.CanWrite || p.GetSetMethod() == null || p.GetGetMethod() == null
                    || IsEventLike(p.PropertyType) || p.DeclaringType == typeof(Object))
                {
                    continue;
                }
                p.SetValue(to, Remap(p.GetValue(from), map));
            }
        }

        private static bool IsEventLike(Type t)
        {
            return typeof(Delegate).IsAssignableFrom(t);
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            return value;
        }
    }
}
