using System.Collections.Generic;
using ExportProject.Utils;
using Newtonsoft.Json;

namespace ExportProject.Variant.Dto;

/// <summary>
/// How a variant changes one component: not fitted, fitted with another part, or with other
/// parameters.
/// </summary>
public class ComponentVariation
{
    [JsonProperty(PropertyName = "uniqueId")] public string UniqueId { get; set; }
    [JsonProperty(PropertyName = "designator")] public string Designator { get; set; }
    [JsonProperty(PropertyName = "kind")] public string Kind { get; set; }
    [JsonProperty(PropertyName = "renderOrder")] public int RenderOrder { get; set; }
    [JsonProperty(PropertyName = "parameters")] public Dictionary<string, string> Parameters { get; set; } = new Dictionary<string, string>();
}

public class ProjectVariant : DocumentBase
{
    public override string Type => "VARIANT";

    [JsonProperty(PropertyName = "order")] public int Order { get; set; }
    [JsonProperty(PropertyName = "componentVariations")] public List<ComponentVariation> ComponentVariations { get; set; }
}

/// <summary>
/// The variant documents of the archive are listed among the documents; nothing more is kept here
/// yet.
/// </summary>
public class VariantDocumentDetails
{
}
