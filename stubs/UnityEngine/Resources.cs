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
        public TextAsset()
        {
        }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; } = "";

        public override string ToString()
        {
            return text;
        }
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

        // .prefab -> GameObject template, .json/.txt -> TextAsset, .png -> Sprite, .wav -> AudioClip; missing -> null.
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
            else if (File.Exists(file + ".txt"))
            {
                asset = new TextAsset(File.ReadAllText(file + ".txt"));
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
                string line = lines[n].TrimEnd();
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }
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
                string nodeName = (colon < 0 ? body : body.Substring(0, colon)).Trim();
                string rest = colon < 0 ? "" : body.Substring(colon + 1);
                List<KeyValuePair<string, List<KeyValuePair<string, string>>>> comps = ParseComponents(rest);
                bool nodeRect = rect || comps.Exists(c => c.Key == "RectTransform");
                GameObject go = new GameObject(depth == 0 ? name : nodeName, nodeRect, true);
                if (depth == 0)
                {
                    if (root != null)
                    {
                        throw new InvalidDataException(path + ".prefab:" + (n + 1) + ": a second root");
                    }
                    root = go;
                }
                else
                {
                    if (depth > stack.Count)
                    {
                        throw new InvalidDataException(path + ".prefab:" + (n + 1) + ": indented too deep");
                    }
                    go.transform.SetParentRaw(stack[depth - 1].transform);
                }
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
                foreach (KeyValuePair<string, List<KeyValuePair<string, string>>> comp in comps)
                {
                    Component target;
                    if (comp.Key == "Transform" || comp.Key == "RectTransform")
                    {
                        target = go.transform;
                    }
                    else
                    {
                        Type type = FindComponentType(comp.Key);
                        if (type == null)
                        {
                            throw new InvalidDataException(path + ".prefab:" + (n + 1) + ": no component type " + comp.Key);
                        }
                        target = go.AddComponentRaw(type);
                    }
                    foreach (KeyValuePair<string, string> member in comp.Value)
                    {
                        SetMember(target, member.Key, member.Value, path + ".prefab:" + (n + 1));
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
                    if (close < 0)
                    {
                        throw new InvalidDataException("missing ) after " + typeName);
                    }
                    foreach (string part in text.Substring(i + 1, close - i - 1).Split(','))
                    {
                        int eq = part.IndexOf('=');
                        if (eq > 0)
                        {
                            members.Add(new KeyValuePair<string, string>(part.Substring(0, eq).Trim(), part.Substring(eq + 1).Trim()));
                        }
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

        private static void SetMember(Component target, string member, string value, string where)
        {
            Type type = target.GetType();
            FieldInfo field = type.GetField(member, BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
            {
                field.SetValue(target, ParseValue(field.FieldType, value, where));
                return;
            }
            PropertyInfo property = type.GetProperty(member, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.GetSetMethod() != null)
            {
                property.SetValue(target, ParseValue(property.PropertyType, value, where));
                return;
            }
            throw new InvalidDataException(where + ": " + type.Name + " has no public field or property " + member);
        }

        // By the member's type: numbers, bool, string, enums, vectors and colors as space-separated numbers, assets by Resources path.
        private static object ParseValue(Type type, string value, string where)
        {
            if (type == typeof(string))
            {
                return value;
            }
            if (type == typeof(int))
            {
                return int.Parse(value, CultureInfo.InvariantCulture);
            }
            if (type == typeof(long))
            {
                return long.Parse(value, CultureInfo.InvariantCulture);
            }
            if (type == typeof(float))
            {
                return float.Parse(value, CultureInfo.InvariantCulture);
            }
            if (type == typeof(double))
            {
                return double.Parse(value, CultureInfo.InvariantCulture);
            }
            if (type == typeof(bool))
            {
                return bool.Parse(value);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color) || type == typeof(Quaternion))
            {
                string[] parts = value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                float[] f = new float[parts.Length];
                for (int i = 0; i < parts.Length; i++)
                {
                    f[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
                }
                if (type == typeof(Vector3) && f.Length == 3)
                {
                    return new Vector3(f[0], f[1], f[2]);
                }
                if (type == typeof(Vector2) && f.Length == 2)
                {
                    return new Vector2(f[0], f[1]);
                }
                if (type == typeof(Color) && (f.Length == 3 || f.Length == 4))
                {
                    return new Color(f[0], f[1], f[2], f.Length == 4 ? f[3] : 1f);
                }
                if (type == typeof(Quaternion) && f.Length == 3)
                {
                    return Quaternion.Euler(f[0], f[1], f[2]);
                }
                throw new InvalidDataException(where + ": bad " + type.Name + " '" + value + "'");
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object asset = Load(value);
                if (asset == null || !type.IsInstanceOfType(asset))
                {
                    throw new InvalidDataException(where + ": no " + type.Name + " at Resources/" + value);
                }
                return asset;
            }
            throw new InvalidDataException(where + ": can't set a " + type.Name + " from a prefab file");
        }
    }
}
