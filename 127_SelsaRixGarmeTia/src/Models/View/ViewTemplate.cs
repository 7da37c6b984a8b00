/*
 * Body for creating a view, with columns, filter and team ownership. Document types start as BOM
 * and ITEMS, and permission starts as w.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SelsaRix.GarmeTia.Models.View
{
    public class ViewTemplate
    {
        [JsonProperty("_id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("columns")]
        public List<ViewColumn> Columns { get; set; }

        [JsonProperty("filter")]
        public Dictionary<string, string> Filter { get; set; }

        [JsonProperty("teamOwned")]
        public bool TeamOwned { get; set; }

        /// <summary>
        /// Under default Newtonsoft.Json settings this existing list is reused, so deserialized
        /// docTypes entries are added after BOM and ITEMS rather than replacing them.
        /// </summary>
        [JsonProperty("docTypes")]
        public List<string> DocumentTypes { get; set; } = new List<string> { "BOM", "ITEMS" };

        [JsonProperty("permission")]
        public string Permission { get; set; } = "w";
    }
}
