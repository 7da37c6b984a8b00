using Newtonsoft.Json;

namespace ExportProject.PCB.Dto.Graphite;

/// <summary>
/// A line of text drawn by the viewer in a font: the string, where it starts, its height and angle.
/// </summary>
public class Uni
{
    [JsonProperty(PropertyName = "text")] public string Text { get; set; }
    [JsonProperty(PropertyName = "x")] public int X { get; set; }
    [JsonProperty(PropertyName = "y")] public int Y { get; set; }
    [JsonProperty(PropertyName = "size")] public int Size { get; set; }
    [JsonProperty(PropertyName = "rotation")] public double Rotation { get; set; }
    [JsonProperty(PropertyName = "font")] public string Font { get; set; }
}
