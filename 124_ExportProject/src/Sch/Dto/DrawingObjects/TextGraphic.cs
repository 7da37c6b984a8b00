/*
 * JSON shapes for a sheet text: the string, its position and orientation, and the font it is drawn
 * in.
 */
using Newtonsoft.Json;

namespace ExportProject.Sch.Dto.DrawingObjects;

/// <summary>
/// A text drawn on a sheet, in its font.
/// </summary>
public class TextGraphic : GraphicalObject
{
    [JsonProperty(PropertyName = "text")] public string Text { get; set; }
    [JsonProperty(PropertyName = "x")] public int X { get; set; }
    [JsonProperty(PropertyName = "y")] public int Y { get; set; }
    /// <summary>
    /// Orientation is kept as text rather than as a number.
    /// </summary>
    [JsonProperty(PropertyName = "orientation")] public string Orientation { get; set; }
    [JsonProperty(PropertyName = "font")] public FontDetails Font { get; set; }
}

/// <summary>
/// The subset of font data that is kept. DesignReviewFontManager hands out one cached instance per
/// font id, so texts sharing a font refer to the same object.
/// </summary>
public class FontDetails
{
    [JsonProperty(PropertyName = "name")] public string Name { get; set; }
    [JsonProperty(PropertyName = "size")] public int Size { get; set; }
    [JsonProperty(PropertyName = "bold")] public bool Bold { get; set; }
    [JsonProperty(PropertyName = "italic")] public bool Italic { get; set; }
}
