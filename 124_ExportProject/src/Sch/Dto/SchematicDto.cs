/*
 * Defines the JSON shapes of a schematic sheet: parts with pins, drawings and properties, sheet
 * symbols with their entries, and wiring objects. Texts such as designators and labels are
 * TextGraphic objects, each with its own position and font. Every GraphicalObject gets a fresh id
 * from IdUtils when it is built, while the ids of Part, Pin, SheetSymbol and SheetEntry are left
 * for the exporter to set. Wiring objects use Newtonsoft's Auto type-name handling, which writes a
 * type name for any item whose runtime type differs from WiringObject.
 */
using System.Collections.Generic;
using ExportProject.Sch.Dto.DrawingObjects;
using ExportProject.Sch.Dto.WiringObjects;
using ExportProject.Utils;
using Newtonsoft.Json;

namespace ExportProject.Sch.Dto;

public class BoundingBox
{
    [JsonProperty(PropertyName = "x1")] public int X1 { get; set; }
    [JsonProperty(PropertyName = "y1")] public int Y1 { get; set; }
    [JsonProperty(PropertyName = "x2")] public int X2 { get; set; }
    [JsonProperty(PropertyName = "y2")] public int Y2 { get; set; }
}

/// <summary>
/// Something drawn on a sheet, in the order RenderOrder gives.
/// </summary>
public class GraphicalObject
{
    /// <summary>
    /// Set at construction, so each new object has an id unless the exporter replaces it;
    /// deserializing overwrites it with the stored id.
    /// </summary>
    [JsonProperty(PropertyName = "id")] public string Id { get; set; } = IdUtils.GenerateId();
    [JsonProperty(PropertyName = "kind")] public string Kind { get; set; }
    [JsonProperty(PropertyName = "identifierString")] public string IdentifierString { get; set; }
    [JsonProperty(PropertyName = "renderOrder")] public int RenderOrder { get; set; }
    [JsonProperty(PropertyName = "boundingBox")] public BoundingBox BoundingBox { get; set; }
}

/// <summary>
/// The schematic property, separate from the board's Property type of the same name.
/// </summary>
public class Property
{
    [JsonProperty(PropertyName = "name")] public string Name { get; set; }
    [JsonProperty(PropertyName = "value")] public string Value { get; set; }
}

public class Pin
{
    [JsonProperty(PropertyName = "id")] public string Id { get; set; }
    [JsonProperty(PropertyName = "x")] public int X { get; set; }
    [JsonProperty(PropertyName = "y")] public int Y { get; set; }
    [JsonProperty(PropertyName = "electrical")] public string Electrical { get; set; }
    /// <summary>
    /// The pin's designator and name as drawn texts, each with its own position and font.
    /// </summary>
    [JsonProperty(PropertyName = "designator")] public TextGraphic Designator { get; set; }
    [JsonProperty(PropertyName = "name")] public TextGraphic Name { get; set; }
}

/// <summary>
/// A placed component part: its designators, pins, drawing and properties.
/// </summary>
public class Part
{
    [JsonProperty(PropertyName = "id")] public string Id { get; set; }
    /// <summary>
    /// The key CompiledComponentExporter uses to look up the compiled designator and parameters; Id
    /// is the exported object's own id.
    /// </summary>
    [JsonProperty(PropertyName = "uniqueId")] public string UniqueId { get; set; }
    [JsonProperty(PropertyName = "identifierString")] public string IdentifierString { get; set; }
    [JsonProperty(PropertyName = "x")] public int X { get; set; }
    [JsonProperty(PropertyName = "y")] public int Y { get; set; }
    [JsonProperty(PropertyName = "orientation")] public string Orientation { get; set; }
    [JsonProperty(PropertyName = "designator")] public TextGraphic Designator { get; set; }
    /// <summary>
    /// Set from the compiled project when it has a non-empty designator, otherwise left as the
    /// sheet export set it.
    /// </summary>
    [JsonProperty(PropertyName = "physicalDesignator")] public string PhysicalDesignator { get; set; }
    [JsonProperty(PropertyName = "boundingBox")] public BoundingBox BoundingBox { get; set; }
    /// <summary>
    /// Unlike the document-level lists, Pins, Graphics and Properties have no initializer and stay
    /// null unless the exporter sets them.
    /// </summary>
    [JsonProperty(PropertyName = "pins")] public List<Pin> Pins { get; set; }
    [JsonProperty(PropertyName = "graphics")] public List<GraphicalObject> Graphics { get; set; }
    [JsonProperty(PropertyName = "properties")] public List<Property> Properties { get; set; }
    [JsonProperty(PropertyName = "renderOrder")] public int RenderOrder { get; set; }
}

public class SheetEntry
{
    [JsonProperty(PropertyName = "id")] public string Id { get; set; }
    [JsonProperty(PropertyName = "name")] public string Name { get; set; }
    [JsonProperty(PropertyName = "label")] public TextGraphic Label { get; set; }
}

/// <summary>
/// A sheet symbol and the document of the sheet it stands for.
/// </summary>
public class SheetSymbol
{
    [JsonProperty(PropertyName = "id")] public string Id { get; set; }
    [JsonProperty(PropertyName = "boundingBox")] public BoundingBox BoundingBox { get; set; }
    [JsonProperty(PropertyName = "name")] public TextGraphic Name { get; set; }
    [JsonProperty(PropertyName = "fileName")] public TextGraphic FileName { get; set; }
    [JsonProperty(PropertyName = "documentId")] public string DocumentId { get; set; }
    /// <summary>
    /// Starts empty, so a symbol with no entries is written with an empty array.
    /// </summary>
    [JsonProperty(PropertyName = "sheetEntries")] public List<SheetEntry> SheetEntries { get; set; } = new List<SheetEntry>();
}

public class SchematicDocument : DocumentBase
{
    public override string Type => "SCH";

    [JsonProperty(PropertyName = "parts")] public List<Part> Parts { get; set; } = new List<Part>();
    [JsonProperty(PropertyName = "sheetSymbols")] public List<SheetSymbol> SheetSymbols { get; set; } = new List<SheetSymbol>();

    /// <summary>
    /// Kept with the kind of each object, so a cached document reads back the same objects.
    /// </summary>
    [JsonProperty(PropertyName = "wiringObjects", ItemTypeNameHandling = TypeNameHandling.Auto)]
    public List<WiringObject> WiringObjects { get; set; } = new List<WiringObject>();
}

/// <summary>
/// The schematic drawings of the archive; none are written as SVG yet.
/// </summary>
public class SvgDetails
{
}
