namespace Melnotro.BOM.Export.JsonCompare.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// One changed property: its name, the left (source) value and the right (target) value.
    /// </summary>
    public class PropertyUpdate
    {
        public PropertyUpdate(string name, string from, string to)
        {
            Name = name;
            From = from;
            To = to;
        }

        [JsonProperty("name")] public string Name { get; }

        [JsonProperty("from")] public string From { get; }

        [JsonProperty("to")] public string To { get; }
    }
}
