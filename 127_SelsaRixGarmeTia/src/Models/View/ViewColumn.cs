/*
 * One column of a view: its name, property id, id, data type and source. All are strings under
 * lowercase JSON names.
 */
using Newtonsoft.Json;

namespace SelsaRix.GarmeTia.Models.View
{
    public class ViewColumn
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("propertyid")]
        public string PropertyId { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("datatype")]
        public string Datatype { get; set; }

        [JsonProperty("source")]
        public string Source { get; set; }
    }
}
