using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace ExportProject.Utils;

/// <summary>
/// Exported documents kept as JSON between exports, one file for each source path, unique id, model
/// version and compile state. An entry is used only while its source file or folder is unchanged
/// since it was written.
/// </summary>
public class JsonCache
{
    private readonly string folder;

    public JsonCache() : this(Path.Combine(Path.GetTempPath(), "ExportProject", "Cache"))
    {
    }

    public JsonCache(string folder)
    {
        this.folder = folder;
    }

    public T Get<T>(string path, string uniqueId, int modelVersion, bool compiled) where T : class
    {
        string file = EntryFile(path, uniqueId, modelVersion, compiled);
        if (!File.Exists(file) || File.GetLastWriteTimeUtc(file) < SourceTime(path))
        {
            return null;
        }
        try
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(file));
        }
        catch (JsonException)
        {
            return null;
        }
    }

    public void Put<T>(string path, string uniqueId, T document, int modelVersion, bool compiled)
    {
        Directory.CreateDirectory(folder);
        File.WriteAllText(EntryFile(path, uniqueId, modelVersion, compiled), JsonConvert.SerializeObject(document));
    }

    private static DateTime SourceTime(string path)
    {
        return File.Exists(path) ? File.GetLastWriteTimeUtc(path) : Directory.Exists(path) ? Directory.GetLastWriteTimeUtc(path) : DateTime.MaxValue;
    }

    private string EntryFile(string path, string uniqueId, int modelVersion, bool compiled)
    {
        using (var sha = SHA1.Create())
        {
            byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes($"{path?.ToLowerInvariant()}|{uniqueId}|{modelVersion}|{compiled}"));
            return Path.Combine(folder, BitConverter.ToString(hash).Replace("-", "") + ".json");
        }
    }
}
