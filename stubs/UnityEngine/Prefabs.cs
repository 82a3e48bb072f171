// Stand-in for the Unity engine (UnityEngine): the prefab text format (also used for scenes) and Instantiate's copy of an object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// One object a line, two more spaces of indent for each child level:
    /// <c>Name: Component Component(field=value, field=value)</c>. Values are numbers, true/false, enum names, text,
    /// (x,y) or (x,y,z), @Root/Path to an object of the same prefab, Res:Path to an asset, [a; b] for an array or list,
    /// (field=value, ..) for a struct. <c>GameObject(tag=.., layer=.., active=..)</c> sets the object itself.
    /// </summary>
    internal static class PrefabLoader
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static GameObject LoadAsset(string text)
        {
            List<GameObject> built = Build(text, true);
            return built.Count > 0 ? built[0] : null;
        }

        public static List<GameObject> Build(string text, bool asset)
        {
            var roots = new List<GameObject>();
            var stack = new List<GameObject>();
            var assignments = new List<Action>();
            foreach (string raw in text.Replace("\r", "").Split('\n'))
            {
                if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
                int depth = (raw.Length - raw.TrimStart(' ').Length) / 2;
                string line = raw.Trim();
                int colon = line.IndexOf(':');
                string name = colon < 0 ? line : line.Substring(0, colon).Trim();
                List<KeyValuePair<string, string>> parts = SplitComponents(colon < 0 ? "" : line.Substring(colon + 1));
                bool rect = parts.Any(p => p.Key == "RectTransform");
                var go = new GameObject(name, rect, true) { isAsset = asset };
                if (depth == 0)
                {
                    roots.Add(go);
                    if (!asset) Engine.AddRoot(go);
                }
                else
                {
                    go.transform.SetParentInternal(stack[depth - 1].transform);
                }
                if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
                foreach (var part in parts)
                {
                    object target;
                    if (part.Key == "GameObject") target = go;
                    else if (part.Key == "Transform" || part.Key == "RectTransform") target = go.transform;
                    else
                    {
                        var c = (Component)Activator.CreateInstance(Resolve(part.Key), true);
                        c.Attach(go);
                        go.components.Add(c);
                        target = c;
                    }
                    foreach (var field in SplitFields(part.Value))
                    {
                        var f = field;
                        assignments.Add(() => Assign(target, f.Key, f.Value, roots));
                    }
                }
            }
            foreach (Action a in assignments) a();
            return roots;
        }

        static Type Resolve(string typeName)
        {
            Type t;
            if (types.TryGetValue(typeName, out t)) return t;
            foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (AssemblyName reference in loaded.GetReferencedAssemblies())
                {
                    try { Assembly.Load(reference); } catch (Exception) { }
                }
            }
            t = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                .Where(x => typeof(Component).IsAssignableFrom(x) && !x.IsAbstract && (x.Name == typeName || x.FullName == typeName))
                .OrderBy(x => x.Namespace == "UnityEngine" ? 0 : 1)
                .FirstOrDefault();
            if (t == null) throw new ArgumentException("Unknown component " + typeName);
            types[typeName] = t;
            return t;
        }

        static List<KeyValuePair<string, string>> SplitComponents(string s)
        {
            var list = new List<KeyValuePair<string, string>>();
            int i = 0;
            while (i < s.Length)
            {
                while (i < s.Length && s[i] == ' ') i++;
                int start = i;
                while (i < s.Length && s[i] != ' ' && s[i] != '(') i++;
                string name = s.Substring(start, i - start);
                string args = "";
                if (i < s.Length && s[i] == '(')
                {
                    int depth = 0, open = i;
                    for (; i < s.Length; i++)
                    {
                        if (s[i] == '(') depth++;
                        else if (s[i] == ')' && --depth == 0) break;
                    }
                    args = s.Substring(open + 1, i - open - 1);
                    i++;
                }
                if (name.Length > 0) list.Add(new KeyValuePair<string, string>(name, args));
            }
            return list;
        }

        static IEnumerable<KeyValuePair<string, string>> SplitFields(string s)
        {
            foreach (string item in SplitTop(s, ','))
            {
                int eq = item.IndexOf('=');
                if (eq > 0) yield return new KeyValuePair<string, string>(item.Substring(0, eq).Trim(), item.Substring(eq + 1).Trim());
            }
        }

        /// <summary>Splits at the separators that stand outside brackets.</summary>
        static IEnumerable<string> SplitTop(string s, char separator)
        {
            int depth = 0, start = 0;
            for (int i = 0; i <= s.Length; i++)
            {
                if (i < s.Length && (s[i] == '(' || s[i] == '[')) depth++;
                else if (i < s.Length && (s[i] == ')' || s[i] == ']')) depth--;
                else if (i == s.Length || s[i] == separator && depth == 0)
                {
                    yield return s.Substring(start, i - start);
                    start = i + 1;
                }
            }
        }

        static void Assign(object target, string member, string text, List<GameObject> roots)
        {
            if (target is GameObject && member == "active")
            {
                ((GameObject)target).active = bool.Parse(text);
                return;
            }
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                PropertyInfo p = t.GetProperty(member, flags);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, Convert(p.PropertyType, text, roots));
                    return;
                }
                FieldInfo f = t.GetField(member, flags);
                if (f != null)
                {
                    f.SetValue(target, Convert(f.FieldType, text, roots));
                    return;
                }
            }
            throw new ArgumentException("No member " + member + " on " + target.GetType().Name);
        }

        static float[] Numbers(string text)
        {
            return text.Trim('(', ')').Split(',').Select(x => float.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToArray();
        }

        static object Convert(Type type, string text, List<GameObject> roots)
        {
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null)
            {
                IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (string item in SplitTop(text.Trim().TrimStart('[').TrimEnd(']'), ';'))
                    items.Add(Convert(element, item.Trim(), roots));
                if (!type.IsArray) return items;
                Array array = Array.CreateInstance(element, items.Count);
                items.CopyTo(array, 0);
                return array;
            }
            if (text.StartsWith("Res:")) return Resources.Load(text.Substring(4), type);
            if (type.IsValueType && !type.IsPrimitive && !type.IsEnum && type.Namespace != "UnityEngine")
            {
                object value = Activator.CreateInstance(type);
                foreach (var field in SplitFields(text.Trim().Substring(1, text.Trim().Length - 2)))
                    Assign(value, field.Key, field.Value, roots);
                return value;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                string[] path = text.TrimStart('@').Split(new[] { '/' }, 2);
                GameObject root = roots.FirstOrDefault(r => r.name == path[0]);
                Transform found = root == null ? null : path.Length == 1 ? root.transform : root.transform.Find(path[1]);
                if (found == null) throw new ArgumentException("No object " + text);
                return type == typeof(GameObject) ? (object)found.gameObject : found.gameObject.GetComponent(type);
            }
            if (type == typeof(string)) return text.Length > 1 && text[0] == '"' && text[text.Length - 1] == '"' ? text.Substring(1, text.Length - 2) : text;
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(bool)) return bool.Parse(text);
            float[] n = Numbers(text);
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            if (type == typeof(Rect)) return new Rect(n[0], n[1], n[2], n[3]);
            return System.Convert.ChangeType(n[0], type, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Instantiate: copies a GameObject tree with its components' serialized fields, pointing references inside the tree at the copies.</summary>
    internal static class Cloner
    {
        public static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // For any other Object that is not a Material, such as a ScriptableObject, the
            // original itself is returned here, while Unity's Instantiate makes a new copy.
            if (source == null) return original is Material ? new Material((Material)original) : original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map, source.name + "(Clone)");
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            }
            Engine.AwakeTree(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, string name)
        {
            var go = new GameObject(name, source.transform is RectTransform, true);
            go.isAsset = false;
            go.tag = source.tag;
            go.layer = source.layer;
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(go);
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map, child.gameObject.name);
                cc.transform.SetParentInternal(go.transform);
            }
            Engine.AddRoot(go);
            return go;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic && !f.IsInitOnly || f.GetCustomAttribute<SerializeField>() != null;
                    if (!serialized || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    // A field that holds a plain class (not a string, an Object, an array or a
                    // List) is skipped here, so the copy keeps whatever its constructor gave it.
                    // Unity copies [Serializable] class fields into the clone.
                    if (f.FieldType.IsClass && f.FieldType != typeof(string) && !typeof(Object).IsAssignableFrom(f.FieldType)
                        && !f.FieldType.IsArray && !(f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (value != null && value.GetType().IsValueType && !value.GetType().IsPrimitive && value.GetType().IsSerializable && value.GetType().Namespace != "UnityEngine")
            {
                foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    f.SetValue(value, Remap(f.GetValue(value), map));
                }
            }
            return value;
        }
    }
}
