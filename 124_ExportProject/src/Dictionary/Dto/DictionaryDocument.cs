using System.Collections.Generic;
using ExportProject.Utils;
using Newtonsoft.Json;

namespace ExportProject.Dictionary.Dto;

/// <summary>
/// One place of a named object: the document and the object in it.
/// </summary>
public class ObjectReference
{
    [JsonProperty(PropertyName = "documentId")]
    public string DocumentId { get; set; }

    [JsonProperty(PropertyName = "objectId")]
    public string ObjectId { get; set; }
}

public class SearchValue
{
    [JsonProperty(PropertyName = "objectId")]
    public string ObjectId { get; set; }

    [JsonProperty(PropertyName = "text")]
    public string Text { get; set; }

    [JsonProperty(PropertyName = "type")]
    public string Type { get; set; }
}

/// <summary>
/// The project-wide look-ups of the archive: where each port, cross-sheet connector and sheet entry
/// name is, the entries of each harness type, and each document's search texts.
/// </summary>
public class DictionaryDocument : DocumentBase
{
    public override string Type => "DICTIONARY";

    [JsonProperty(PropertyName = "ports")]
    public Dictionary<string, List<ObjectReference>> Ports { get; } = new Dictionary<string, List<ObjectReference>>();

    [JsonProperty(PropertyName = "crossSheetConnectors")]
    public Dictionary<string, List<ObjectReference>> CrossSheetConnectors { get; } = new Dictionary<string, List<ObjectReference>>();

    [JsonProperty(PropertyName = "sheetEntries")]
    public Dictionary<string, List<ObjectReference>> SheetEntries { get; } = new Dictionary<string, List<ObjectReference>>();

    [JsonProperty(PropertyName = "harnessEntries")]
    public Dictionary<string, List<string>> HarnessEntries { get; } = new Dictionary<string, List<string>>();

    [JsonProperty(PropertyName = "documentSearchValues")]
    public Dictionary<string, List<SearchValue>> DocumentSearchValues { get; } = new Dictionary<string, List<SearchValue>>();

    public void AddPort(string name, string documentId, string objectId) => Add(Ports, name, documentId, objectId);

    public void AddCrossSheetConnector(string name, string documentId, string objectId) => Add(CrossSheetConnectors, name, documentId, objectId);

    public void AddSheetEntry(string name, string documentId, string objectId) => Add(SheetEntries, name, documentId, objectId);

    /// <summary>
    /// Each entry name is listed once for its harness type.
    /// </summary>
    public void AddHarnessEntry(string harnessType, string entryName)
    {
        List<string> entries = ListOf(HarnessEntries, harnessType ?? string.Empty);
        if (!entries.Contains(entryName)) entries.Add(entryName);
    }

    /// <summary>
    /// Empty texts find nothing and are not kept.
    /// </summary>
    public void AddSearchValue(string documentId, string objectId, string text, string type)
    {
        if (string.IsNullOrEmpty(text)) return;
        ListOf(DocumentSearchValues, documentId).Add(new SearchValue { ObjectId = objectId, Text = text, Type = type });
    }

    private static void Add(Dictionary<string, List<ObjectReference>> map, string name, string documentId, string objectId)
    {
        ListOf(map, name ?? string.Empty).Add(new ObjectReference { DocumentId = documentId, ObjectId = objectId });
    }

    private static List<T> ListOf<T>(Dictionary<string, List<T>> map, string key)
    {
        if (!map.TryGetValue(key, out var list))
        {
            map[key] = list = new List<T>();
        }
        return list;
    }
}
