/*
 * JSON shape pairing a revision GUID with a system BOM; opt-in serialization writes only
 * systemBom.
 */
using Melnotro.SystemBOM;
using Newtonsoft.Json;

namespace Melnotro.BOM.Export.JsonCompare
{
    [JsonObject(MemberSerialization.OptIn)]
    public class SystemBomRevision
    {
        public string RevisionGuid { get; set; }

        [JsonProperty("systemBom")]
        public SystemBom SystemBom { get; set; }
    }
}
