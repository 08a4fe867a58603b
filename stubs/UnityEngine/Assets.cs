// Stand-in for Unity's assets: Sprite, ScriptableObject, Resources, AssetBundle (JSON files in place of asset data).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// No Awake or OnEnable is sent to the new object, unlike Unity's CreateInstance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    public static class Resources
    {
        // An asset is loaded once: every Load of a path gives the same object, as in Unity.
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var o)) return o;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            o = AssetJson.ToObject(JObject.Parse(File.ReadAllText(file)));
            o.name = Path.GetFileName(path);
            return loaded[path] = o;
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public class AssetBundle : Object
    {
        Object[] assets;
        internal AssetBundle(string json) => assets = JArray.Parse(json).Select(t => AssetJson.ToObject((JObject)t)).ToArray();
        public T[] LoadAllAssets<T>() where T : Object => assets.OfType<T>().ToArray();
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var o in assets) o.destroyed = true;
            assets = Array.Empty<Object>();
            destroyed = true;
        }
    }

    // Turns {"$type": "ShortClassName", field: value...} into that Object, filling serialized fields.
    static class AssetJson
    {
        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type) =>
                Engine.SerializedFields(type).GroupBy(f => f.Name).Select(g => (MemberInfo)g.First()).ToList();
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new FieldResolver() });

        internal static Object ToObject(JObject json)
        {
            var name = (string)json["$type"];
            json.Remove("$type");
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException) { return Type.EmptyTypes; } })
                .First(t => t.Name == name && typeof(Object).IsAssignableFrom(t));
            var o = (Object)Activator.CreateInstance(type, true);
            using (var reader = json.CreateReader()) serializer.Populate(reader, o);
            return o;
        }
    }
}
