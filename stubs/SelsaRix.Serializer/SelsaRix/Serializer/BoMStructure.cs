// Stand-in for the SelsaRix serializer's SelsaRix.Serializer.BoMStructure.
using System.Collections.Generic;

namespace SelsaRix.Serializer
{
    /// <summary>
    /// The body of one import request: BOM documents or catalog (inventory) documents.
    /// </summary>
    public class BoMStructure
    {
        public IEnumerable<BoMDocument> bomdocument { get; set; }
        public IEnumerable<BoMDocument> inventorydocument { get; set; }
    }
}
