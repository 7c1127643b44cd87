// Stand-in for Unity (UnityEngine.Resources, TextAsset, AssetBundle, Caching, Hash128). No assets came with the game:
// Resources.Load reads text/bytes files under Resources.path (set by the host) as TextAssets; a GameObject prefab is
// the one the host registered with Resources.RegisterPrefab, or else a blank prefab named after the path; any other
// asset type (Sprite, Material, ScriptableObject, ...) is a blank instance named after the path. Prefabs are assets:
// outside every scene, no messages; Instantiate makes live copies. An AssetBundle is a plain name -> asset table
// (the networking stand-in makes them); an asset asked for by its name or its file name is made then, a blank of the type
// asked for (a blank prefab for GameObject, Object or a component).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; }
        public string text => Encoding.UTF8.GetString(bytes);
        internal TextAsset(byte[] bytes) { this.bytes = bytes; }
    }

    public static class Resources
    {
        public static string path { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static bool buildingAsset;
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        // Builds a prefab: every GameObject made inside build is part of the asset (no messages run on it).
        public static GameObject RegisterPrefab(string resourcePath, Action<GameObject> build) => prefabs[resourcePath] = Prefab(Path.GetFileName(resourcePath), build);

        internal static GameObject Prefab(string name, Action<GameObject> build)
        {
            var was = buildingAsset;
            buildingAsset = true;
            try
            {
                var go = new GameObject(name);
                build?.Invoke(go);
                return go;
            }
            finally { buildingAsset = was; }
        }

        public static T Load<T>(string resourcePath) where T : Object => (T)Load(resourcePath, typeof(T));
        public static Object Load(string resourcePath) => Load(resourcePath, typeof(Object));
        public static Object Load(string resourcePath, Type type)
        {
            if (loaded.TryGetValue((resourcePath, type), out var o) && o) return o;
            o = Find(resourcePath, type);
            if (o != null) loaded[(resourcePath, type)] = o;
            return o;
        }

        static Object Find(string resourcePath, Type type)
        {
            if (prefabs.TryGetValue(resourcePath, out var prefab))
                return type.IsAssignableFrom(typeof(GameObject)) ? prefab : typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : null;
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                var dir = Path.GetDirectoryName(Path.Combine(path, resourcePath));
                var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(resourcePath) + ".*").OrderBy(f => f).FirstOrDefault() : null;
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(resourcePath) };
                if (type == typeof(TextAsset) || type == typeof(Object)) return null;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = RegisterPrefab(resourcePath, null);
                return type == typeof(GameObject) ? go : go.AddComponent(type);
            }
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = Path.GetFileName(resourcePath);
            return blank;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }

        internal static void Reset() { loaded.Clear(); prefabs.Clear(); }
    }

    public class AssetBundle : Object
    {
        internal readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        string Key(string assetName) => assets.Keys.FirstOrDefault(k => k.Equals(assetName, StringComparison.OrdinalIgnoreCase)
            || Path.GetFileNameWithoutExtension(k).Equals(assetName, StringComparison.OrdinalIgnoreCase));
        public bool Contains(string assetName) => Key(assetName) != null;
        public string[] GetAllAssetNames() => assets.Keys.ToArray();
        public Object LoadAsset(string assetName) => LoadAsset(assetName, typeof(Object));
        public T LoadAsset<T>(string assetName) where T : Object => LoadAsset(assetName, typeof(T)) as T;
        public T[] LoadAllAssets<T>() where T : Object => assets.Values.OfType<T>().ToArray();

        Object LoadAsset(string assetName, Type type)
        {
            var key = Key(assetName);
            if (key == null) return null;
            bool prefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (prefab ? !(assets[key] is GameObject) : !type.IsInstanceOfType(assets[key]))
            {
                assets[key] = prefab ? Resources.Prefab(Path.GetFileNameWithoutExtension(key), null) : (Object)Activator.CreateInstance(type, true);
                assets[key].name = Path.GetFileNameWithoutExtension(key);
            }
            var go = assets[key] as GameObject;
            return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) ?? go.AddComponent(type) : assets[key];
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var a in assets.Values) if (a is object) a.destroyed = true;
            assets.Clear();
        }
    }

    public static class Caching
    {
        public static bool ready => true;
    }

    public struct Hash128
    {
        readonly string hash;
        Hash128(string hash) { this.hash = hash; }
        public static Hash128 Parse(string hashString) => new Hash128(hashString?.ToLowerInvariant());
        public override string ToString() => hash ?? "00000000000000000000000000000000";
    }
}
