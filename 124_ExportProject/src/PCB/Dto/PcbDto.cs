/*
 * Defines the JSON shapes of an exported board. A PcbDocument holds the layers in use, the board's
 * loose objects, components with their own drawings, nets with their copper, and the connections
 * still to route. Geometry is plain integer coordinates and sizes. Layers are carried by numeric
 * id, and the Layers list gives each id a name and color. Polygons and texts nest regions, which
 * are made of contours of points. Every list property starts as an empty list, so an exporter can
 * add to it at once, and an empty list is written as an empty array rather than null.
 */
using System.Collections.Generic;
using ExportProject.PCB.Dto.Graphite;
using ExportProject.Utils;
using Newtonsoft.Json;

namespace ExportProject.PCB.Dto;

/// <summary>
/// Board objects as written to JSON, in host coordinates.
/// </summary>
public class Track
{
    /// <summary>
    /// The host's layer id, matched by id against entries of the document's Layers list.
    /// </summary>
    [JsonProperty(PropertyName = "layer")] public uint Layer { get; set; }
    /// <summary>
    /// Start and end of a straight segment; Width is its line width in the same units.
    /// </summary>
    [JsonProperty(PropertyName = "x1")] public int X1 { get; set; }
    [JsonProperty(PropertyName = "y1")] public int Y1 { get; set; }
    [JsonProperty(PropertyName = "x2")] public int X2 { get; set; }
    [JsonProperty(PropertyName = "y2")] public int Y2 { get; set; }
    [JsonProperty(PropertyName = "width")] public int Width { get; set; }
}

/// <summary>
/// A circular arc given by its center X/Y and Radius, drawn from StartAngle to EndAngle with
/// LineWidth. The angles are copied from the host as doubles, so their unit and direction are the
/// host's.
/// </summary>
public class Arc
{
    [JsonProperty(PropertyName = "layer")] public uint Layer { get; set; }
    [JsonProperty(PropertyName = "x")] public int X { get; set; }
    [JsonProperty(PropertyName = "y")] public int Y { get; set; }
    [JsonProperty(PropertyName = "radius")] public int Radius { get; set; }
    [JsonProperty(PropertyName = "startAngle")] public double StartAngle { get; set; }
    [JsonProperty(PropertyName = "endAngle")] public double EndAngle { get; set; }
    [JsonProperty(PropertyName = "lineWidth")] public int LineWidth { get; set; }
}

public class Point
{
    [JsonProperty(PropertyName = "x")] public int X { get; set; }
    [JsonProperty(PropertyName = "y")] public int Y { get; set; }
}

/// <summary>
/// An outline as points in the order they were read from the host.
/// </summary>
public class Contour
{
    [JsonProperty(PropertyName = "points")] public List<Point> Points { get; set; } = new List<Point>();
}

/// <summary>
/// A filled area on one layer. The exporter gives a board region only its main contour, and a text
/// outline one contour per outline piece.
/// </summary>
public class Region
{
    [JsonProperty(PropertyName = "layer")] public uint Layer { get; set; }
    [JsonProperty(PropertyName = "contours")] public List<Contour> Contours { get; set; } = new List<Contour>();
}

/// <summary>
/// Points holds the outline vertices and Regions the filled pieces. For a text outline, Points
/// copies the first region's contour and Name stays null.
/// </summary>
public class Polygon
{
    [JsonProperty(PropertyName = "id")] public string Id { get; set; }
    [JsonProperty(PropertyName = "name")] public string Name { get; set; }
    [JsonProperty(PropertyName = "points")] public List<Point> Points { get; set; } = new List<Point>();
    [JsonProperty(PropertyName = "regions")] public List<Region> Regions { get; set; } = new List<Region>();
}

/// <summary>
/// A rectangle on one layer at X/Y, with a rotation. Height is read from the host's fill length.
/// </summary>
public class Fill
{
    [JsonProperty(PropertyName = "layer")] public uint Layer { get; set; }
    [JsonProperty(PropertyName = "x")] public int X { get; set; }
    [JsonProperty(PropertyName = "y")] public int Y { get; set; }
    [JsonProperty(PropertyName = "width")] public int Width { get; set; }
    [JsonProperty(PropertyName = "height")] public int Height { get; set; }
    [JsonProperty(PropertyName = "rotation")] public double Rotation { get; set; }
}

/// <summary>
/// A text: its string, the outline polygons it is drawn with, and its runs of characters.
/// </summary>
public class Text
{
    [JsonProperty(PropertyName = "id")] public string Id { get; set; }
    [JsonProperty(PropertyName = "value")] public string Value { get; set; }
    /// <summary>
    /// Empty when no outline was made. The exporter always adds exactly one entry to Unis, carrying
    /// the string, position, size, rotation and font.
    /// </summary>
    [JsonProperty(PropertyName = "polygons")] public List<Polygon> Polygons { get; set; } = new List<Polygon>();
    [JsonProperty(PropertyName = "unis")] public List<Uni> Unis { get; set; } = new List<Uni>();
}

/// <summary>
/// Sizes are those on the top layer. HoleLength holds the host's hole width.
/// </summary>
public class Pad
{
    [JsonProperty(PropertyName = "id")] public string Id { get; set; }
    [JsonProperty(PropertyName = "designator")] public string Designator { get; set; }
    [JsonProperty(PropertyName = "x")] public int X { get; set; }
    [JsonProperty(PropertyName = "y")] public int Y { get; set; }
    [JsonProperty(PropertyName = "rotation")] public double Rotation { get; set; }
    [JsonProperty(PropertyName = "sizeX")] public int SizeX { get; set; }
    [JsonProperty(PropertyName = "sizeY")] public int SizeY { get; set; }
    [JsonProperty(PropertyName = "holeSize")] public int HoleSize { get; set; }
    [JsonProperty(PropertyName = "holeLength")] public int HoleLength { get; set; }
    [JsonProperty(PropertyName = "solderMaskExpansion")] public int SolderMaskExpansion { get; set; }
    [JsonProperty(PropertyName = "pasteMaskExpansion")] public int PasteMaskExpansion { get; set; }
}

