// Engine stand-in: UnityEngine.Resources, loading the views and data under EngineHost.AssetsRoot/Resources.
//
// Asset files: Resources.Load("<path>") reads assets/Resources/<path>.json|.txt|.bytes (names match
// case-insensitively when the exact name is missing):
//  - a VIEW (prefab) is a .json object with "components" and/or "children":
//      { "name": "LoginPanel", "active": true, "layer": 5, "tag": "Untagged",
//        "position": [0,0,0], "rotation": [0,0,0], "scale": [1,1,1],          (local; rotation in Euler degrees)
//        "components": [
//          { "type": "LoginManager", "enabled": true, "fields": {
//              "nameText": {"ref": "Top/Name", "component": "UILabel"},   a component on the object at that path
//              "logoutBtn": {"ref": "Top/Logout"},                          GameObject / Transform / the field's component type
//              "itemPrefab": {"asset": "Prefab/Item"},                      another asset, loaded like Resources.Load
//              "count": 3, "title": "x", "kind": "Normal",                  numbers, strings, bools, enums (name or number)
//              "offset": [0, 10, 0], "tint": [1, 0.5, 0, 1],                Vector2/3/4, Quaternion (Euler), Color, Rect as arrays
//              "items": [{"ref": "A"}, {"ref": "B"}],                       arrays and List<T>
//              "info": { "id": 2 } } },                                     nested serializable objects
//          { "type": "UILabel", "fields": { "text": "Server" } } ],
//        "children": [ { "name": "Top", "children": [ ... ] } ] }
//    "ref" paths are relative to the view's root ("" is the root). Component types are looked up by full
//    name ("LoginManager", "Base.X"), then by simple name. Fields are fields or properties, public or
//    private, also inherited. A loaded view is a template outside the scene (no Awake); Object.Instantiate
//    makes the live copy.
//  - a SCRIPTABLE OBJECT is a .json object of field values; Load<T> fills a new T, and a "$type": "TypeName"
//    key lets the untyped Resources.Load(path) build it too (e.g. Resources/PlatformMetaData.json).
//  - anything else is a TextAsset (.json, .txt, .bytes); Load<Texture>/<AudioClip>/... return an empty
//    placeholder when a file of that name (any extension) exists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Turns files under the Resources folder into engine objects by parsing JSON and filling
    /// members through reflection. Each result is cached under its lower-cased path, so repeated
    /// loads return the same object until Reset destroys them. A Component type gives that
    /// component from the loaded view's root. A missing file or an object of the wrong type gives
    /// null.
    /// </summary>
    public static class Resources
    {
        static Dictionary<string, Object> cache_ = new Dictionary<string, Object>();
        static Dictionary<string, Type> types_ = new Dictionary<string, Type>();

        internal static void Reset()
        {
            foreach (Object o in cache_.Values)
            {
                var go = o as GameObject;
                if (go != null) Engine.DestroyNow(go);
                else if (o != null) o.destroyed_ = true;
            }
            cache_.Clear();
        }

        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            // one asset per file, as in the engine: views, data objects and untyped loads share a cache entry;
            // typed loads of other kinds (TextAsset, Texture ...) get their own
            bool data = type != null && typeof(ScriptableObject).IsAssignableFrom(type);
            bool shared = type == null || data || type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string key = path.ToLowerInvariant() + "|" + (shared ? "" : type.FullName);
            Object o;
            if (!cache_.TryGetValue(key, out o) || o == null || (data && !type.IsInstanceOfType(o)))
            {
                o = LoadUncached(path, shared && !data ? null : type);
                if (o == null) return null;
                cache_[key] = o;
            }
            if (type != null && typeof(Component).IsAssignableFrom(type))
                return o is GameObject ? ((GameObject)o).GetComponent(type) : null;
            return type == null || type.IsInstanceOfType(o) ? o : null;
        }

        /// <summary>
        /// Does nothing and returns nothing here. Unity's call returns an AsyncOperation and
        /// unloads assets that are no longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

        public static Object[] LoadAll(string path, Type type)
        {
            var list = new List<Object>();
            string dir = FindPath(Path.Combine(Root(), path), true);
            if (dir == null) return list.ToArray();
            foreach (string f in Directory.GetFiles(dir))
            {
                string rel = Path.GetRelativePath(Root(), f);
                rel = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length).Replace('\\', '/');
                Object o = Load(rel, type);
                if (o != null && type.IsInstanceOfType(o)) list.Add(o);
            }
            return list.ToArray();
        }

        static string Root() { return Path.Combine(EngineHost.AssetsRoot, "Resources"); }

        // the file or folder at that path, matching names case-insensitively when the exact one is missing
        static string FindPath(string full, bool dir)
        {
            if (dir ? Directory.Exists(full) : File.Exists(full)) return full;
            string parent = Path.GetDirectoryName(full);
            if (parent == null) return null;
            string p = Directory.Exists(parent) ? parent : FindPath(parent, true);
            if (p == null) return null;
            string leaf = Path.GetFileName(full);
            var entries = dir ? Directory.GetDirectories(p) : Directory.GetFiles(p);
            return entries.FirstOrDefault(e => string.Equals(Path.GetFileName(e), leaf, StringComparison.OrdinalIgnoreCase));
        }

        static string FindFile(string path, params string[] exts)
        {
            foreach (string ext in exts)
            {
                string f = FindPath(Path.Combine(Root(), path + ext), false);
                if (f != null) return f;
            }
            return null;
        }

        static string AnyFile(string path)
        {
            string full = Path.Combine(Root(), path);
            string dir = FindPath(Path.GetDirectoryName(full), true);
            if (dir == null) return null;
            string leaf = Path.GetFileName(full);
            return Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), leaf, StringComparison.OrdinalIgnoreCase));
        }

        static Object LoadUncached(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == null || typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(TextAsset))
            {
                // Only these three extensions are read here, while Unity also imports other text
                // files, such as .csv, .xml and .yaml, as TextAssets.
                string file = FindFile(path, ".json", ".txt", ".bytes");
                if (file == null) return null;
                byte[] bytes = File.ReadAllBytes(file);
                if (type == typeof(TextAsset)) return new TextAsset(bytes) { name = name };
                if (file.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
                {
                    using (JsonDocument doc = JsonDocument.Parse(bytes, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                    {
                        JsonElement root = doc.RootElement;
                        JsonElement tn;
                        bool isObject = root.ValueKind == JsonValueKind.Object;
                        if (type != null && typeof(ScriptableObject).IsAssignableFrom(type))
                            return isObject ? LoadScriptable(root, type, name) : null;
                        if (isObject && root.TryGetProperty("$type", out tn) && tn.ValueKind == JsonValueKind.String)
                        {
                            Type st = FindType(tn.GetString(), typeof(ScriptableObject));
                            return st == null ? null : LoadScriptable(root, st, name);
                        }
                        if (isObject && (root.TryGetProperty("components", out tn) || root.TryGetProperty("children", out tn)))
                        {
                            return LoadView(root, name);
                        }
                    }
                }
                return type == null ? new TextAsset(bytes) { name = name } : null;
            }
            return Placeholder(path, type);
        }

        static Object Placeholder(string path, Type type)
        {
            if (AnyFile(path) == null) return null;
            if (type == typeof(Texture)) type = typeof(Texture2D);
            if (type.IsAbstract) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = Path.GetFileName(path);
            return o;
        }

        static ScriptableObject LoadScriptable(JsonElement root, Type type, string name)
        {
            var so = ScriptableObject.CreateInstance(type);
            so.name = name;
            foreach (JsonProperty p in root.EnumerateObject())
                if (p.Name != "$type") SetMember(so, p.Name, p.Value, null);
            return so;
        }

        // ---- views
        static GameObject LoadView(JsonElement root, string name)
        {
            var fields = new List<KeyValuePair<Component, JsonElement>>();
            GameObject go = Build(root, null, fields, name);
            foreach (var pair in fields)
                foreach (JsonProperty p in pair.Value.EnumerateObject())
                    SetMember(pair.Key, p.Name, p.Value, go);
            return go;
        }

        static GameObject Build(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> fields, string defaultName)
        {
            JsonElement v;
            var go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : defaultName, true);
            if (e.TryGetProperty("active", out v)) go.activeSelf_ = v.GetBoolean();
            if (e.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
            if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
            Transform t = go.transform;
            if (e.TryGetProperty("position", out v)) t.localPosition = (Vector3)Convert(v, typeof(Vector3), null);
            if (e.TryGetProperty("rotation", out v)) t.localEulerAngles = (Vector3)Convert(v, typeof(Vector3), null);
            if (e.TryGetProperty("scale", out v)) t.localScale = (Vector3)Convert(v, typeof(Vector3), null);
            if (parent != null)
            {
                t.parent_ = parent;
                parent.children_.Add(t);
            }
            if (e.TryGetProperty("components", out v))
                foreach (JsonElement ce in v.EnumerateArray())
                {
                    string typeName = ce.GetProperty("type").GetString();
                    Type type = FindType(typeName, typeof(Component));
                    if (type == null)
                    {
                        Debug.LogError("View component type not found: " + typeName);
                        continue;
                    }
                    Component c = type == typeof(Transform) ? t : (Component)Activator.CreateInstance(type, true);
                    if (c != t) go.AttachComponent(c);
                    JsonElement x;
                    if (ce.TryGetProperty("enabled", out x) && c is Behaviour) ((Behaviour)c).enabled_ = x.GetBoolean();
                    if (ce.TryGetProperty("fields", out x)) fields.Add(new KeyValuePair<Component, JsonElement>(c, x));
                }
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement ch in v.EnumerateArray()) Build(ch, t, fields, "GameObject");
            return go;
        }

        internal static Type FindType(string name, Type baseType)
        {
            Type found;
            if (types_.TryGetValue(name, out found)) return found;
            var asms = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly a in asms)
            {
                Type t = a.GetType(name);
                if (t != null && baseType.IsAssignableFrom(t)) { found = t; break; }
            }
            if (found == null)
                foreach (Assembly a in asms)
                {
                    Type[] all;
                    try { all = a.GetTypes(); }
                    catch (ReflectionTypeLoadException ex) { all = ex.Types.Where(x => x != null).ToArray(); }
                    found = all.FirstOrDefault(t => t.Name == name && baseType.IsAssignableFrom(t));
                    if (found != null) break;
                }
            if (found != null) types_[name] = found;
            return found;
        }

        static void SetMember(object target, string member, JsonElement value, GameObject view)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(member, flags);
                if (f != null)
                {
                    f.SetValue(target, Convert(value, f.FieldType, view));
                    return;
                }
                PropertyInfo p = t.GetProperty(member, flags);
                if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0)
                {
                    p.SetValue(target, Convert(value, p.PropertyType, view));
                    return;
                }
            }
            Debug.LogWarning("View field not found: " + target.GetType().Name + "." + member);
        }

        static float F(JsonElement a, int i) { return a.GetArrayLength() > i ? a[i].GetSingle() : 0f; }

        static object Convert(JsonElement v, Type type, GameObject view)
        {
            if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (v.ValueKind == JsonValueKind.Object)
            {
                JsonElement r;
                if (v.TryGetProperty("ref", out r)) return Ref(view, r.GetString(), v, type);
                if (v.TryGetProperty("asset", out r)) return Load(r.GetString(), typeof(Component).IsAssignableFrom(type) ? type : typeof(GameObject).IsAssignableFrom(type) ? typeof(GameObject) : type);
                object o = Activator.CreateInstance(type, true);
                foreach (JsonProperty p in v.EnumerateObject()) SetMember(o, p.Name, p.Value, view);
                return o;
            }
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
            if (type == typeof(bool)) return v.ValueKind == JsonValueKind.Number ? v.GetInt32() != 0 : v.GetBoolean();
            if (type.IsPrimitive || type == typeof(decimal))
                return System.Convert.ChangeType(v.ValueKind == JsonValueKind.String ? (object)v.GetString() : v.GetDouble(), type, System.Globalization.CultureInfo.InvariantCulture);
            if (v.ValueKind == JsonValueKind.Array)
            {
                if (type == typeof(Vector2)) return new Vector2(F(v, 0), F(v, 1));
                if (type == typeof(Vector3)) return new Vector3(F(v, 0), F(v, 1), F(v, 2));
                if (type == typeof(Vector4)) return new Vector4(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
                if (type == typeof(Quaternion)) return Quaternion.Euler(F(v, 0), F(v, 1), F(v, 2));
                if (type == typeof(Color)) return new Color(F(v, 0), F(v, 1), F(v, 2), v.GetArrayLength() > 3 ? F(v, 3) : 1f);
                if (type == typeof(Color32)) return (Color32)new Color(F(v, 0) / 255f, F(v, 1) / 255f, F(v, 2) / 255f, v.GetArrayLength() > 3 ? F(v, 3) / 255f : 1f);
                if (type == typeof(Rect)) return new Rect(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
                if (type.IsArray)
                {
                    Type et = type.GetElementType();
                    var arr = Array.CreateInstance(et, v.GetArrayLength());
                    int i = 0;
                    foreach (JsonElement e in v.EnumerateArray()) arr.SetValue(Convert(e, et, view), i++);
                    return arr;
                }
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (JsonElement e in v.EnumerateArray()) list.Add(Convert(e, type.GetGenericArguments()[0], view));
                    return list;
                }
            }
            throw new FormatException("Can't read " + v.GetRawText() + " as " + type.Name);
        }

        static object Ref(GameObject view, string path, JsonElement v, Type type)
        {
            if (view == null) return null;
            Transform t = path.Length == 0 ? view.transform : view.transform.Find(path);
            if (t == null)
            {
                Debug.LogError("View " + view.name + ": no object at " + path);
                return null;
            }
            JsonElement c;
            if (v.TryGetProperty("component", out c))
            {
                Type ct = FindType(c.GetString(), typeof(Component));
                return ct == null ? null : t.gameObject_.GetComponent(ct);
            }
            if (type == typeof(GameObject) || type == typeof(Object)) return t.gameObject_;
            if (typeof(Component).IsAssignableFrom(type)) return t.gameObject_.GetComponent(type);
            return t.gameObject_;
        }
    }
}
