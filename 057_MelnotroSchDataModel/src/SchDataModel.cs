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
        /// Sheets are written in version 5; any other object or version throws.
        /// </summary>
        protected virtual SchDataImporterExporterBase CreateExporter(ISchDataObject obj, string fileName, ISchDataSerializer serializer, TFileFormatVersion version, IDataModelEventHandler eventHandler)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (obj is ISchDataSheet sheet && version == TFileFormatVersion.eV5)
                return new SchDataExporterSheetV5(sheet, fileName, serializer, eventHandler);
            throw new ApplicationException(string.Format("Exporter for object type {0} and version {1} is not supported", obj.GetObjectID(), version));
        }
    }
}
