using System.Collections.Generic;
using Newtonsoft.Json;

namespace ExportProject.Model3D.Dto;

public class Pcb3dDocumentDetails
{
    /// <summary>
    /// The 3D data file of each board, by the board's document id.
    /// </summary>
    [JsonProperty(PropertyName = "graphiteFiles")]
    public Dictionary<string, string> GraphiteFiles { get; set; } = new Dictionary<string, string>();
}
