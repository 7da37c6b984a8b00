using System.Collections.Generic;
using CRLib;
using SDKImporter.Zuken.CR5000.PCB;

namespace SDKImporter.Zuken.CR5000
{
    /// <summary>
    /// The loaded Zuken documents and their layer maps: as the user edits them, and as they were
    /// loaded.
    /// </summary>
    public class Project
    {
        public string Name { get; set; }

        public List<Document> Documents { get; } = new List<Document>();

        public LayerMappingDataSource BoardLayerMap { get; set; } = new LayerMappingDataSource();
        public LayerMappingDataSource BoardLayerMapOriginal { get; set; } = new LayerMappingDataSource();
        public LayerMappingDataSource FootprintLayerMap { get; set; } = new LayerMappingDataSource();
        public LayerMappingDataSource FootprintLayerMapOriginal { get; set; } = new LayerMappingDataSource();
    }
}
