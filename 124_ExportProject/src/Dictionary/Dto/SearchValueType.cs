/*
 * Fixed string tags for the kinds of object a search value may refer to. They cover files,
 * schematic objects such as parts, pins, nets and harness items, and board objects such as pads,
 * vias and polygons.
 */
namespace ExportProject.Dictionary.Dto;

public static class SearchValueType
{
    /// <summary>
    /// Each value is a camel-case literal, so renaming a constant keeps the string it yields, while
    /// changing a literal changes it at every use.
    /// </summary>
    public const string File = "file";
    public const string Part = "part";
    public const string Property = "property";
    public const string Pin = "pin";
    public const string SheetSymbol = "sheetSymbol";
    public const string SheetEntry = "sheetEntry";
    public const string SignalHarness = "signalHarness";
    public const string Bus = "bus";
    public const string Net = "net";
    public const string Port = "port";
    public const string CrossSheetConnector = "crossSheetConnector";
    public const string PowerObject = "powerObject";
    public const string HarnessConnector = "harnessConnector";
    public const string HarnessEntry = "harnessEntry";
    public const string Component = "component";
    public const string Connection = "connection";
    public const string Pad = "pad";
    public const string Board = "board";
    public const string Via = "via";
    public const string Polygon = "polygon";
    public const string Text = "text";
}
