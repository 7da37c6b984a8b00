namespace SelsaRix.GarmeTia.Models.SelsaRixDocument
{
    /// <summary>
    /// How a document was generated; BomType says whether it is a BOM or a catalog.
    /// </summary>
    public class GenerationParams
    {
        public GenerationParamsBOMType BomType { get; set; }
    }
}
