// Stand-in for the SelsaRix serializer's SelsaRix.Serializer.BoMDocument.
using System.Collections.Generic;

namespace SelsaRix.Serializer
{
    /// <summary>
    /// A BOM or catalog as the API takes it; mergeDocumentId names a catalog to add the items to.
    /// </summary>
    public class BoMDocument
    {
        public string name { get; set; }
        public string sourceId { get; set; }
        public string sourceProduct { get; set; }
        public string bomPartNumber { get; set; }
        public Dictionary<string, string> generationParams { get; set; }
        public string mergeDocumentId { get; set; }
        public List<BoMDocumentItem> items { get; set; }

        public BoMDocument Clone()
        {
            return (BoMDocument)MemberwiseClone();
        }
    }
}
