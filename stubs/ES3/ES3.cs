// Stand-in for Easy Save (ES3): keys saved to one JSON file in Application.persistentDataPath, serialized fields only;
// Unity object references are not written (the game's loaders re-link them by id).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;

public static class ES3
{
    public enum EncryptionType { None, AES }

    static JObject cache;
    static string cachePath;
    static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new FieldResolver() });

    static ES3() => Host.OnReset += () => cache = null;

    /// <summary>The save file's full path.</summary>
    public static string FilePath => Path.Combine(Application.persistentDataPath, "SaveFile.es3");

    static JObject Read()
    {
        if (cache != null && cachePath == FilePath) return cache;
        cachePath = FilePath;
        cache = File.Exists(cachePath) ? JObject.Parse(File.ReadAllText(cachePath)) : new JObject();
        return cache;
    }

    static void Write()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(cachePath));
        File.WriteAllText(cachePath, cache.ToString(Formatting.Indented));
    }

    public static void Save<T>(string key, T value)
    {
        var o = Read();
        o[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value, serializer);
        Write();
    }

    public static T Load<T>(string key)
    {
        if (!Read().TryGetValue(key, out var t)) throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"SaveFile.es3\".");
        return t.ToObject<T>(serializer);
    }

    public static T Load<T>(string key, T defaultValue) => KeyExists(key) ? Load<T>(key) : defaultValue;
    public static bool KeyExists(string key) => Read().ContainsKey(key);
    public static void DeleteKey(string key) { if (Read().Remove(key)) Write(); }
    public static void DeleteFile() { cache = null; if (File.Exists(FilePath)) File.Delete(FilePath); }

    /// <summary>Writes what Unity serializes: public and [SerializeField] fields, never Unity object references.</summary>
    class FieldResolver : DefaultContractResolver
    {
        static bool IsUnityRef(Type t)
        {
            if (typeof(UnityEngine.Object).IsAssignableFrom(t)) return true;
            var e = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments().FirstOrDefault() : null;
            return e != null && typeof(UnityEngine.Object).IsAssignableFrom(e);
        }

        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization ms)
        {
            if (type.Assembly == typeof(object).Assembly || type.Namespace?.StartsWith("System") == true) return base.CreateProperties(type, ms);
            return Serial.Fields(type).Where(f => !IsUnityRef(f.FieldType)).Select(f =>
            {
                var p = CreateProperty(f, ms);
                p.Readable = p.Writable = true;
                return p;
            }).ToList();
        }
    }
}

/// <summary>
/// These settings only hold the encryption choice and password; no method in this stub takes or
/// reads them, so data is always written as plain JSON, unlike Easy Save, which encrypts the file
/// with AES when so set.
/// </summary>
public class ES3Settings
{
    public ES3.EncryptionType encryptionType;
    public string encryptionPassword;
    public ES3Settings(ES3.EncryptionType encryptionType, string password) { this.encryptionType = encryptionType; encryptionPassword = password; }
}
