/*
 * Template record read with Newtonsoft.Json under camelCase and lowercase names: identifiers,
 * name, owner, status and creator, plus created and modified values that each come both as a
 * number and as a string.
 */
using Newtonsoft.Json;

namespace SelsaRix.GarmeTia.Models
{
    public class SelsaRixTemplate
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("templateId")]
        public string TemplateId { get; set; }

        [JsonProperty("nameuri")]
        public string NameUri { get; set; }

        [JsonProperty("user")]
        public string User { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("createdBy")]
        public string CreatedBy { get; set; }

        /// <summary>
        /// Held as a long beside CreatedString; nothing here converts one into the other, so both
        /// keep whatever the JSON sends.
        /// </summary>
        [JsonProperty("created")]
        public long Created { get; set; }

        [JsonProperty("createdString")]
        public string CreatedString { get; set; }

        [JsonProperty("modified")]
        public long Modified { get; set; }

        [JsonProperty("modifiedString")]
        public string ModifiedString { get; set; }
    }
}
