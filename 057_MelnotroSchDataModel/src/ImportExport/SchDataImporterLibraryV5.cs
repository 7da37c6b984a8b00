/*
 * Loads a library saved in the version 5 layout. Run reads the FileHeader stream, which fills the
 * library's own fields and the list of component references, then the section keys, then one Data
 * stream per reference, and finally raises the after-import event. Every object read from every
 * stream is appended to one flat list, baseWarehouse, whose positions the saved owner indexes
 * point into. That list, the section keys and the references are cleared when Run ends, whether or
 * not it failed.
 */
using System.Collections.Generic;
using System.IO;
using Melnotro.Sch.DataModel.Events;
using Melnotro.Sch.DataModel.FileFormats;
using Melnotro.Sch.DataModel.ImportExport.EventHandlers;
using Melnotro.Sch.DataModel.ImportExport.Types;
using Melnotro.Sch.DataModel.Interfaces;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.ImportExport
{
    /// <summary>
    /// Reads a library written by SchDataExporterLibraryV5: the file header with the library and
    /// the LibReference of each component, then each component's Data stream, found under its
    /// section key.
    /// </summary>
    public class SchDataImporterLibraryV5 : SchDataImporterExporterBase
    {
        /// <summary>
        /// Unknown record codes still take a slot here as null, so later positions stay aligned
        /// with the owner indexes saved in the file.
        /// </summary>
        private readonly SchDataObjectList baseWarehouse = new SchDataObjectList();
        private readonly SchDataObjectList additionalWarehouse = new SchDataObjectList();
        private readonly SchDataComponentSectionKeyList componentSectionKeyList = new SchDataComponentSectionKeyList();
        private readonly List<string> libReferences = new List<string>();

        private ISchDataLibrary Library => Document as ISchDataLibrary;

        public SchDataImporterLibraryV5(ISchDataLibrary library, string fileName, ISchDataSerializer serializer, IDataModelEventHandler eventHandler)
            : base(library, fileName, serializer, eventHandler)
        {
        }

        public override void Run()
        {
            base.Run();
            try
            {
                // The header must come first: it fills libReferences, which decides which Data
                // streams are read.
                ReadBaseWarehouseHeader();
                // The keys are saved after the data, but they name the section of every component.
                componentSectionKeyList.Load(Serializer, string.Empty, "SectionKeys");
                ReadBaseWarehouseData();
                UpdateDocumentAfterImport();
            }
            finally
            {
                // The after-import event has already received baseWarehouse by now; the list is
                // emptied only afterwards.
                baseWarehouse.Clear();
                componentSectionKeyList.ClearAll();
                libReferences.Clear();
            }
        }

        protected override TFileFormatVersion GetVersion()
        {
            return TFileFormatVersion.eFileFormatVersion_5;
        }

        private void ReadBaseWarehouseHeader()
        {
            Serializer.StartStream(string.Empty, "FileHeader");
            try
            {
                byte firstByte = 0;
                // The record byte and header text are read only to move past them; neither is
                // checked.
                Serializer.Import_Instruction(ref firstByte, "RECORD");
                string headerString = string.Empty;
                Serializer.Import_String(ref headerString, "HEADER");
                int minorVersion = 0;
                Serializer.Import_LongInt(ref minorVersion, "MinorVersion");
                Library.SetMinorVersion(minorVersion);
                string uniqueId = string.Empty;
                Serializer.Import_String(ref uniqueId, "UniqueID");
                // An empty stored ID leaves the library's current ID as it is.
                if (!string.IsNullOrEmpty(uniqueId) && Library is IUniqueIdOwner uniqueIdOwner)
                    uniqueIdOwner.UpdateUniqueId(uniqueId);
                FileFormat.ImportFromFile(Serializer, Library);
                int componentCount = 0;
                Serializer.Import_LongInt(ref componentCount, "CompCount");
                for (int i = 0; i < componentCount; i++)
                {
                    string libReference = string.Empty;
                    // References are stored under keys LibRef0, LibRef1 and so on, in the order
                    // the components will be read.
                    Serializer.Import_DynamicString(ref libReference, "LibRef" + i);
                    libReferences.Add(libReference);
                }
            }
            finally
            {
                Serializer.EndStream();
            }
        }

        /// <summary>
        /// Each Data stream holds the component, then what it holds, up to a zero record or the
        /// stream's end. Owner indexes were saved relative to the component, except by the JSON
        /// serializer.
        /// </summary>
        private void ReadBaseWarehouseData()
        {
            InitializeStatus("Loading " + Path.GetFileName(FileName) + " (Version 5.0)", libReferences.Count);
            try
            {
                TUnitSystem unitSystem = SchDataUtils.GetUnitSystem(Library);
                foreach (string libReference in libReferences)
                {
                    Serializer.StartStream(componentSectionKeyList.GetKey(libReference), "Data");
                    // The first object of this stream lands at this position; with 6 objects
                    // already loaded, componentIndex is 6, so a saved owner index of 0 becomes 6
                    // and one of 2 becomes 8.
                    int componentIndex = baseWarehouse.Count();
                    byte firstByte = 0;
                    while (Serializer.Import_Instruction(ref firstByte, "RECORD") && firstByte != 0)
                    {
                        int binaryCode = firstByte;
                        // A code of 254 is only an escape: the real code follows and is read by
                        // Import_InstructionEx into binaryCode.
                        if (firstByte == 254)
                            Serializer.Import_InstructionEx(ref binaryCode, "RECORDEX");
                        ISchDataObject iobject = FileFormatUtils.CreateObjectByBinaryCode(binaryCode, unitSystem);
                        if (iobject == null)
                        {
                            baseWarehouse.Add(null);
                            continue;
                        }
                        FileFormat.ImportFromFile(Serializer, iobject);
                        baseWarehouse.Add(iobject);
                        // Only the stream's first object counts as its component; a component
                        // found later in the stream is treated like any other child and has its
                        // owner index shifted.
                        if (iobject is ISchDataComponent component && baseWarehouse.Count() - 1 == componentIndex)
                        {
                            // The header's LibRef names the component whose section this is.
                            component.SetLibReference(libReference);
                            ((SchDataLibrary)Library).AddComponent(component);
                            continue;
                        }
                        if (Serializer.GetSerializerType() != TSerializerType.eJSON)
                            iobject.SetOwnerIndexForSave(iobject.GetOwnerIndexForSave() + componentIndex);
                        // Runs after the shift, so it sees the absolute warehouse position.
                        iobject.UpdateOwner(baseWarehouse);
                    }
                    Serializer.EndStream();
                    // If the first slot is null or not a component, the implementation check and
                    // accessibility update are skipped for this stream.
                    if (baseWarehouse.Get(componentIndex) is ISchDataComponent loaded)
                    {
                        loaded.ValidateImplementationsCurrentState();
                        loaded.UpdatePrimitivesAccessibility();
                    }
                    UpdateStatus();
                }
            }
            finally
            {
                FinalizeStatus();
            }
        }

        private void UpdateDocumentAfterImport()
        {
            // Without an event handler the warehouse stays as loaded and no event is raised; Run's
            // cleanup still empties it.
            if (EventHandler == null)
                return;
            // Cleared through the utility before the event is built, so the event sees the
            // warehouse only after that step.
            SchDataImporterExporterUtils.ClearBaseWarehouseAfterImport(baseWarehouse);
            EventHandler.HandleEvent(TSchDataNotificationSource.eSchDataNotificationSource_AfterImport, new SchDataAfterImportDocumentEvent(Document, baseWarehouse, additionalWarehouse));
        }
    }
}
