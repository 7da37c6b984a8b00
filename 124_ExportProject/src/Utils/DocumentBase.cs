using Newtonsoft.Json;

namespace ExportProject.Utils;

/// <summary>
/// A JSON document of the archive: its export id, its id in the project, its name and kind.
/// </summary>
public abstract class DocumentBase
{
    [JsonProperty(PropertyName = "id")]
    public string Id { get; set; }

    [JsonProperty(PropertyName = "uniqueId")]
    public string UniqueId { get; set; }

    [JsonProperty(PropertyName = "name")]
    public string Name { get; set; }

    [JsonProperty(PropertyName = "type")]
    public abstract string Type { get; }
}
