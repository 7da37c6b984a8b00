namespace SelsaRix.GarmeTia.Models.SelsaRixDocument
{
    /// <summary>
    /// A BOM or catalog (inventory) document as the API returns it.
    /// </summary>
    public class SelsaRixDocument
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string SourceId { get; set; }

        public string SourceProduct { get; set; }

        public string BomPartNumber { get; set; }

        /// <summary>
        /// "ItemsDocument" for a catalog, which the file references route to the inventory.
        /// </summary>
        public string DocumentType { get; set; }

        /// <summary>
        /// 0 for a document the import has just created, higher once it was imported again.
        /// </summary>
        public long DocumentUpdatedVersion { get; set; }

        public GenerationParams GenerationParams { get; set; }
    }
}
