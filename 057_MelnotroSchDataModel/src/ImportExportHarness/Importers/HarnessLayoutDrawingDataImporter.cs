/*
 * Imports a harness layout drawing through the version-5 document importer, overriding only the
 * binary document code.
 */
using Melnotro.Sch.DataModel.ImportExport;
using Melnotro.Sch.DataModel.ImportExport.EventHandlers;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.ImportExportHarness.Importers
{
    class HarnessLayoutDrawingDataImporter : SchDataImporterDocumentV5
    {
        public HarnessLayoutDrawingDataImporter(ISchDataDocument document, string fileName, ISchDataSerializer serializer, IDataModelEventHandler eventHandler) : base(document, fileName, serializer, eventHandler)
        {
        }

        /// <summary>
        /// Returns 105, where the wiring diagram importer returns 104; this value is all that sets
        /// the two apart.
        /// </summary>
        protected override int GetImportedDocumentBinaryCode()
        {
            return 105;
        }
    }
}
