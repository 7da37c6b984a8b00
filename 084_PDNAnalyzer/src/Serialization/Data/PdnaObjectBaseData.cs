/*
 * Base data contract for board objects that are identified by a serialized UniqueID string.
 */
using System.Runtime.Serialization;

namespace PDNAnalyzer.Serialization.Data
{
    [DataContract]
    internal abstract class PdnaObjectBaseData
    {
        [DataMember]
        public string UniqueID { get; set; }
    }
}
