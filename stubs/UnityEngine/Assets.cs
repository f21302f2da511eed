// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in a file, Resources read from the
// Resources folder beside the game assembly, and the asset types the game's scripts load.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    /// <summary>Kept in memory; Save writes them to a file under persistentDataPath, read back by a new run.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                        foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)))
                            values[pair.Key] = pair.Value[0] == "int" ? int.Parse(pair.Value[1], CultureInfo.InvariantCulture)
                                : pair.Value[0] == "float" ? (object)float.Parse(pair.Value[1], CultureInfo.InvariantCulture) : pair.Value[1];
                }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static void Save()
        {
            var typed = Values.ToDictionary(p => p.Key, p => new[] {
                p.Value is int ? "int" : p.Value is float ? "float" : "string",
                Convert.ToString(p.Value, CultureInfo.InvariantCulture) });
            File.WriteAllText(FilePath, JsonSerializer.Serialize(typed));
        }
    }

    /// <summary>Text files give TextAsset, .asset files give objects of their "$type" with its fields,
    /// art files give blank placeholders; a path with no file gives null, as in Unity.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

        private static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        /// <summary>The host hands in prefabs, as the editor does; the object leaves the scene.</summary>
        public static void AddAsset(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                go.keepOnLoad = true;
                foreach (GameObject g in go.Subtree()) { g.isAsset = true; GameObject.all.Remove(g); }
            }
            registered[path] = asset;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object found;
            if (registered.TryGetValue(path, out found))
                return systemTypeInstance.IsInstanceOfType(found) ? found : null;
            string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
            return file == null ? null : LoadFile(file, systemTypeInstance);
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(Folder, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).OrderBy(f => f).Select(f => LoadFile(f, systemTypeInstance)).Where(o => o != null).ToArray();
        }

        /// <summary>
        /// Does nothing here, so the cache holds every loaded asset for the whole run; Unity's call
        /// unloads assets nothing refers to.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        private static Object LoadFile(string file, Type type)
        {
            Object asset;
            if (!cache.TryGetValue(file, out asset))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                string name = Path.GetFileNameWithoutExtension(file);
                // .bytes files are read as text, and TextAsset here has only text, unlike Unity,
                // whose TextAsset also gives a file's raw bytes; any extension not listed, a
                // prefab included, becomes a blank Texture2D, where Unity would load a prefab as a
                // GameObject.
                if (ext == ".txt" || ext == ".json" || ext == ".bytes") asset = new TextAsset(File.ReadAllText(file));
                else if (ext == ".asset") asset = ReadAsset(File.ReadAllText(file));
                else if (ext == ".wav" || ext == ".ogg" || ext == ".mp3") asset = new AudioClip();
                else asset = new Texture2D();
                asset.name = name;
                cache[file] = asset;
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        private static Object ReadAsset(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                string typeName = doc.RootElement.GetProperty("$type").GetString();
                Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).First(t => t != null);
                Object asset = (Object)Activator.CreateInstance(type, true);
                foreach (JsonProperty prop in doc.RootElement.EnumerateObject())
                {
                    FieldInfo field = type.GetField(prop.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (field != null) field.SetValue(asset, JsonSerializer.Deserialize(prop.Value.GetRawText(), field.FieldType, options));
                }
                return asset;
            }
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    /// <summary>Art is a blank placeholder of a fixed size.</summary>
    public class Texture : Object
    {
        public int width = 64;
        public int height = 64;
    }

    public class Texture2D : Texture { }

    public class RenderTexture : Texture { }

    public class AudioClip : Object
    {
    }

    public class Shader : Object
    {
        /// <summary>Shader parameters are the renderer's work.</summary>
        public static void SetGlobalMatrix(string propertyName, Matrix4x4 mat) { }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Shader shader = new Shader();

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { properties["_MainTex"] = value; }
        }

        public Texture GetTexture(string propertyName)
        {
            return properties.TryGetValue(propertyName, out object v) ? v as Texture : null;
        }

        /// <summary>
        /// The value is dropped here; Unity's Material keeps it for its shader.
        /// </summary>
        public void SetFloat(string propertyName, float value) { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];

        /// <summary>Joins the meshes' vertices, each moved by its transform, and their triangles.</summary>
        public void CombineMeshes(CombineInstance[] combine)
        {
            var verts = new List<Vector3>();
            var tris = new List<int>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null) continue;
                int offset = verts.Count;
                verts.AddRange(ci.mesh.vertices.Select(v => ci.transform.MultiplyPoint(v)));
                tris.AddRange(ci.mesh.triangles.Select(t => t + offset));
            }
            vertices = verts.ToArray();
            triangles = tris.ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }
}
