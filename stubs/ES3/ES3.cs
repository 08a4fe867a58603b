// Stand-in for Easy Save 3 (ES3): keys saved as JSON in one file under Application.persistentDataPath.
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class ES3
{
    static string FilePath => Path.Combine(Application.persistentDataPath, "SaveFile.es3");

    static JObject Read() => File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();

    public static void Save<T>(string key, T value)
    {
        var all = Read();
        all[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, all.ToString());
    }

    public static T Load<T>(string key, T defaultValue) => Read().TryGetValue(key, out var token) ? token.ToObject<T>() : defaultValue;
}
