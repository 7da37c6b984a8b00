// Stand-in for the SelsaRix serializer's SelsaRix.Serializer.BoMDocumentItem.
using System.Collections.Generic;

namespace SelsaRix.Serializer
{
    /// <summary>
    /// One line of a BOM or catalog; name is its part number.
    /// </summary>
    public class BoMDocumentItem
    {
        public string name { get; set; }
        public string partNumber { get; set; }
        public string sourceId { get; set; }
        public string type { get; set; }
        public int quantity { get; set; }
        public Dictionary<string, string> properties { get; set; }
        public List<BoMDocumentItem> items { get; set; }
    }
}
