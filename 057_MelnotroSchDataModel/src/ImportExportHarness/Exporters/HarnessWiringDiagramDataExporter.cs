/*
 * Exports a harness wiring diagram through the version-5 document exporter, changing only the
 * header text that identifies the file kind.
 */
using Melnotro.Sch.DataModel.ImportExport;
using Melnotro.Sch.DataModel.ImportExport.EventHandlers;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.ImportExportHarness.Exporters
{
    class HarnessWiringDiagramDataExporter : SchDataExporterDocumentV5
    {
        public HarnessWiringDiagramDataExporter(ISchDataDocument sheet, string fileName, ISchDataSerializer serializer, IDataModelEventHandler eventHandler) :
            base(sheet, fileName, serializer, eventHandler)
        {
        }

        /// <summary>
        /// Picks one header per serializer kind (binary, text or JSON), each naming a harness
        /// wiring diagram at version 1.0; any other serializer type throws ApplicationException
        /// with the type in the message.
        /// </summary>
        protected override string GetHeader()
        {
            switch (Serializer.GetSerializerType())
            {
                case TSerializerType.SDST_BINARY:
                    return "Melnotro Designer - Harness Wiring Diagram Binary File Version 1.0";
                case TSerializerType.SDST_TEXT:
                    return "Melnotro Designer - Harness Wiring Diagram Ascii File Version 1.0";
                case TSerializerType.SDST_JSON:
                    return "Melnotro Designer - Harness Wiring Diagram JSON File Version 1.0";
                default:
                    throw new System.ApplicationException("Serializer type " + Serializer.GetSerializerType().ToString() + " is not supported");
            }
        }
    }
}
