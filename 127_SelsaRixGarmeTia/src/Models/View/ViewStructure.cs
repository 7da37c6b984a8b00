/*
 * Stored view definition read with Newtonsoft.Json. It holds an id from _id, its source, ordered
 * columns, creator and updater, document types, a string-to-string filter, timestamps and a
 * permission string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace SelsaRix.GarmeTia.Models.View
{
    public class ViewStructure
    {
        [JsonProperty("_id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("sourceId")]
        public string SourceId { get; set; }

        [JsonProperty("columns")]
        public List<ViewColumn> Columns { get; set; }

        [JsonProperty("createdBy")]
        public string CreatedBy { get; set; }

        [JsonProperty("updatedBy")]
        public string UpdatedBy { get; set; }

        [JsonProperty("nameuri")]
        public string Nameuri { get; set; }

        [JsonProperty("docTypes")]
        public List<string> DocumentTypes { get; set; }

        /// <summary>
        /// Keys and values are both strings, so a filter value of any other JSON type fails to
        /// deserialize.
        /// </summary>
        [JsonProperty("filter")]
        public Dictionary<string, string> Filter { get; set; }

        /// <summary>
        /// Parsed straight into DateTime, unlike SelsaRixTemplate's numeric created field, so the
        /// JSON must hold a date string Newtonsoft.Json recognizes.
        /// </summary>
        [JsonProperty("created")]
        public DateTime Created { get; set; }

        [JsonProperty("updated")]
        public DateTime Updated { get; set; }

        [JsonProperty("permission")]
        public string Permission { get; set; }
    }
}
