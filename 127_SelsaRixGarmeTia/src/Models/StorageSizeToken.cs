/*
 * Storage figures read with Newtonsoft.Json: used and total size as decimals, plus team and
 * username strings.
 */
using Newtonsoft.Json;

namespace SelsaRix.GarmeTia.Models
{
    public class StorageSizeToken
    {
        /// <summary>
        /// Decimal keeps large sizes exact; the JSON name is all lowercase.
        /// </summary>
        [JsonProperty("storagesizeused")]
        public decimal StorageSizeUsed { get; set; }

        [JsonProperty("storagesize")]
        public decimal StorageSize { get; set; }

        [JsonProperty("team")]
        public string Team { get; set; }

        [JsonProperty("username")]
        public string UserName { get; set; }
    }
}
