// Stand-in for UnityEngine's Resources, TextAsset and Sprite (no engine here): reads Assets/Resources beside the executable; prefabs are plain text files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"); }
        }

        // .prefab -> GameObject template, .json -> TextAsset, .png -> Sprite, .wav -> AudioClip; missing -> null.
        public static Object Load(string path)
        {
            if (s_Cache.TryGetValue(path, out Object cached))
            {
                return cached;
            }
            Object asset = null;
            string file = Path.Combine(Root, path);
            string name = Path.GetFileName(path);
            if (File.Exists(file + ".prefab"))
            {
                asset = ParsePrefab(path, name, File.ReadAllLines(file + ".prefab"));
            }
            else if (File.Exists(file + ".json"))
            {
                asset = new TextAsset(File.ReadAllText(file + ".json"));
            }
            else if (File.Exists(file + ".png"))
            {
                asset = new Sprite();
            }
            else if (File.Exists(file + ".wav"))
            {
                asset = new AudioClip();
            }
            if (asset != null)
            {
                asset.name = name;
                s_Cache[path] = asset;
            }
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        // One node per line, two spaces of indent per level: "[!]Name: Comp Comp(field=value, field=value)".
        private static GameObject ParsePrefab(string path, string name, string[] lines)
        {
            bool rect = path.StartsWith("UIPrefabs/", StringComparison.Ordinal);
            List<GameObject> stack = new List<GameObject>();
            List<KeyValuePair<GameObject, bool>> actives = new List<KeyValuePair<GameObject, bool>>();
            GameObject root = null;
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n];
                int spaces = line.Length - line.TrimStart(' ').Length;
                int depth = spaces / 2;
                string body = line.Substring(spaces);
                bool active = true;
                if (body.StartsWith("!", StringComparison.Ordinal))
                {
                    active = false;
                    body = body.Substring(1);
                }
                int colon = body.IndexOf(':');
                string nodeName = body.Substring(0, colon).Trim();
                string rest = body.Substring(colon + 1);
                List<KeyValuePair<string, List<KeyValuePair<string, string>>>> comps = ParseComponents(rest);
                GameObject go = new GameObject(depth == 0 ? name : nodeName, rect, true);
                if (depth == 0)
                {
                    root = go;
                }
                else
                {
                    go.transform.SetParentRaw(stack[depth - 1].transform);
                }
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
                foreach (KeyValuePair<string, List<KeyValuePair<string, string>>> comp in comps)
                {
                    Component target;
                    if (comp.Key == "Transform")
                    {
                        target = go.transform;
                    }
                    else
                    {
                        target = go.AddComponentRaw(FindComponentType(comp.Key));
                    }
                    foreach (KeyValuePair<string, string> member in comp.Value)
                    {
                        SetMember(target, member.Key, member.Value);
                    }
                }
                actives.Add(new KeyValuePair<GameObject, bool>(go, active));
            }
            foreach (KeyValuePair<GameObject, bool> pair in actives)
            {
                pair.Key.m_ActiveSelf = pair.Value;
            }
            return root;
        }

        private static List<KeyValuePair<string, List<KeyValuePair<string, string>>>> ParseComponents(string text)
        {
            List<KeyValuePair<string, List<KeyValuePair<string, string>>>> comps =
                new List<KeyValuePair<string, List<KeyValuePair<string, string>>>>();
            int i = 0;
            while (i < text.Length)
            {
                if (char.IsWhiteSpace(text[i]))
                {
                    i++;
                    continue;
                }
                int start = i;
                while (i < text.Length && !char.IsWhiteSpace(text[i]) && text[i] != '(')
                {
                    i++;
                }
                string typeName = text.Substring(start, i - start);
                List<KeyValuePair<string, string>> members = new List<KeyValuePair<string, string>>();
                if (i < text.Length && text[i] == '(')
                {
                    int close = text.IndexOf(')', i);
                    foreach (string part in text.Substring(i + 1, close - i - 1).Split(','))
                    {
                        int eq = part.IndexOf('=');
                        members.Add(new KeyValuePair<string, string>(part.Substring(0, eq).Trim(), part.Substring(eq + 1).Trim()));
                    }
                    i = close + 1;
                }
                comps.Add(new KeyValuePair<string, List<KeyValuePair<string, string>>>(typeName, members));
            }
            return comps;
        }

        // By simple name, across the loaded assemblies (the stand-ins and the game).
        private static Type FindComponentType(string typeName)
        {
            if (s_Types.TryGetValue(typeName, out Type found))
            {
                return found;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && t.Name == typeName && !t.IsAbstract && typeof(Component).IsAssignableFrom(t))
                    {
                        s_Types[typeName] = t;
                        return t;
                    }
                }
            }
            return null;
        }

        private static void SetMember(Component target, string member, string value)
        {
            Type type = target.GetType();
            FieldInfo field = type.GetField(member, BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
            {
                field.SetValue(target, ParseValue(field.FieldType, value));
                return;
            }
            PropertyInfo property = type.GetProperty(member, BindingFlags.Public | BindingFlags.Instance);
            property.SetValue(target, ParseValue(property.PropertyType, value));
        }

        // By the member's type: float, bool, and vectors as space-separated numbers.
        private static object ParseValue(Type type, string value)
        {
            if (type == typeof(float))
            {
                return float.Parse(value, CultureInfo.InvariantCulture);
            }
            if (type == typeof(bool))
            {
                return bool.Parse(value);
            }
            string[] parts = value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            float[] f = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                f[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
            }
            return new Vector3(f[0], f[1], f[2]);
        }
    }
}
