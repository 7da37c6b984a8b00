/*
 * JSON shapes, through Newtonsoft property names, for the sheet objects that carry or join nets.
 * Each type shares the id and bounding box of WiringObject. Ports carry their net name as a
 * Property, while cross-sheet connectors and power objects carry theirs as a TextGraphic. Harness
 * connectors and nets add their own text lists.
 */
using System.Collections.Generic;
using ExportProject.Sch.Dto.DrawingObjects;
using Newtonsoft.Json;

namespace ExportProject.Sch.Dto.WiringObjects;

/// <summary>
/// An object of a sheet that joins nets.
/// </summary>
public abstract class WiringObject
{
    [JsonProperty(PropertyName = "id")] public string Id { get; set; }
    [JsonProperty(PropertyName = "boundingBox")] public BoundingBox BoundingBox { get; set; }
}

public class Port : WiringObject
{
    [JsonProperty(PropertyName = "netName")] public Property NetName { get; set; }
}

public class CrossSheetConnector : WiringObject
{
    [JsonProperty(PropertyName = "netName")] public TextGraphic NetName { get; set; }
}

public class PowerObject : WiringObject
{
    [JsonProperty(PropertyName = "netName")] public TextGraphic NetName { get; set; }
}

public class HarnessConnector : WiringObject
{
    [JsonProperty(PropertyName = "identifierString")] public string IdentifierString { get; set; }
    [JsonProperty(PropertyName = "connectorType")] public TextGraphic ConnectorType { get; set; }
    /// <summary>
    /// Starts as an empty list, so a connector with no entries serializes as [] rather than null.
    /// </summary>
    [JsonProperty(PropertyName = "harnessEntries")] public List<TextGraphic> HarnessEntries { get; set; } = new List<TextGraphic>();
}

/// <summary>
/// A net of the sheet, named by its labels; a bus name holds a range such as D[0..7].
/// </summary>
public class Net : WiringObject
{
    [JsonProperty(PropertyName = "name")] public string Name { get; set; }
    [JsonProperty(PropertyName = "isBus")] public bool IsBus { get; set; }
    [JsonProperty(PropertyName = "isHarness")] public bool IsHarness { get; set; }
    /// <summary>
    /// Starts empty, so a net without labels is written as [] rather than null.
    /// </summary>
    [JsonProperty(PropertyName = "netLabels")] public List<TextGraphic> NetLabels { get; set; } = new List<TextGraphic>();
}
