// Stand-in for Unity's player loop (no engine here): frames, messages by reflection, coroutines, destroys; plus Time and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Every live scene object (never prefab templates), in creation order, active or not.
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<MonoBehaviour> s_ToStart = new List<MonoBehaviour>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages =
            new Dictionary<Type, Dictionary<string, MethodInfo>>();

        // One frame of 0.02 s.
        public static void Step()
        {
            Time.Advance();
            StartPhase();
            Broadcast("FixedUpdate");
            PhysicsWorld.Step();
            RunCoroutines(true);
            Broadcast("Update");
            RunCoroutines(false);
            DG.Tweening.TweenRunner.Update(Time.deltaTime);
            Broadcast("LateUpdate");
            Broadcast("OnGUI");
            GUI.EndFrame();
            DestroyPending();
        }

        // Removes every scene object at once (no messages) and clears the frame state.
        public static void Reset()
        {
            foreach (GameObject go in Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
            Objects.Clear();
            s_PendingDestroy.Clear();
            s_Coroutines.Clear();
            s_ToStart.Clear();
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            Random.Reset();
            PhysicsWorld.Reset();
            DG.Tweening.TweenRunner.Reset();
        }

        // Calls the message on every behaviour of target, if target is active in the hierarchy; arg null: no parameter.
        internal static void SendMessage(GameObject target, string message, object arg)
        {
            if (target == null || !target.m_InScene || !target.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in target.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    Call(mb, message, arg);
                }
            }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.m_Awoken || mb.m_Destroyed)
            {
                return;
            }
            mb.m_Awoken = true;
            s_ToStart.Add(mb);
            Call(mb, "Awake", null);
        }

        private static void StartPhase()
        {
            for (int i = 0; i < s_ToStart.Count; i++)
            {
                MonoBehaviour mb = s_ToStart[i];
                if (mb.m_Destroyed)
                {
                    continue;
                }
                if (mb.gameObject.activeInHierarchy)
                {
                    mb.m_Started = true;
                    Call(mb, "Start", null);
                }
            }
            s_ToStart.RemoveAll(mb => mb.m_Started || mb.m_Destroyed);
        }

        // Started behaviours of active objects, in creation order.
        private static void Broadcast(string message)
        {
            GameObject[] objects = Objects.ToArray();
            foreach (GameObject go in objects)
            {
                if (go.m_Destroyed || !Receives(go, message) || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.m_Started && !mb.m_Destroyed
                        && FindMessage(mb.GetType(), message) != null && go.activeInHierarchy)
                    {
                        Call(mb, message, null);
                    }
                }
            }
        }

        private static bool Receives(GameObject go, string message)
        {
            List<Component> components = go.m_Components;
            for (int i = 0; i < components.Count; i++)
            {
                if (components[i] is MonoBehaviour mb && mb.m_Started && FindMessage(mb.GetType(), message) != null)
                {
                    return true;
                }
            }
            return false;
        }

        // Most-derived declaration first, private included; one call per behaviour.
        private static MethodInfo FindMessage(Type type, string message)
        {
            if (!s_Messages.TryGetValue(type, out Dictionary<string, MethodInfo> table))
            {
                table = new Dictionary<string, MethodInfo>();
                s_Messages[type] = table;
            }
            if (table.TryGetValue(message, out MethodInfo found))
            {
                return found;
            }
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == message)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            table[message] = found;
            return found;
        }

        private static object Call(MonoBehaviour mb, string message, object arg)
        {
            MethodInfo m = FindMessage(mb.GetType(), message);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void AddPendingDestroy(Object obj)
        {
            if (!s_PendingDestroy.Contains(obj))
            {
                s_PendingDestroy.Add(obj);
            }
        }

        internal static void DestroyPending()
        {
            for (int i = 0; i < s_PendingDestroy.Count; i++)
            {
                Object obj = s_PendingDestroy[i];
                if (obj.m_Destroyed)
                {
                    continue;
                }
                if (obj is GameObject go)
                {
                    List<GameObject> all = new List<GameObject>();
                    Collect(go, all);
                    foreach (GameObject g in all)
                    {
                        foreach (Component c in g.m_Components.ToArray())
                        {
                            DestroyComponent(c);
                        }
                    }
                    foreach (GameObject g in all)
                    {
                        g.m_Destroyed = true;
                        Objects.Remove(g);
                    }
                    go.transform.SetParentRaw(null);
                }
            }
            s_PendingDestroy.Clear();
        }

        private static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.m_Children)
            {
                Collect(child.gameObject, all);
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                if (mb.m_Awoken)
                {
                    Call(mb, "OnDestroy", null);
                }
            }
            c.m_Destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy || owner.m_Destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (co.m_Owner == owner)
                {
                    co.m_Done = true;
                }
            }
        }

        internal static void StopCoroutinesBelow(GameObject go)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                for (Transform t = co.m_Owner.transform; t != null; t = t.m_Parent)
                {
                    if (t.gameObject == go)
                    {
                        co.m_Done = true;
                        break;
                    }
                }
            }
        }

        // Runs the routine to its next yield.
        private static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.m_Done = true;
                    return;
                }
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        co.m_Done = true;
                    }
                    continue;
                }
                object wait = top.Current;
                co.m_Wait = wait;
                co.m_Frame = Time.frameCount;
                if (wait is WaitForSeconds ws)
                {
                    co.m_ResumeAt = Time.time + ws.m_Seconds;
                }
                return;
            }
        }

        private static void RunCoroutines(bool fixedPhase)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done)
                {
                    continue;
                }
                if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy)
                {
                    co.m_Done = true;
                    continue;
                }
                if (Ready(co, fixedPhase))
                {
                    Advance(co);
                }
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        private static bool Ready(Coroutine co, bool fixedPhase)
        {
            if (co.m_Wait is WaitForFixedUpdate)
            {
                return fixedPhase;
            }
            if (fixedPhase || co.m_Frame >= Time.frameCount)
            {
                return false;
            }
            if (co.m_Wait is WaitForSeconds)
            {
                return Time.time >= co.m_ResumeAt - 1e-4f;
            }
            return true;
        }
    }

    public static class Time
    {
        private static int s_Frame;

        public static float deltaTime
        {
            get { return 0.02f; }
        }

        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }

        public static float time
        {
            get { return (float)(s_Frame * 0.02); }
        }

        public static int frameCount
        {
            get { return s_Frame; }
        }

        internal static void Advance()
        {
            s_Frame++;
        }

        internal static void Reset()
        {
            s_Frame = 0;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_ResumeAt;
        internal int m_Frame;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate
    {
    }
}
