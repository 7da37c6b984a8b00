using Melnotro.Sch.DataModel.FileFormats;
using Melnotro.Sch.DataModel.ImportExport.EventHandlers;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.ImportExport
{
    /// <summary>
    /// One load or save of a document: the document, its file, the serializer that reads or writes
    /// it, the handler that gets the events, and the file format of the version the subclass names.
    /// Status calls go to the handler; without one they do nothing.
    /// </summary>
    public abstract class SchDataImporterExporterBase
    {
        protected SchDataImporterExporterBase(ISchDataDocument document, string fileName, ISchDataSerializer serializer, IDataModelEventHandler eventHandler)
        {
            Document = document;
            FileName = fileName;
            Serializer = serializer;
            EventHandler = eventHandler;
        }

        protected ISchDataDocument Document { get; }

        protected string FileName { get; }

        protected ISchDataSerializer Serializer { get; }

        protected IDataModelEventHandler EventHandler { get; }

        protected FileFormatBase FileFormat { get; private set; }

        protected abstract TFileFormatVersion GetVersion();

        /// <summary>
        /// Subclasses call this first: it picks the file format of their version.
        /// </summary>
        public virtual void Run()
        {
            FileFormat = SchDataModel.Instance.GetFileFormat(GetVersion());
        }

        protected void InitializeStatus(string info, int totalCount) => EventHandler?.InitializeStatus(info, totalCount);

        protected void UpdateStatus(int increment = 1) => EventHandler?.UpdateStatus(increment);

        protected void FinalizeStatus() => EventHandler?.FinalizeStatus();
    }
}
