/*
 * Imports a harness wiring diagram through the version-5 document importer, overriding only the
 * binary document code.
 */
using Melnotro.Sch.DataModel.ImportExport;
using Melnotro.Sch.DataModel.ImportExport.EventHandlers;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.ImportExportHarness.Importers
{
    class HarnessWiringDiagramDataImporter : SchDataImporterDocumentV5
    {
        public HarnessWiringDiagramDataImporter(ISchDataDocument document, string fileName, ISchDataSerializer serializer, IDataModelEventHandler eventHandler) : base(document, fileName, serializer, eventHandler)
        {
        }

        /// <summary>
        /// Returns 104, where the layout drawing importer returns 105; this value is all that sets
        /// the two apart.
        /// </summary>
        protected override int GetImportedDocumentBinaryCode()
        {
            return 104;
        }
    }
}
