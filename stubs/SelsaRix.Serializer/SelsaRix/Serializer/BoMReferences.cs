// Stand-in for the SelsaRix serializer's SelsaRix.Serializer.BoMReferences.
using SelsaRix.Serializer.Model;

namespace SelsaRix.Serializer
{
    /// <summary>
    /// A reference file of a BOM line, with the source ids of the line and of its BOM.
    /// </summary>
    public class BoMReferences
    {
        public string ParentSourceId { get; set; }
        public string BomSourceId { get; set; }
        public CADReferenceData CADReference { get; set; }
    }
}
