// Stand-in for the Unity engine (UnityEngine): Resources, the game's Resources folder read from
// Engine.resourcesPath. Not Unity's code.
//
// A resource is the file <path>.json. A TextAsset is the file's text as it is (.json or .txt).
// Any other object is a JSON object whose "$type" names its class and whose other members are its
// serialized fields; a GameObject (a prefab) has "name", "tag", "active", "position",
// "rotation" (Euler angles), "components" and "children" instead. In a field, {"$ref": "path"} is
// another resource and {"$path": "a/b"} an object (or its component of the field's type) inside
// the same prefab, "" being its root.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// A missing art asset comes back as a blank placeholder; a missing prefab or item as null.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            return load(path, type, null);
        }

        /// <summary>
        /// Reads the file over frames (ResourceRequest); the asset is loaded once it is read.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            string file = findFile(Path.Combine(Engine.resourcesPath, path + ".json"));
            return new ResourceRequest(File.Exists(file) ? File.OpenRead(file) : null, content => load(path, type, content));
        }

        // content: the file's text when it has been read already.
        static Object load(string path, Type type, string content)
        {
            bool text = typeof(TextAsset).IsAssignableFrom(type);
            string key = (text ? "text:" : "") + path;
            Object result;
            if (!s_cache.TryGetValue(key, out result) || !Object.Alive(result))
            {
                result = read(path, key, text, content) ?? placeholder(type);
                if (result != null && !s_cache.ContainsKey(key)) result.name = Path.GetFileName(path);
                s_cache[key] = result;
            }
            // A component type asks for that component on a prefab's root.
            if (result is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)result).GetComponent(type);
            return type.IsInstanceOfType(result) ? result : null;
        }

        static Object read(string path, string key, bool text, string content)
        {
            s_cache.Remove(key);
            string file = Path.Combine(Engine.resourcesPath, path + ".json");
            if (text && !File.Exists(file)) file = Path.ChangeExtension(file, ".txt");
            file = findFile(file);
            if (content == null && !File.Exists(file)) return null;
            content = content ?? File.ReadAllText(file);
            if (text) return new TextAsset(content);

            using (var document = JsonDocument.Parse(content, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                var json = document.RootElement;
                if (typeName(json) == "GameObject")
                {
                    var fields = new List<KeyValuePair<object, JsonElement>>();
                    var prefab = createObject(json, Engine.AssetRoot, fields);
                    foreach (var pair in fields) setFields(pair.Key, pair.Value, prefab.transform);
                    return prefab;
                }
                // Cached before its fields are read, so items may refer to each other.
                var type = findType(typeName(json));
                var asset = (Object)(typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : Activator.CreateInstance(type, true));
                asset.name = Path.GetFileName(path);
                s_cache[key] = asset;
                setFields(asset, json, null);
                return asset;
            }
        }

        // Unity's resource names ignore case: "Room@Prefab" finds Room@prefab.json.
        static string findFile(string file)
        {
            string folder = Path.GetDirectoryName(file);
            if (File.Exists(file) || !Directory.Exists(folder)) return file;
            return Directory.EnumerateFiles(folder).FirstOrDefault(f => string.Equals(f, file, StringComparison.OrdinalIgnoreCase)) ?? file;
        }

        static Object placeholder(Type type)
        {
            if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(1, 1);
            if (type == typeof(TextAsset)) return null;
            if (type == typeof(Material)) return new Material((Shader)null);
            if (type == typeof(Font) || type == typeof(Sprite) || type == typeof(Shader) || type == typeof(AudioClip)) return (Object)Activator.CreateInstance(type, true);
            return null;
        }

        static string typeName(JsonElement json)
        {
            JsonElement name;
            return json.TryGetProperty("$type", out name) ? name.GetString() : "GameObject";
        }

        static Type findType(string name)
        {
            Type type;
            if (!s_types.TryGetValue(name, out type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => t.FullName == name) ?? AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name);
                if (type == null) throw new InvalidDataException("Resources: no type " + name);
                s_types[name] = type;
            }
            return type;
        }

        // Builds the GameObject tree; the fields are set afterwards, when every object exists.
        static GameObject createObject(JsonElement json, Transform parent, List<KeyValuePair<object, JsonElement>> fields)
        {
            JsonElement value;
            var go = new GameObject(json.TryGetProperty("name", out value) ? value.GetString() : "GameObject");
            go.transform.SetParent(parent, false);
            if (json.TryGetProperty("tag", out value)) go.tag = value.GetString();
            if (json.TryGetProperty("position", out value)) go.transform.localPosition = (Vector3)convert(value, typeof(Vector3), null);
            if (json.TryGetProperty("rotation", out value)) go.transform.localEulerAngles = (Vector3)convert(value, typeof(Vector3), null);
            if (json.TryGetProperty("components", out value))
            {
                foreach (var component in value.EnumerateArray())
                {
                    var type = findType(typeName(component));
                    fields.Add(new KeyValuePair<object, JsonElement>(go.GetComponent(type) ?? go.AddComponent(type), component));
                }
            }
            if (json.TryGetProperty("children", out value))
            {
                foreach (var child in value.EnumerateArray()) createObject(child, go.transform, fields);
            }
            if (json.TryGetProperty("active", out value) && !value.GetBoolean()) go.SetActive(false);
            return go;
        }

        static object createValue(JsonElement json, Type type, Transform prefab)
        {
            var actual = json.TryGetProperty("$type", out _) ? findType(typeName(json)) : type;
            object result = typeof(ScriptableObject).IsAssignableFrom(actual) ? ScriptableObject.CreateInstance(actual)
                : typeof(Object).IsAssignableFrom(actual) ? Activator.CreateInstance(actual, true)
                : Activator.CreateInstance(actual);
            setFields(result, json, prefab);
            return result;
        }

        static void setFields(object target, JsonElement json, Transform prefab)
        {
            foreach (var member in json.EnumerateObject())
            {
                if (member.Name.StartsWith("$")) continue;
                var field = findField(target.GetType(), member.Name);
                if (field != null)
                {
                    field.SetValue(target, convert(member.Value, field.FieldType, prefab));
                    continue;
                }
                var property = target.GetType().GetProperty(member.Name, BindingFlags.Public | BindingFlags.Instance);
                if (property == null || !property.CanWrite) throw new InvalidDataException("Resources: " + target.GetType().Name + " has no field " + member.Name);
                property.SetValue(target, convert(member.Value, property.PropertyType, prefab));
            }
        }

        static FieldInfo findField(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (field != null) return field;
            }
            return null;
        }

        static object convert(JsonElement json, Type type, Transform prefab)
        {
            if (json.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return json.GetString();
            if (type == typeof(bool)) return json.GetBoolean();
            if (type.IsEnum) return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt32());
            if (type.IsPrimitive) return Convert.ChangeType(json.GetDouble(), type);
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color) || type == typeof(Quaternion) || type == typeof(Rect))
            {
                var n = json.EnumerateArray().Select(e => e.GetSingle()).Concat(new[] { 0f, 0f, 0f, 1f }).ToArray();
                if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
                if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
                if (type == typeof(Rect)) return new Rect(n[0], n[1], n[2], n[3]);
                // Read as three Euler angles in degrees, not as the x, y, z and w that Unity
                // itself serializes for a Quaternion.
                if (type == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n[2]);
                return new Color(n[0], n[1], n[2], json.GetArrayLength() > 3 ? n[3] : 1f);
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = json.EnumerateArray().Select(e => convert(e, element, prefab)).ToArray();
                var array = Array.CreateInstance(element, items.Length);
                Array.Copy(items, array, items.Length);
                return type.IsArray ? array : Activator.CreateInstance(type, array);
            }

            JsonElement reference;
            if (json.TryGetProperty("$ref", out reference)) return Load(reference.GetString(), type);
            if (json.TryGetProperty("$path", out reference))
            {
                var found = reference.GetString().Length == 0 ? prefab : prefab.Find(reference.GetString());
                if (found == null) throw new InvalidDataException("Resources: no object " + reference.GetString() + " in " + prefab.name);
                return type == typeof(GameObject) || type == typeof(Object) ? found.gameObject : (object)found.GetComponent(type);
            }
            return createValue(json, type, prefab);
        }
    }

    /// <summary>
    /// Resources.LoadAsync's request: the file is read in four pieces, one at once and one more for
    /// each frame that follows; progress is the share read, and the asset is loaded once all is read.
    /// </summary>
    public sealed class ResourceRequest
    {
        const int Pieces = 4;
        readonly Stream m_file;
        readonly Func<string, Object> m_load;
        readonly MemoryStream m_read = new MemoryStream();
        readonly int m_frame = Time.frameCount;
        Object m_asset;
        bool m_done;

        internal ResourceRequest(Stream file, Func<string, Object> load)
        {
            m_file = file;
            m_load = load;
        }

        /// <summary>
        /// Unity's ResourceRequest is an AsyncOperation, with priority, allowSceneActivation and a
        /// completed event as well; this one is a plain class with only these three members, and
        /// reading one is what advances the load.
        /// </summary>
        public bool isDone { get { step(); return m_done; } }
        public float progress { get { step(); return m_done ? 1f : (float)m_read.Length / m_file.Length; } }
        /// <summary>
        /// Before the last piece is read this gives null, while Unity's asset, read early, stalls
        /// until the load finishes and then returns it.
        /// </summary>
        public Object asset { get { step(); return m_asset; } }

        void step()
        {
            if (m_done) return;
            if (m_file != null)
            {
                long piece = (m_file.Length + Pieces - 1) / Pieces;
                long due = Math.Min(m_file.Length, (Time.frameCount - m_frame + 1) * piece);
                var buffer = new byte[due - m_read.Length];
                m_read.Write(buffer, 0, m_file.Read(buffer, 0, buffer.Length));
                if (m_read.Length < m_file.Length) return;
                m_file.Dispose();
                m_read.Position = 0;
            }
            m_done = true;
            m_asset = m_load(m_file != null ? new StreamReader(m_read).ReadToEnd() : null);
        }
    }
}
