// Stand-in for Unity's AssetBundle, AssetBundleManifest and Caching: bundles are ZIP files read with the framework's ZipArchive.
//
// Container format (the game-server stand-in writes bundles exactly so):
//   A bundle file is a ZIP archive. Each file entry is one asset; the entry name is the asset path,
//   e.g. "Assets/Touken/Sprites/foo.png" (directory entries are ignored). LoadAsset finds an entry by
//   exact name, else case-insensitively, else by file name with or without extension.
//   What an entry loads as:
//   - asked for as TextAsset, or untyped with an extension not listed below: a TextAsset holding the entry's bytes;
//   - an entry whose file name (without extension) is "AssetBundleManifest": an AssetBundleManifest whose text,
//     UTF-8, has one line per bundle: bundleName<TAB>hash<TAB>dep1,dep2 (hash and dependency list may be left out);
//   - asked for as another asset type, or untyped by extension: a blank placeholder of that type named after the
//     file name without extension: .png .jpg .jpeg .tga .psd .bmp .gif -> Texture2D (size from a PNG/JPEG header),
//     .prefab .fbx -> GameObject, .mp3 .ogg .wav -> AudioClip, .mat -> Material, .shader -> Shader, .ttf .otf -> Font.
//   A GameObject asset is an active, empty prefab kept out of the scene (not in the frame loop, so Find and Update
//   never see it); Instantiate copies it into the scene. Each asset is made once per bundle and then reused.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();
        readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        AssetBundle() { }

        /// <summary>Reads a bundle from ZIP bytes; null (with an error logged) when they are not a bundle.</summary>
        internal static AssetBundle FromBytes(byte[] data, string bundleName)
        {
            try
            {
                var bundle = new AssetBundle { name = bundleName ?? "" };
                using (var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                {
                    foreach (var e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/")) continue;
                        using (var s = e.Open())
                        using (var m = new MemoryStream())
                        {
                            s.CopyTo(m);
                            bundle.entries[e.FullName] = m.ToArray();
                        }
                    }
                }
                return bundle;
            }
            catch (Exception e) when (e is InvalidDataException || e is ArgumentNullException)
            {
                Debug.LogError("The AssetBundle '" + bundleName + "' can't be loaded because it is not a valid bundle.");
                return null;
            }
        }

        public static AssetBundle CreateFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return FromBytes(File.ReadAllBytes(path), Path.GetFileName(path));
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name, Type type)
        {
            string key = FindEntry(name);
            if (key == null) return null;
            if (loaded.TryGetValue((key, type), out var cached) && cached) return cached;
            var asset = Make(key, entries[key], type);
            if (asset != null) loaded[(key, type)] = asset;
            return asset;
        }

        /// <summary>The scene assets (.unity entries) the bundle holds.</summary>
        public string[] GetAllScenePaths()
        {
            return entries.Keys.Where(k => k.EndsWith(".unity", StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (var asset in loaded.Values) if (asset) PlayerLoop.DestroyNow(asset);
            loaded.Clear();
            entries.Clear();
            PlayerLoop.DestroyNow(this);
        }

        string FindEntry(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (entries.ContainsKey(name)) return name;
            var keys = entries.Keys;
            return keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase))
                ?? keys.FirstOrDefault(k => string.Equals(Path.GetFileName(k), name, StringComparison.OrdinalIgnoreCase))
                ?? keys.FirstOrDefault(k => string.Equals(Path.GetFileNameWithoutExtension(k), name, StringComparison.OrdinalIgnoreCase));
        }

        static readonly Dictionary<string, Type> ByExtension = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
        {
            { ".png", typeof(Texture2D) }, { ".jpg", typeof(Texture2D) }, { ".jpeg", typeof(Texture2D) }, { ".tga", typeof(Texture2D) },
            { ".psd", typeof(Texture2D) }, { ".bmp", typeof(Texture2D) }, { ".gif", typeof(Texture2D) },
            { ".prefab", typeof(GameObject) }, { ".fbx", typeof(GameObject) },
            { ".mp3", typeof(AudioClip) }, { ".ogg", typeof(AudioClip) }, { ".wav", typeof(AudioClip) },
            { ".mat", typeof(Material) }, { ".shader", typeof(Shader) }, { ".ttf", typeof(Font) }, { ".otf", typeof(Font) }
        };

        static Object Make(string key, byte[] data, Type type)
        {
            string assetName = Path.GetFileNameWithoutExtension(key);
            if (assetName == "AssetBundleManifest" && type.IsAssignableFrom(typeof(AssetBundleManifest)))
                return new AssetBundleManifest(Encoding.UTF8.GetString(data)) { name = assetName };
            if (type == typeof(Object) && !ByExtension.TryGetValue(Path.GetExtension(key), out type)) type = typeof(TextAsset);
            if (type == typeof(TextAsset)) return new TextAsset(data) { name = assetName };
            if (type == typeof(GameObject))
            {
                return PlayerLoop.CreatePrefab(assetName);
            }
            if (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Sprite))
            {
                Texture2D.ImageSize(data, out int w, out int h);
                var texture = new Texture2D(w, h) { name = assetName };
                if (type != typeof(Sprite)) return texture;
                var sprite = Sprite.Create(texture, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
                sprite.name = assetName;
                return sprite;
            }
            if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var asset = (Object)Activator.CreateInstance(type);
                asset.name = assetName;
                return asset;
            }
            return null;
        }
    }

    public sealed class AssetBundleManifest : Object
    {
        readonly Dictionary<string, string[]> direct = new Dictionary<string, string[]>();

        internal AssetBundleManifest(string text)
        {
            foreach (var line in text.Split('\n'))
            {
                var cols = line.TrimEnd('\r').Split('\t');
                if (cols[0].Length == 0) continue;
                direct[cols[0]] = cols.Length > 2 ? cols[2].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
            }
        }

        public string[] GetAllAssetBundles() { return direct.Keys.ToArray(); }

        string[] GetDirectDependencies(string assetBundleName)
        {
            return direct.TryGetValue(assetBundleName, out var deps) ? (string[])deps.Clone() : new string[0];
        }

        /// <summary>Every bundle the named one needs, directly or through others.</summary>
        public string[] GetAllDependencies(string assetBundleName)
        {
            var all = new List<string>();
            var todo = new Queue<string>(GetDirectDependencies(assetBundleName));
            while (todo.Count > 0)
            {
                string dep = todo.Dequeue();
                if (dep == assetBundleName || all.Contains(dep)) continue;
                all.Add(dep);
                foreach (var next in GetDirectDependencies(dep)) todo.Enqueue(next);
            }
            return all.ToArray();
        }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }
}
