/*
 * Supplies the harness form of the schematic data model: one shared instance that, when asked for
 * an importer or exporter, chooses the class first by the object's ID and then by file format
 * version. Wiring diagram and layout drawing files each map to their own importer and exporter,
 * and only file format version 1 is accepted for either. Any other object ID or version ends in
 * ApplicationException, and a null object ends in ArgumentNullException, before anything is
 * constructed.
 */
using Melnotro.Sch.Interfaces.Objects;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.ImportExportHarness
{
    public class HarnessDataModel : SchDataModel
    {
        /// <summary>
        /// Created on the first read of Instance and reused afterwards; the private constructor
        /// keeps other code from making a second one.
        /// </summary>
        private static HarnessDataModel dataModel;

        public static HarnessDataModel Instance
        {
            get
            {
                // The instance is built inside the getter, so the base constructor runs on first
                // access rather than when the type loads.
                if (null == dataModel)
                {
                    dataModel = new HarnessDataModel();
                }
                return dataModel;
            }
        }

        private HarnessDataModel()
            : base()
        {
        }

        #region Override Exporters

        /// <summary>
        /// Overrides the base factory so harness documents get harness exporters; the object is
        /// cast to ISchDataDocument with as, so an object that is not a document reaches the
        /// exporter's constructor as null.
        /// </summary>
        protected override Melnotro.Sch.DataModel.ImportExport.SchDataImporterExporterBase CreateExporter(ISchDataObject obj, string fileName, ISchDataSerializer serializer, TFileFormatVersion version, Melnotro.Sch.DataModel.ImportExport.EventHandlers.IDataModelEventHandler eventHandler)
        {
            if (obj == null)
                throw new System.ArgumentNullException("obj");

            // The ID alone chooses the exporter; the version is checked in the helper it calls.
            switch (obj.GetObjectID())
            {
                case (TObjectId)Const.HARNESS_WIRING_DIAGRAM_FILE:
                    return this.CreateHarnessWiringDiagramExporter(obj as ISchDataDocument, fileName, serializer, version, eventHandler);
                case (TObjectId)Const.HARNESS_LAYOUT_DRAWING_FILE:
                    return this.CreateHarnessLayoutDrawingExporter(obj as ISchDataDocument, fileName, serializer, version, eventHandler);
                default:
                    throw new System.ApplicationException(string.Format("Exporter for object type {0} is not supported", obj.GetObjectID()));
            }
        }
        #endregion

        #region Create Exporters
        /// <summary>
        /// Version 1 is the only version with a wiring diagram exporter; any other version throws
        /// with the version in the message.
        /// </summary>
        private Melnotro.Sch.DataModel.ImportExport.SchDataImporterExporterBase CreateHarnessWiringDiagramExporter(ISchDataDocument sheet, string fileName,
                                                                                                         ISchDataSerializer serializer, TFileFormatVersion version, Melnotro.Sch.DataModel.ImportExport.EventHandlers.IDataModelEventHandler eventHandler)
        {
            switch (version)
            {
                case TFileFormatVersion.FILE_FORMAT_VERSION_1:
                    return new Melnotro.Sch.DataModel.ImportExportHarness.Exporters.HarnessWiringDiagramDataExporter(sheet, fileName, serializer, eventHandler);
                default:
                    throw new System.ApplicationException(string.Format("File harness wiring diagram exporter version {0} is not supported", version));
            }
        }
        /// <summary>
        /// Version 1 is the only version with a layout drawing exporter; any other version throws
        /// with the version in the message.
        /// </summary>
        private Melnotro.Sch.DataModel.ImportExport.SchDataImporterExporterBase CreateHarnessLayoutDrawingExporter(ISchDataDocument sheet, string fileName,
                                                                                                         ISchDataSerializer serializer, TFileFormatVersion version, Melnotro.Sch.DataModel.ImportExport.EventHandlers.IDataModelEventHandler eventHandler)
        {
            switch (version)
            {
                case TFileFormatVersion.FILE_FORMAT_VERSION_1:
                    return new Melnotro.Sch.DataModel.ImportExportHarness.Exporters.HarnessLayoutDrawingDataExporter(sheet, fileName, serializer, eventHandler);
                default:
                    throw new System.ApplicationException(string.Format("File harness layout drawing exporter version {0} is not supported", version));
            }
        }
        #endregion

        #region Override Importers
        /// <summary>
        /// Mirrors CreateExporter for reading: the same IDs, the same null check, the same version
        /// rule and the same as-cast to ISchDataDocument.
        /// </summary>
        protected override Melnotro.Sch.DataModel.ImportExport.SchDataImporterExporterBase CreateImporter(ISchDataObject obj, string fileName, ISchDataSerializer serializer, TFileFormatVersion version, Melnotro.Sch.DataModel.ImportExport.EventHandlers.IDataModelEventHandler eventHandler)
        {
            if (obj == null)
                throw new System.ArgumentNullException("obj");

            switch (obj.GetObjectID())
            {
                case (TObjectId)Const.HARNESS_WIRING_DIAGRAM_FILE:
                    return CreateHarnessWiringDiagramImporter(obj as ISchDataDocument, fileName, serializer, version, eventHandler);
                case (TObjectId)Const.HARNESS_LAYOUT_DRAWING_FILE:
                    return CreateHarnessLayoutDrawingImporter(obj as ISchDataDocument, fileName, serializer, version, eventHandler);
                default:
                    throw new System.ApplicationException(string.Format("Importer for object type {0} is not supported", obj.GetObjectID()));
            }
        }
        #endregion

        #region Create Importers
        /// <summary>
        /// Only version 1 maps to the wiring diagram importer; other versions throw.
        /// </summary>
        private Melnotro.Sch.DataModel.ImportExport.SchDataImporterExporterBase CreateHarnessWiringDiagramImporter(ISchDataDocument schDataDocument, string fileName,
            ISchDataSerializer serializer, TFileFormatVersion version, Melnotro.Sch.DataModel.ImportExport.EventHandlers.IDataModelEventHandler eventHandler)
        {
            switch (version)
            {
                case TFileFormatVersion.FILE_FORMAT_VERSION_1:
                    return new Melnotro.Sch.DataModel.ImportExportHarness.Importers.HarnessWiringDiagramDataImporter(schDataDocument, fileName, serializer, eventHandler);
                default:
                    throw new System.ApplicationException(string.Format("File harness wiring diagram importer version {0} is not supported", version));
            }
        }
        /// <summary>
        /// Only version 1 maps to the layout drawing importer; other versions throw.
        /// </summary>
        private Melnotro.Sch.DataModel.ImportExport.SchDataImporterExporterBase CreateHarnessLayoutDrawingImporter(ISchDataDocument schDataDocument, string fileName,
            ISchDataSerializer serializer, TFileFormatVersion version, Melnotro.Sch.DataModel.ImportExport.EventHandlers.IDataModelEventHandler eventHandler)
        {
            switch (version)
            {
                case TFileFormatVersion.FILE_FORMAT_VERSION_1:
                    return new Melnotro.Sch.DataModel.ImportExportHarness.Importers.HarnessLayoutDrawingDataImporter(schDataDocument, fileName, serializer, eventHandler);
                default:
                    throw new System.ApplicationException(string.Format("File harness layout drawing importer version {0} is not supported", version));
            }
        }
        #endregion

    }
}
