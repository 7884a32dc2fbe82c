// Stand-in for the Unity engine: Resources, the prefab format read from them, and Instantiate's
// deep copy. A prefab is a JSON file (see README.md, "Prefabs"); a text file is a TextAsset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Assets from EngineHost.ResourcesPath by path without extension: Path.json is a prefab (an
    /// inactive-in-spirit template that never wakes), Path.txt a TextAsset; anything else is null.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static void Forget()
        {
            s_Cache.Clear();
        }

        public static Object Load(string path)
        {
            if (s_Cache.TryGetValue(path, out Object cached))
                return cached;
            string file = Path.Combine(EngineHost.ResourcesPath, path);
            Object asset = null;
            // Unity imports a .json file under Resources as a TextAsset, and reads .bytes, .csv,
            // .xml and other text types the same way; this stub turns Name.json into a prefab
            // GameObject and gives a TextAsset only for Name.txt. Because .json is checked first,
            // Name.json wins when both files exist.
            if (File.Exists(file + ".json"))
                asset = PrefabLoader.Load(path, File.ReadAllText(file + ".json"));
            else if (File.Exists(file + ".txt"))
                asset = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
            s_Cache[path] = asset;
            return asset;
        }

        /// <summary>
        /// For a component type, the component on the prefab's root.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            Object asset = Load(path);
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(typeof(T)))
                return go.GetComponent<T>();
            return asset as T;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            // The asset is loaded during this call, before the request is returned, unlike Unity,
            // where LoadAsync loads the asset in the background over later frames.
            return new ResourceRequest(Load(path));
        }
    }

    /// <summary>
    /// Reads the JSON prefab format into a tree of asset GameObjects.
    /// </summary>
    internal static class PrefabLoader
    {
        private static readonly Dictionary<string, Sprite> s_Sprites = new Dictionary<string, Sprite>();
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        private sealed class Context
        {
            public string Path;
            public GameObject Root;
            public GameObject Node;
        }

        internal static GameObject Load(string path, string json)
        {
            JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            using (JsonDocument doc = JsonDocument.Parse(json, options))
            {
                List<(Component, JsonElement)> members = new List<(Component, JsonElement)>();
                GameObject root = BuildNode(doc.RootElement, null, members);
                foreach ((Component component, JsonElement values) in members)
                {
                    Context ctx = new Context { Path = path, Root = root, Node = component.gameObject };
                    foreach (JsonProperty member in values.EnumerateObject())
                        SetMember(component, member.Name, member.Value, ctx);
                }
                return root;
            }
        }

        private static GameObject BuildNode(JsonElement node, Transform parent, List<(Component, JsonElement)> members)
        {
            GameObject go = new GameObject(node.GetProperty("name").GetString(), false) { m_IsAsset = true };
            if (node.TryGetProperty("active", out JsonElement active))
                go.m_ActiveSelf = active.GetBoolean();
            if (node.TryGetProperty("layer", out JsonElement layer))
                go.layer = LayerMask.NameToLayer(layer.GetString());
            go.transform.Attach(parent);
            if (node.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonProperty component in components.EnumerateObject())
                {
                    Type type = FindType(component.Name);
                    if (type == null)
                        throw new InvalidDataException("Unknown component type " + component.Name);
                    Component existing = go.GetComponent(type);
                    Component c = existing != null && existing.GetType() == type ? existing : go.AddComponent(type);
                    members.Add((c, component.Value));
                }
            }
            if (node.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                    BuildNode(child, go.transform, members);
            }
            return go;
        }

        /// <summary>
        /// A component type by its name (or full name) among the loaded assemblies.
        /// </summary>
        internal static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out Type found))
                return found;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type t in types)
                {
                    if (typeof(Component).IsAssignableFrom(t) && (t.FullName == name || t.Name == name))
                    {
                        s_Types[name] = t;
                        return t;
                    }
                }
            }
            return null;
        }

        private static void SetMember(object target, string name, JsonElement value, Context ctx)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, flags);
                if (field != null)
                {
                    if (typeof(UnityEventBase).IsAssignableFrom(field.FieldType))
                        AddPersistentCalls((UnityEventBase)field.GetValue(target), value, ctx);
                    else
                        field.SetValue(target, Convert(value, field.FieldType, ctx));
                    return;
                }
                PropertyInfo property = t.GetProperty(name, flags);
                if (property != null)
                {
                    if (typeof(UnityEventBase).IsAssignableFrom(property.PropertyType))
                        AddPersistentCalls((UnityEventBase)property.GetValue(target), value, ctx);
                    else
                        property.SetValue(target, Convert(value, property.PropertyType, ctx));
                    return;
                }
            }
            throw new InvalidDataException(ctx.Path + ": " + target.GetType().Name + " has no member " + name);
        }

        /// <summary>
        /// "[node path:]Type.Method": the method of the component of that type on the node, else
        /// on this node or its nearest parent that has one.
        /// </summary>
        private static void AddPersistentCalls(UnityEventBase evt, JsonElement value, Context ctx)
        {
            IEnumerable<JsonElement> calls = value.ValueKind == JsonValueKind.Array ? value.EnumerateArray().ToArray() : new[] { value };
            foreach (JsonElement call in calls)
            {
                string text = call.GetString();
                GameObject node = null;
                int colon = text.IndexOf(':');
                if (colon >= 0)
                {
                    node = FindNode(ctx, text.Substring(0, colon));
                    text = text.Substring(colon + 1);
                }
                int dot = text.LastIndexOf('.');
                Type type = FindType(text.Substring(0, dot));
                Component target = null;
                for (Transform t = node != null ? node.transform : ctx.Node.transform; t != null && target == null; t = node != null ? null : t.parent)
                    target = t.gameObject.GetComponent(type);
                if (target == null)
                    throw new InvalidDataException(ctx.Path + ": no " + text.Substring(0, dot) + " for " + text);
                evt.AddPersistent(target, text.Substring(dot + 1));
            }
        }

        private static GameObject FindNode(Context ctx, string path)
        {
            if (path == "" || path == ".")
                return ctx.Root;
            Transform t = ctx.Root.transform.Find(path);
            if (t == null)
                throw new InvalidDataException(ctx.Path + ": no node " + path);
            return t.gameObject;
        }

        private static float[] Floats(JsonElement value)
        {
            return value.EnumerateArray().Select(e => e.GetSingle()).ToArray();
        }

        private static object Convert(JsonElement value, Type type, Context ctx)
        {
            if (value.ValueKind == JsonValueKind.Null)
                return null;
            if (type == typeof(string))
                return value.GetString();
            if (type == typeof(bool))
                return value.GetBoolean();
            if (type == typeof(int))
                return value.GetInt32();
            if (type == typeof(long))
                return value.GetInt64();
            if (type == typeof(float))
                return value.GetSingle();
            if (type == typeof(double))
                return value.GetDouble();
            if (type.IsEnum)
                return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString()) : Enum.ToObject(type, value.GetInt32());
            if (type == typeof(Vector2))
            {
                float[] f = Floats(value);
                return new Vector2(f[0], f[1]);
            }
            if (type == typeof(Vector3))
            {
                float[] f = Floats(value);
                return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f);
            }
            if (type == typeof(Color))
            {
                float[] f = Floats(value);
                return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
            }
            if (type == typeof(Rect))
            {
                float[] f = Floats(value);
                return new Rect(f[0], f[1], f[2], f[3]);
            }
            if (type == typeof(AnimationCurve))
                return new AnimationCurve(value.EnumerateArray().Select(k => new Keyframe(k[0].GetSingle(), k[1].GetSingle())).ToArray());
            if (type == typeof(Sprite))
                return PlaceholderSprite(value.GetString());
            if (type == typeof(Material))
                return new Material(Shader.Find(value.GetString()));
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                return Reference(value.GetString(), type, ctx);
            if (typeof(Object).IsAssignableFrom(type))
                return Resources.Load(value.GetString());
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                JsonElement[] items = value.EnumerateArray().ToArray();
                Array array = Array.CreateInstance(element, items.Length);
                for (int i = 0; i < items.Length; i++)
                    array.SetValue(Convert(items[i], element, ctx), i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in value.EnumerateArray())
                    list.Add(Convert(item, type.GetGenericArguments()[0], ctx));
                return list;
            }
            object obj = Activator.CreateInstance(type, true);
            foreach (JsonProperty member in value.EnumerateObject())
                SetMember(obj, member.Name, member.Value, ctx);
            return obj;
        }

        /// <summary>
        /// A node path inside this prefab ("" the root, "A/B"), or "res:Path" another prefab;
        /// for a component type, that type's component on the node.
        /// </summary>
        private static Object Reference(string text, Type type, Context ctx)
        {
            GameObject go = text.StartsWith("res:") ? (GameObject)Resources.Load(text.Substring(4)) : FindNode(ctx, text);
            if (go == null)
                throw new InvalidDataException(ctx.Path + ": no prefab " + text);
            if (type == typeof(GameObject))
                return go;
            Component c = go.GetComponent(type);
            if (c == null)
                throw new InvalidDataException(ctx.Path + ": no " + type.Name + " on " + text);
            return c;
        }

        /// <summary>
        /// A blank sprite: "name" (100 by 100 pixels) or "name:WIDTHxHEIGHT".
        /// </summary>
        private static Sprite PlaceholderSprite(string text)
        {
            if (s_Sprites.TryGetValue(text, out Sprite sprite))
                return sprite;
            string name = text;
            int width = 100, height = 100;
            int colon = text.IndexOf(':');
            if (colon >= 0)
            {
                name = text.Substring(0, colon);
                string[] size = text.Substring(colon + 1).Split('x');
                width = int.Parse(size[0]);
                height = int.Parse(size[1]);
            }
            sprite = Sprite.Create(new Texture2D(width, height) { name = name }, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            s_Sprites[text] = sprite;
            return sprite;
        }
    }

    /// <summary>
    /// Instantiate's deep copy: the objects, their active flags, layers and tags, and every
    /// component with its saved fields (public or [SerializeField]: values, lists, serializable
    /// classes and references), references into the copied tree pointing at the copy.
    /// </summary>
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original)
        {
            if (Object.IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            // Only a GameObject or a Component can be copied here: a ScriptableObject, TextAsset
            // or other Object fails this cast with an InvalidCastException, unlike Unity, whose
            // Instantiate clones such objects too.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = Build(source, null, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map);
            }
            root.transform.localPosition = source.transform.position;
            Engine.MakeLive(root);
            return (Object)map[original];
        }

        private static GameObject Build(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name, false) { m_ActiveSelf = source.m_ActiveSelf, tag = source.tag };
            go.layer = source.layer;
            go.transform.Attach(parent);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_Children)
                Build(child.m_GameObject, go.transform, map);
            return go;
        }

        private static FieldInfo[] SavedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] fields))
                return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    bool saved = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (saved && !f.IsInitOnly && !f.IsNotSerialized && IsSavedType(f.FieldType))
                        list.Add(f);
                }
            }
            fields = list.ToArray();
            s_Fields[type] = fields;
            return fields;
        }

        private static bool IsSavedType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
                return true;
            // A one-rank array of arrays, or a List of Lists, counts as saved here and is copied
            // into the clone. Unity does not serialize jagged arrays or nested containers, so its
            // clones do not carry such fields over.
            if (type.IsArray)
                return type.GetArrayRank() == 1 && IsSavedType(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return IsSavedType(type.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsGenericType || type.Assembly == typeof(object).Assembly)
                return false;
            return type.IsSerializable;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SavedFields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            if (value is Object obj)
                return map.TryGetValue(obj, out object mapped) ? mapped : obj;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            object instance = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, instance, map);
            return instance;
        }
    }
}
