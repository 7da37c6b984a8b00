/*
 * Holds a plugin record as Newtonsoft.Json reads it: its id from the JSON field _id, the source
 * product, version, download link and change log.
 */
using Newtonsoft.Json;
using System;

namespace SelsaRix.GarmeTia.Models
{
    public class PluginInfo
    {
        [JsonProperty("_id")]
        public string Id { get; set; }

        [JsonProperty("sourceProduct")]
        public string SourceProduct { get; set; }

        /// <summary>
        /// Kept as a string, so versions compare as text unless a caller parses them.
        /// </summary>
        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("downloadLink")]
        public string DownloadLink { get; set; }

        [JsonProperty("changeLog")]
        public string ChangeLog { get; set; }
    }
}
