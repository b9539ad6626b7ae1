// Stand-in for UnityEngine's Resources, AssetBundle, AssetBundleManifest and prefab loading: assets are plain files under the data root (Unity engine, not on this machine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation { internal Object m_Asset; public Object asset => m_Asset; }
    public class AssetBundleRequest : ResourceRequest { }
    public class AssetBundleCreateRequest : AsyncOperation { internal AssetBundle m_Bundle; public AssetBundle assetBundle => m_Bundle; }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type) => AssetFiles.Load(s_Cache, Path.Combine(Application.dataPath, "Resources"), path, type);
        /// <summary>
        /// Returns a fresh operation and frees nothing, unlike Unity, which unloads assets that
        /// nothing references; loaded assets stay in s_Cache.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public class AssetBundle : Object
    {
        internal static readonly Dictionary<string, AssetBundle> s_Loaded = new Dictionary<string, AssetBundle>();
        readonly Dictionary<string, Object> m_Cache = new Dictionary<string, Object>();
        string m_Dir;

        public static AssetBundle LoadFromFile(string path) => LoadFromFile(path, 0, 0);
        /// <summary>
        /// The crc and offset arguments are ignored, unlike Unity, which checks the crc and reads
        /// the archive from the offset; here the path must name a folder, not an archive file.
        /// </summary>
        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            var dir = Path.GetFullPath(path);
            if (!Directory.Exists(dir)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            if (s_Loaded.ContainsKey(dir)) { Debug.LogError($"The AssetBundle '{path}' can't be loaded because another AssetBundle with the same files is already loaded."); return null; }
            var b = new AssetBundle { m_Dir = dir, m_Name = Path.GetFileName(dir.TrimEnd('/')).ToLowerInvariant() };
            return s_Loaded[dir] = b;
        }
        /// <summary>
        /// The bundle is loaded before the request is returned, unlike Unity, which loads it in the
        /// background.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest { m_Bundle = LoadFromFile(path) };

        public Object mainAsset => File.Exists(Path.Combine(m_Dir, "AssetBundleManifest.json")) ? LoadAsset("AssetBundleManifest", typeof(AssetBundleManifest)) : null;
        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
        public Object LoadAsset(string name, Type type) => AssetFiles.Load(m_Cache, m_Dir, name, type);
        public AssetBundleRequest LoadAssetAsync<T>(string name) => LoadAssetAsync(name, typeof(T));
        /// <summary>
        /// The asset is loaded before the request is returned, unlike Unity, which loads it in the
        /// background.
        /// </summary>
        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest { m_Asset = LoadAsset(name, type) };
        public void Unload(bool unloadAllLoadedObjects)
        {
            s_Loaded.Remove(m_Dir);
            if (unloadAllLoadedObjects) foreach (var o in m_Cache.Values) Engine.DestroyNow(o);
            m_Cache.Clear();
            m_Destroyed = true;
        }
    }

    public class AssetBundleManifest : Object { }

    // One file per asset: <dir>/<name>.<ext>. TextAsset = the file, ScriptableObject = its JSON,
    // GameObject = a .prefab view file, anything else a blank placeholder named as asked.
    internal static class AssetFiles
    {
        internal static string[] Find(string dir, string name)
        {
            var full = Path.Combine(dir, name.Replace('\\', '/'));
            var folder = Path.GetDirectoryName(full); var n = Path.GetFileName(full);
            if (!Directory.Exists(folder)) { folder = dir; n = Path.GetFileName(name); }
            if (!Directory.Exists(folder)) return new string[0];
            return Directory.GetFiles(folder).Where(f => !f.EndsWith(".meta") && (string.Equals(Path.GetFileNameWithoutExtension(f), n, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileName(f), n, StringComparison.OrdinalIgnoreCase))).OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }

        internal static Object Load(Dictionary<string, Object> cache, string dir, string name, Type type)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var key = dir + "|" + name.ToLowerInvariant() + "|" + type.FullName;
            if (cache.TryGetValue(key, out var hit) && hit != null) return hit;
            var files = Find(dir, name);
            var prefab = files.FirstOrDefault(f => f.EndsWith(".prefab"));
            var other = files.FirstOrDefault(f => !f.EndsWith(".prefab"));
            var baseName = Path.GetFileNameWithoutExtension(files.FirstOrDefault() ?? Path.GetFileName(name));
            Object o;
            try
            {
                if (type == typeof(GameObject) || (type == typeof(Object) && other == null) || typeof(Component).IsAssignableFrom(type))
                {
                    var go = prefab == null ? null : ViewLoader.Load(prefab);
                    o = type == typeof(GameObject) || type == typeof(Object) ? go : go == null ? null : go.GetComponent(type);
                }
                else if (type == typeof(AssetBundleManifest))
                {
                    o = new AssetBundleManifest { m_Name = "AssetBundleManifest" };
                }
                else if (type.IsAssignableFrom(typeof(TextAsset)))
                    o = other == null ? null : new TextAsset(File.ReadAllBytes(other)) { m_Name = baseName };
                else if (typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    if (other == null) return null;
                    var so = ScriptableObject.CreateInstance(type);
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(other), so);
                    so.m_Name = baseName; o = so;
                }
                else if (type.IsAbstract) return null;
                else { o = (Object)Activator.CreateInstance(type, true); o.m_Name = baseName; }
            }
            catch (Exception e) { Debug.LogError($"Loading asset '{name}' ({type.Name}) from {dir} failed: {e.Message}"); return null; }
            if (o != null) cache[key] = o;
            return o;
        }
    }

    // Reads a .prefab view file (JSON tree of objects, components and field values) into a template kept out of the scene.
    internal static class ViewLoader
    {
        internal static GameObject Load(string file)
        {
            var fields = new List<(object target, JObject values)>();
            var root = Build(JObject.Parse(File.ReadAllText(file)), null, fields);
            foreach (var (target, values) in fields)
                foreach (var kv in values)
                    try { Apply(target, kv.Key, kv.Value, root); }
                    catch (Exception e) { Debug.LogError($"{Path.GetFileName(file)}: {target.GetType().Name}.{kv.Key}: {e.Message}"); }
            return root;
        }

        static GameObject Build(JObject j, Transform parent, List<(object, JObject)> fields)
        {
            var comps = j["components"] as JArray ?? new JArray();
            bool rect = comps.Any(c => (string)c["type"] == "RectTransform");
            var go = new GameObject((string)j["name"] ?? "GameObject", rect, parent == null) { m_Active = (bool?)j["active"] ?? true };
            if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
            var used = new List<Component>();
            foreach (JObject c in comps)
            {
                var type = Engine.FindType((string)c["type"] ?? "");
                if (type == null || !typeof(Component).IsAssignableFrom(type)) { Debug.LogWarning($"View '{go.name}': unknown component type '{c["type"]}'"); continue; }
                var comp = typeof(Transform).IsAssignableFrom(type) ? go.transform
                    : go.m_Components.FirstOrDefault(x => x.GetType() == type && !used.Contains(x)) ?? go.AddComponent(type);
                if (comp == null) continue;
                used.Add(comp);
                if (c["enabled"] != null && comp is Behaviour b) b.m_Enabled = (bool)c["enabled"];
                if (c["fields"] is JObject f) fields.Add((comp, f));
            }
            foreach (JObject ch in (j["children"] as JArray ?? new JArray())) Build(ch, go.transform, fields);
            return go;
        }

        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static void Apply(object target, string name, JToken value, GameObject root)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f == null) continue;
                if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType)) { AddListeners((UnityEventBase)(f.GetValue(target) ?? SetNew(f, target)), value, root); return; }
                f.SetValue(target, Convert(value, f.FieldType, root));
                return;
            }
            var p = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public) ?? throw new MissingMemberException("no such field or property");
            if (typeof(UnityEventBase).IsAssignableFrom(p.PropertyType)) AddListeners((UnityEventBase)p.GetValue(target), value, root);
            else p.SetValue(target, Convert(value, p.PropertyType, root));
        }
        static object SetNew(FieldInfo f, object target) { var v = Activator.CreateInstance(f.FieldType, true); f.SetValue(target, v); return v; }

        static void AddListeners(UnityEventBase ev, JToken value, GameObject root)
        {
            foreach (JObject l in value)
            {
                var go = Resolve(root, (string)l["target"] ?? "");
                var method = (string)l["method"];
                Object target = go?.m_Components.FirstOrDefault(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Any(m => m.Name == method));
                if (target == null && typeof(GameObject).GetMethods().Any(m => m.Name == method)) target = go;   // the GameObject's own method (SetActive), as the inspector binds it
                if (target == null) Debug.LogWarning($"View '{root.name}': no component on '{l["target"]}' has a public method {method}");
                else ev.AddPersistentListener(target, method, l["argument"] is JValue arg
                    ? arg.ToObject(target.GetType().GetMethods().First(m => m.Name == method && m.GetParameters().Length == 1).GetParameters()[0].ParameterType) : null);
            }
        }

        static GameObject Resolve(GameObject root, string path) => path.Length == 0 ? root : root.transform.Find(path)?.gameObject;

        static object Convert(JToken v, Type t, GameObject root)
        {
            if (v.Type == JTokenType.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return (string)v;
            if (t.IsEnum) return v.Type == JTokenType.String ? Enum.Parse(t, (string)v, true) : Enum.ToObject(t, (long)v);
            if (t.IsPrimitive) return v.ToObject(t);
            if (v is JArray a && (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Color) || t == typeof(Quaternion) || t == typeof(Rect)))
            {
                var n = a.Select(x => (float)x).Concat(new float[4]).ToArray();
                if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
                if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
                if (t == typeof(Vector4)) return new Vector4(n[0], n[1], n[2], n[3]);
                if (t == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n[2]);
                if (t == typeof(Rect)) return new Rect(n[0], n[1], n[2], n[3]);
                return new Color(n[0], n[1], n[2], a.Count > 3 ? n[3] : 1);
            }
            if (t == typeof(Color) && v.Type == JTokenType.String && ColorUtility.TryParseHtmlString((string)v, out var col)) return col;
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
                {
                    var go = Resolve(root, (string)v);
                    if (go == null) { Debug.LogWarning($"View '{root.name}': no object at path '{v}'"); return null; }
                    return t == typeof(GameObject) ? go : typeof(Transform).IsAssignableFrom(t) ? go.transform : (object)go.GetComponent(t);
                }
                if (t.IsAbstract) return null;
                var o = (Object)Activator.CreateInstance(t, true);
                if (v is JObject asset) JsonUtility.FromJsonOverwrite(asset.ToString(), o); else o.m_Name = (string)v;
                return o;
            }
            var et = JsonUtility.ElementType(t);
            if (et != null && v is JArray arr)
            {
                var items = arr.Select(x => Convert(x, et, root)).ToArray();
                if (t.IsArray) { var r = Array.CreateInstance(et, items.Length); for (int i = 0; i < items.Length; i++) r.SetValue(items[i], i); return r; }
                var l = (IList)Activator.CreateInstance(t); foreach (var x in items) l.Add(x); return l;
            }
            if (!(v is JObject jo)) return JsonUtility.FromJson(v.ToString(), t);
            // A nested serialized class: its fields as the other fields, so its object references resolve too.
            var nested = JsonUtility.Create(t);
            foreach (var kv in jo) Apply(nested, kv.Key, kv.Value, root);
            (nested as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return nested;
        }
    }
}
