// Stand-in for UnityEngine's GameObject (no engine here): components, activation, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal readonly bool m_InScene;
        private readonly Transform m_Transform;

        public GameObject(string name) : this(name, false, false)
        {
        }

        public GameObject(string name, params Type[] components)
            : this(name, Array.Exists(components, t => typeof(RectTransform).IsAssignableFrom(t)), false)
        {
        }

        // template: a Resources prefab (not in the scene, never updated).
        internal GameObject(string name, bool rect, bool template)
        {
            this.name = name;
            m_InScene = !template;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (m_InScene)
            {
                Engine.Objects.Add(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            HierarchyChanged(was);
        }

        // After activation or parenting: Awake on newly active behaviours; coroutines end on deactivation.
        internal void HierarchyChanged(bool wasActive)
        {
            if (!m_InScene)
            {
                return;
            }
            bool now = activeInHierarchy;
            if (now && !wasActive)
            {
                AwakeHierarchy();
            }
            else if (!now && wasActive)
            {
                Engine.StopCoroutinesBelow(this);
            }
        }

        internal void AwakeHierarchy()
        {
            if (!m_InScene || !activeInHierarchy)
            {
                return;
            }
            AwakeBelow(this);
        }

        private static void AwakeBelow(GameObject go)
        {
            if (!go.m_ActiveSelf || go.m_Destroyed)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Engine.Awake(mb);
                }
            }
            Transform t = go.transform;
            for (int i = 0; i < t.m_Children.Count; i++)
            {
                AwakeBelow(t.m_Children[i].m_GameObject);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = AddComponentRaw(type);
            if (c is MonoBehaviour mb && m_InScene && activeInHierarchy)
            {
                Engine.Awake(mb);
            }
            return c;
        }

        // Constructor and field initializers run; no Awake.
        internal Component AddComponentRaw(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        // Unity's default: only active objects are searched.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            return FindInChildren<T>(this);
        }

        private static T FindInChildren<T>(GameObject go)
        {
            if (!go.m_ActiveSelf)
            {
                return default(T);
            }
            T found = go.GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in go.transform.m_Children)
            {
                found = FindInChildren<T>(child.m_GameObject);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        // Active scene objects only, by name.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.m_Destroyed && go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
