/*
 * Newtonsoft.Json shapes describing an exported project: its name, managed id, documents, per-area
 * model version numbers, and nested SVG, 3D and variant details. Each property is written under
 * the camelCase name in its attribute. A document points to others through ChildIds.
 */
using System.Collections.Generic;
using ExportProject.Model3D.Dto;
using ExportProject.Sch.Dto;
using ExportProject.Variant.Dto;
using Newtonsoft.Json;

namespace ExportProject.Project;

public class DocumentDetails
{
    [JsonProperty(PropertyName = "id")]
    public string Id { get; set; }

    [JsonProperty(PropertyName = "uniqueId")]
    public string UniqueId { get; set; }

    [JsonProperty(PropertyName = "name")]
    public string Name { get; set; }

    [JsonProperty(PropertyName = "type")]
    public string Type { get; set; }

    /// <summary>
    /// Holds document identifiers as plain strings. Nothing here checks that they match another
    /// entry's Id.
    /// </summary>
    [JsonProperty(PropertyName = "childIds")]
    public List<string> ChildIds { get; set; }

    [JsonProperty(PropertyName = "isDeviceSheet")]
    public bool IsDeviceSheet { get; set; }

    /// <summary>
    /// Index used to associate this document details instance with its corresponding entry
    /// in |IWorkspace.DocumentEntries|.
    /// </summary>
    [JsonIgnore]
    public int SourceDocumentIndex { get; set; }
}

public class ProjectDetails
{
    [JsonProperty(PropertyName = "managedProjectId")]
    public string ManagedProjectId { get; set; }

    [JsonProperty(PropertyName = "name")]
    public string Name { get; set; }

    /// <summary>
    /// If this is never assigned it stays null, and Newtonsoft writes a JSON null under the default
    /// settings.
    /// </summary>
    [JsonProperty(PropertyName = "documents")]
    public List<DocumentDetails> Documents { get; set; }

    /// <summary>
    /// The version fields are plain ints, so any that are not set serialize as 0.
    /// </summary>
    [JsonProperty(PropertyName = "modelVersion")]
    public int ModelVersion { get; set; }

    [JsonProperty(PropertyName = "schematicModelVersion")]
    public int SchematicModelVersion { get; set; }

    [JsonProperty(PropertyName = "pcbModelVersion")]
    public int PcbModelVersion { get; set; }

    [JsonProperty(PropertyName = "dictionaryModelVersion")]
    public int DictionaryModelVersion { get; set; }

    [JsonProperty(PropertyName = "drcModelVersion")]
    public int DrcModelVersion { get; set; }

    [JsonProperty(PropertyName = "variantModelVersion")]
    public int VariantModelVersion { get; set; }

    [JsonProperty(PropertyName = "svgDetails")]
    public SvgDetails SvgDetails { get; set; }

    [JsonProperty(PropertyName = "pcb3dDocumentDetails")]
    public Pcb3dDocumentDetails Pcb3DDocumentDetails { get; set; }

    [JsonProperty(PropertyName = "variantDocumentDetails")]
    public VariantDocumentDetails VariantDocumentDetails { get; set; }
}
