using System;
using Melnotro.Sch.DataModel.FileFormats;
using Melnotro.Sch.DataModel.ImportExport;
using Melnotro.Sch.DataModel.ImportExport.EventHandlers;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.DataModel.Serialization;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel
{
    /// <summary>
    /// The data model's entry point: its preferences, the serializer of each storage kind and the
    /// file format of each version. The host's services come in through SetHelper.
    /// </summary>
    public class SchDataModel
    {
        /// <summary>
        /// Created on first use without locking.
        /// </summary>
        private static SchDataModel dataModel;

        public static SchDataModel Instance
        {
            get
            {
                if (dataModel == null)
                {
                    dataModel = new SchDataModel();
                }
                return dataModel;
            }
        }

        private readonly FileFormatV5 fileFormatV5 = new FileFormatV5();

        protected SchDataModel()
        {
        }

        public ISchDataModelHelper Helper { get; private set; }

        public void SetHelper(ISchDataModelHelper helper)
        {
            Helper = helper;
        }

        /// <summary>
        /// A new data object of the kind, owned by the given engine object. Kinds stored as records
        /// come from the record-code table; documents, the clipboard container and the kinds with no
        /// record code are made here.
        /// Null for a kind the model keeps no data object for.
        /// </summary>
        public ISchDataObject CreateDataModelObject(Rt_Schematic.ISch_BasicContainer owner, Rt_Schematic.TObjectId objectId)
        {
            ISchDataObject dataObject;
            switch (objectId)
            {
                case Rt_Schematic.TObjectId.eSheet:
                    dataObject = new Objects.SchDataSheet(owner, objectId);
                    break;
                case Rt_Schematic.TObjectId.eLibrary:
                case Rt_Schematic.TObjectId.eSheetLibrary:
                    dataObject = new Objects.SchDataLibrary(owner, objectId);
                    break;
                case Rt_Schematic.TObjectId.eHarnessWiringDiagram:
                    dataObject = new Objects.Harness.SchDataHarnessWiringDiagram(owner, objectId);
                    break;
                case Rt_Schematic.TObjectId.eHarnessLayoutDrawing:
                    dataObject = new Objects.Harness.SchDataHarnessLayoutDrawing(owner, objectId);
                    break;
                case Rt_Schematic.TObjectId.eClipBoardContainer:
                    dataObject = new Objects.SchDataClipBoardContainer(owner, objectId);
                    break;
                case Rt_Schematic.TObjectId.eCrossSheetConnector:
                    // Stored as a power object; the importer turns the record back into one of these.
                    dataObject = new Objects.SchDataCrossSheetConnector(owner, Rt_Schematic.TObjectId.eSchCrossSheetConnector);
                    break;
                case Rt_Schematic.TObjectId.eConnectionLine:
                    dataObject = new Objects.SchDataConnectionLine(owner, objectId);
                    break;
                case Rt_Schematic.TObjectId.eTaskHolder:
                    dataObject = new Objects.SchDataTaskHolder(owner, objectId);
                    break;
                case Rt_Schematic.TObjectId.eCommentThread:
                    dataObject = new Objects.SchDataCommentThread(owner, objectId);
                    break;
                case Rt_Schematic.TObjectId.eCommentThreadNote:
                    dataObject = new Objects.SchDataCommentThreadNote(owner, objectId);
                    break;
                default:
                    dataObject = FileFormatUtils.CreateObjectByBinaryCode(SchDataUtils.GetBinaryCodeForObjectId(objectId), SchDataPreferences.Instance.GetDefaultUnitSystem());
                    break;
            }
            dataObject?.SetOwner(owner);
            return dataObject;
        }

        public ISchDataPreferences GetPreferences()
        {
            return SchDataPreferences.Instance;
        }

        /// <summary>
        /// The binary kinds keep their records in a binary container, the others as text. Mode 0
        /// reads the file at once; any other mode (fmCreate) writes it when the serializer is
        /// finalized or disposed, or not at all when the path is empty.
        /// </summary>
        public ISchDataSerializer GetSerializer(TSerializerType type, string filePath, int mode)
        {
            switch (type)
            {
                case TSerializerType.eBinary:
                case TSerializerType.eParameterList:
                case TSerializerType.eCopyToFile:
                case TSerializerType.eBinaryIndexSerializer:
                    return new SchDataSerializerParam(type, filePath, mode);
                default:
                    return new SchDataSerializer(type, filePath, mode);
            }
        }

        /// <summary>
        /// A new iterator over the data objects of the container it is later given.
        /// </summary>
        public RT_SchBase.ISchDataIterator GetDataIterator()
        {
            return new Iterator.SchDataIterator();
        }

        public ISchDataLibraryIterator GetDataLibraryIterator()
        {
            return new Iterator.SchDataLibraryIterator();
        }

        public ISchDataFontManager GetFontManager()
        {
            return FontManager.SchDataFontManager.Instance;
        }

        public ILibCompInfoReader GetComponentInfoReader(string libraryFilePath, int multiPartNamingMethod)
        {
            return new LibCompInfoReader(libraryFilePath, multiPartNamingMethod);
        }

        public ILibCompFullInfoReader GetComponentFullInfoReader(string libraryFilePath, int multiPartNamingMethod)
        {
            return new LibCompInfoReader(libraryFilePath, multiPartNamingMethod);
        }

        private int printedPageX, printedPageY, printedPageWidth, printedPageHeight;

        /// <summary>
        /// The page area that images are printed into, in printer units.
        /// </summary>
        public void SetPrintedPageSize(int x, int y, int w, int h)
        {
            printedPageX = x;
            printedPageY = y;
            printedPageWidth = w;
            printedPageHeight = h;
        }

        /// <summary>
        /// An image of orgW x orgH placed in the print box (printX, printY, printW, printH): scaled
        /// to fit the box with its aspect kept and centred in it. False when a size is not positive
        /// or the result lies wholly outside the printed page.
        /// </summary>
        public bool GetImagePrintSizeAndPos(int orgW, int orgH, int printW, int printH, int printX, int printY, out int x, out int y, out int w, out int h)
        {
            x = y = w = h = 0;
            if (orgW <= 0 || orgH <= 0 || printW <= 0 || printH <= 0)
            {
                return false;
            }
            double scale = Math.Min((double)printW / orgW, (double)printH / orgH);
            w = (int)Math.Round(orgW * scale);
            h = (int)Math.Round(orgH * scale);
            x = printX + (printW - w) / 2;
            y = printY + (printH - h) / 2;
            return printedPageWidth <= 0 || printedPageHeight <= 0
                || (x < printedPageX + printedPageWidth && x + w > printedPageX && y < printedPageY + printedPageHeight && y + h > printedPageY);
        }

        /// <summary>
        /// Version 5 is the only format written and read here; any other version throws.
        /// </summary>
        public FileFormatBase GetFileFormat(TFileFormatVersion version)
        {
            if (version != TFileFormatVersion.eV5)
            {
                throw new ApplicationException(string.Format("File format version {0} is not supported", version));
            }
            return fileFormatV5;
        }

        /// <summary>
        /// Writes the object to the file in the storage kind and version asked for. The file is
        /// written only when the whole export ran; on failure the message says why.
        /// </summary>
        public bool ExportObject(ISchDataObject obj, string filePath, TSerializerType serializerType, TFileFormatVersion version, IDataModelEventHandler eventHandler, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                ISchDataSerializer serializer = GetSerializer(serializerType, filePath, SchDataSerializer.ModeCreate);
                CreateExporter(obj, filePath, serializer, version, eventHandler).Run();
                serializer.DoFinalize();
                return true;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Sheets and libraries are written in version 5 or 4; any other object or version throws.
        /// </summary>
        protected virtual SchDataImporterExporterBase CreateExporter(ISchDataObject obj, string fileName, ISchDataSerializer serializer, TFileFormatVersion version, IDataModelEventHandler eventHandler)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (obj is ISchDataSheet sheet && version == TFileFormatVersion.eV5)
                return new SchDataExporterSheetV5(sheet, fileName, serializer, eventHandler);
            if (obj is ISchDataSheet sheetV4 && version == TFileFormatVersion.eV4)
                return new SchDataExporterSheetV4(sheetV4, fileName, serializer, eventHandler);
            if (obj is ISchDataLibrary library && version == TFileFormatVersion.eV5)
                return new SchDataExporterLibraryV5(library, fileName, serializer, eventHandler);
            if (obj is ISchDataLibrary libraryV4 && version == TFileFormatVersion.eV4)
                return new SchDataExporterLibraryV4(libraryV4, fileName, serializer, eventHandler);
            throw new ApplicationException(string.Format("Exporter for object type {0} and version {1} is not supported", obj.GetObjectID(), version));
        }

        /// <summary>
        /// Reads the file into the object in the storage kind and version asked for; on failure
        /// the message says why.
        /// </summary>
        public bool ImportObject(ISchDataObject obj, string filePath, TSerializerType serializerType, TFileFormatVersion version, IDataModelEventHandler eventHandler, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                ISchDataSerializer serializer = GetSerializer(serializerType, filePath, 0);
                CreateImporter(obj, filePath, serializer, version, eventHandler).Run();
                return true;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads the library file and hands out its component with this library reference, compared
        /// ignoring case; false with a message when the file can't be read or holds no such
        /// component.
        /// </summary>
        public bool ImportComponent(string libraryFilePath, string libraryReference, TSerializerType serializerType, TFileFormatVersion version, IDataModelEventHandler eventHandler, out ISchDataComponent component, out string errorMessage)
        {
            component = null;
            var library = new Objects.SchDataLibrary(null, Rt_Schematic.TObjectId.eLibrary);
            if (!ImportObject(library, libraryFilePath, serializerType, version, eventHandler, out errorMessage))
                return false;
            ISchDataObjectList components = library.GetComponentList();
            for (int i = 0; i < components.Count(); i++)
            {
                if (components.Get(i) is ISchDataComponent candidate && string.Equals(candidate.GetLibReference(), libraryReference, StringComparison.OrdinalIgnoreCase))
                {
                    component = candidate;
                    return true;
                }
            }
            errorMessage = string.Format("Component {0} not found in {1}", libraryReference, libraryFilePath);
            return false;
        }

        /// <summary>
        /// Sheets and libraries are read in version 5; any other object or version throws.
        /// </summary>
        protected virtual SchDataImporterExporterBase CreateImporter(ISchDataObject obj, string fileName, ISchDataSerializer serializer, TFileFormatVersion version, IDataModelEventHandler eventHandler)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (obj is ISchDataSheet sheet && version == TFileFormatVersion.eV5)
                return new SchDataImporterSheetV5(sheet, fileName, serializer, eventHandler);
            if (obj is ISchDataLibrary library && version == TFileFormatVersion.eV5)
                return new SchDataImporterLibraryV5(library, fileName, serializer, eventHandler);
            throw new ApplicationException(string.Format("Importer for object type {0} and version {1} is not supported", obj.GetObjectID(), version));
        }
    }
}
