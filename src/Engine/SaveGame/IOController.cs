/*
 * Save writes an object as JSON to a path under Application.persistentDataPath, and Load reads it
 * back. Both catch exceptions and return a ResultE. A custom contract resolver makes Json.NET use
 * fields rather than properties, private and inherited ones included. CreateDailyCopy keeps a
 * dated backup beside a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

/// <summary>
/// Save files under the persistent data path: every field of the saved object, private ones too, as the game's [Serializable] data keeps them.
/// </summary>
public static class IOController
{
    public enum ResultE
    {
        OK,
        NOT_FOUND,
        ERROR
    }

    private class FieldsContractResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            var fields = new List<MemberInfo>();
            // Walks up the base types with DeclaredOnly, so each inherited field, private ones
            // too, is listed once. [NonSerialized] fields and delegates are skipped.
            for (var type = objectType; type != null && type != typeof(object); type = type.BaseType)
                fields.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
            return fields;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            // Forced on so that private and readonly fields are both read and set.
            property.Readable = true;
            property.Writable = true;
            return property;
        }
    }

    /// <summary>
    /// Replace builds fresh collections on load instead of adding to lists that a field initializer
    /// already filled.
    /// </summary>
    private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
    {
        ContractResolver = new FieldsContractResolver(),
        ObjectCreationHandling = ObjectCreationHandling.Replace
    };

    private static string FullPath(string path)
    {
        return Path.Combine(Application.persistentDataPath, path);
    }

    public static bool FileExists(string path)
    {
        return File.Exists(FullPath(path));
    }

    public static ResultE Save<T>(T data, string path)
    {
        try
        {
            var fullPath = FullPath(path);
            // Creates any missing folders of a nested path first, because File.WriteAllText does
            // not create them.
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            File.WriteAllText(fullPath, JsonConvert.SerializeObject(data, settings));
            return ResultE.OK;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return ResultE.ERROR;
        }
    }

    public static ResultE Load<T>(string path, out T data)
    {
        data = default(T);
        if (!FileExists(path))
            return ResultE.NOT_FOUND;

        try
        {
            data = JsonConvert.DeserializeObject<T>(File.ReadAllText(FullPath(path)), settings);
            // A file that holds only the JSON null gives ERROR, not OK with null data.
            return data == null ? ResultE.ERROR : ResultE.OK;
        }
        catch (Exception e)
        {
            Debug.LogWarning("IOController: cannot read " + path + ": " + e.Message);
            return ResultE.ERROR;
        }
    }

    public static void CreateDailyCopy(string path)
    {
        var fullPath = FullPath(path);
        if (File.Exists(fullPath))
            File.Copy(fullPath, fullPath + "." + DateTime.Now.ToString("yyyyMMdd") + ".bak", true);
    }
}
