// Stand-in for Unity's Resources and PlayerPrefs. Resources.Load reads the output's Resources/
// folder: .json and .txt give a TextAsset, .prefab a GameObject asset built from the layout text,
// any other file a blank asset of the asked type. PlayerPrefs live in a JSON file, playerprefs.json
// in the working folder or where PLAYERPREFS points, rewritten on each change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Resources.Load searches every Resources folder under the project's Assets, while
    /// this stub looks only in the Resources folder beside the running program, matching the path's
    /// last part against file names without their extension.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!loaded.TryGetValue(path, out Object asset))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
                string file = Directory.Exists(dir)
                    ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                    : null;
                if (file == null)
                {
                    return null;
                }
                string ext = Path.GetExtension(file);
                if (ext == ".json" || ext == ".txt")
                {
                    asset = new TextAsset { text = File.ReadAllText(file) };
                }
                else if (ext == ".prefab")
                {
                    asset = Layout.Build(File.ReadAllLines(file));
                }
                else
                {
                    asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
                }
                asset.name = Path.GetFileName(path);
                loaded[path] = asset;
            }
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }

    /// <summary>
    /// Builds a GameObject asset from layout text: one object a line, two spaces of indent a level,
    /// `name [-] [#tag] [Component] [Component(field=value,...)]`, lists written a|b.
    /// </summary>
    internal static class Layout
    {
        internal static GameObject Build(string[] lines)
        {
            List<GameObject> stack = new List<GameObject>();
            foreach (string line in lines.Where(l => l.Trim().Length > 0))
            {
                int depth = (line.Length - line.TrimStart().Length) / 2;
                string[] tokens = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                GameObject go = new GameObject(tokens[0], false);
                foreach (string token in tokens.Skip(1))
                {
                    if (token == "-")
                    {
                        go.SetActive(false);
                    }
                    else if (token.StartsWith("#"))
                    {
                        go.tag = token.Substring(1);
                    }
                    else
                    {
                        AddComponent(go, token);
                    }
                }
                stack.RemoveRange(depth, stack.Count - depth);
                if (depth > 0)
                {
                    go.transform.Attach(stack[depth - 1].transform, false);
                }
                stack.Add(go);
            }
            return stack[0];
        }

        private static void AddComponent(GameObject go, string token)
        {
            int open = token.IndexOf('(');
            string typeName = open < 0 ? token : token.Substring(0, open);
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
            if (type == null)
            {
                throw new InvalidDataException("unknown component " + typeName);
            }
            Component com = go.AddComponent(type);
            if (open < 0)
            {
                return;
            }
            foreach (string pair in token.Substring(open + 1).TrimEnd(')').Split(','))
            {
                string[] kv = pair.Split('=', 2);
                var field = type.GetField(kv[0]);
                var property = type.GetProperty(kv[0]);
                Type valueType = field != null ? field.FieldType : property.PropertyType;
                object value = valueType == typeof(string[]) ? kv[1].Split('|')
                    : valueType.IsEnum ? Enum.Parse(valueType, kv[1])
                    : Convert.ChangeType(kv[1], valueType, System.Globalization.CultureInfo.InvariantCulture);
                if (field != null)
                {
                    field.SetValue(com, value);
                }
                else
                {
                    property.SetValue(com, value);
                }
            }
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> values;

        private static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.json"; }
        }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Each change rewrites the whole file straight away, and DeleteAll does the same,
            // unlike Unity, which keeps PlayerPrefs in memory and writes them to disk on quit or
            // on PlayerPrefs.Save.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, JsonElement>();
            File.WriteAllText(FilePath, "{}");
        }
    }
}