public class Via
{
    /// <summary>
    /// Null when the via is on no net.
    /// </summary>
    [JsonProperty(PropertyName = "id")] public string Id { get; set; }
    [JsonProperty(PropertyName = "netName")] public string NetName { get; set; }
    [JsonProperty(PropertyName = "x")] public int X { get; set; }
    [JsonProperty(PropertyName = "y")] public int Y { get; set; }
    [JsonProperty(PropertyName = "size")] public int Size { get; set; }
    [JsonProperty(PropertyName = "holeSize")] public int HoleSize { get; set; }
}

public class Property
{
    [JsonProperty(PropertyName = "name")] public string Name { get; set; }
    [JsonProperty(PropertyName = "value")] public string Value { get; set; }
}

/// <summary>
/// Properties always start with Footprint and Comment, followed by the component's parameters.
/// Tracks, Arcs and Texts are the component's own drawing, which the board and net lists leave out.
/// </summary>
public class Component
{
    [JsonProperty(PropertyName = "id")] public string Id { get; set; }
    [JsonProperty(PropertyName = "designator")] public string Designator { get; set; }
    [JsonProperty(PropertyName = "properties")] public List<Property> Properties { get; set; } = new List<Property>();
    [JsonProperty(PropertyName = "tracks")] public List<Track> Tracks { get; set; } = new List<Track>();
    [JsonProperty(PropertyName = "arcs")] public List<Arc> Arcs { get; set; } = new List<Arc>();
    [JsonProperty(PropertyName = "texts")] public List<Text> Texts { get; set; } = new List<Text>();
}

/// <summary>
/// One entry per net name, so every kept track, arc or text on that net lands in the same entry.
/// </summary>
public class Net
{
    [JsonProperty(PropertyName = "id")] public string Id { get; set; }
    [JsonProperty(PropertyName = "name")] public string Name { get; set; }
    [JsonProperty(PropertyName = "tracks")] public List<Track> Tracks { get; set; } = new List<Track>();
    [JsonProperty(PropertyName = "arcs")] public List<Arc> Arcs { get; set; } = new List<Arc>();
    [JsonProperty(PropertyName = "texts")] public List<Text> Texts { get; set; } = new List<Text>();
}

/// <summary>
/// A connection still to route, from (X1,Y1) to (X2,Y2); Name is the net name, or null.
/// </summary>
public class Connection
{
    [JsonProperty(PropertyName = "id")] public string Id { get; set; }
    [JsonProperty(PropertyName = "name")] public string Name { get; set; }
    [JsonProperty(PropertyName = "x1")] public int X1 { get; set; }
    [JsonProperty(PropertyName = "y1")] public int Y1 { get; set; }
    [JsonProperty(PropertyName = "x2")] public int X2 { get; set; }
    [JsonProperty(PropertyName = "y2")] public int Y2 { get; set; }
}

/// <summary>
/// Color is the host's layer color value, or 0 when no system options were given.
/// </summary>
public class Layer
{
    [JsonProperty(PropertyName = "id")] public uint Id { get; set; }
    [JsonProperty(PropertyName = "name")] public string Name { get; set; }
    [JsonProperty(PropertyName = "color")] public uint Color { get; set; }
}

/// <summary>
/// The board's objects that belong to no net and no component.
/// </summary>
public class Board
{
    /// <summary>
    /// Tracks, arcs and texts land here only when they are on no net and outside any component.
    /// Pads, vias, fills, regions and polygons always land here, whatever their net.
    /// </summary>
    [JsonProperty(PropertyName = "tracks")] public List<Track> Tracks { get; set; } = new List<Track>();
    [JsonProperty(PropertyName = "arcs")] public List<Arc> Arcs { get; set; } = new List<Arc>();
    [JsonProperty(PropertyName = "fills")] public List<Fill> Fills { get; set; } = new List<Fill>();
    [JsonProperty(PropertyName = "regions")] public List<Region> Regions { get; set; } = new List<Region>();
    [JsonProperty(PropertyName = "pads")] public List<Pad> Pads { get; set; } = new List<Pad>();
    [JsonProperty(PropertyName = "vias")] public List<Via> Vias { get; set; } = new List<Via>();
    [JsonProperty(PropertyName = "texts")] public List<Text> Texts { get; set; } = new List<Text>();
    [JsonProperty(PropertyName = "polygons")] public List<Polygon> Polygons { get; set; } = new List<Polygon>();
}

/// <summary>
/// Type reports PCB as the document's kind.
/// </summary>
public class PcbDocument : DocumentBase
{
    public override string Type => "PCB";

    /// <summary>
    /// Only layers some iterated primitive sits on, kept if the layer test passes.
    /// </summary>
    [JsonProperty(PropertyName = "layers")] public List<Layer> Layers { get; set; } = new List<Layer>();
    [JsonProperty(PropertyName = "board")] public Board Board { get; set; } = new Board();
    [JsonProperty(PropertyName = "components")] public List<Component> Components { get; set; } = new List<Component>();
    [JsonProperty(PropertyName = "nets")] public List<Net> Nets { get; set; } = new List<Net>();
    [JsonProperty(PropertyName = "connections")] public List<Connection> Connections { get; set; } = new List<Connection>();
}
