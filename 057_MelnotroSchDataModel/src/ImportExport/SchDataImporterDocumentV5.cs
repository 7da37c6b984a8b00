/*
 * Imports a version 5 schematic file into an existing document by reading three serializer streams
 * in turn: "FileHeader" into baseWarehouse, an optional "Storage" stream of embedded objects into
 * extendedWarehouse, and an optional "Additional" stream into additionalWarehouse. In the base and
 * additional streams each record gets exactly one slot, holding null when it is skipped or
 * dropped, so list positions stay aligned with the record order. After each read a processing pass
 * runs: base objects get fix-ups by object id, embedded images are matched to image objects and
 * passed to the image cache, and additional objects are moved to their saved index in their owner.
 * Run then raises an after-import event, clears all three lists, and moves the document's special
 * objects to the top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rt_Schematic;
using RT_SchDataModel;
using Melnotro.DotNetSupport;
using Melnotro.Sch.DataModel.Defaults.GlobalDataObjects;
using Melnotro.Sch.DataModel.Events;
using Melnotro.Sch.DataModel.FileFormats;
using Melnotro.Sch.DataModel.ImageCache;
using Melnotro.Sch.DataModel.ImportExport.EventHandlers;
using Melnotro.Sch.DataModel.Interfaces;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Edp.Interfaces;
using System.IO;

namespace Melnotro.Sch.DataModel.ImportExport
{
    /// <summary>
    /// Subclasses supply the binary code of the record that represents the document itself, and may
    /// override the reuse block hook that Run calls after the extended warehouse is processed.
    /// </summary>
    public abstract class SchDataImporterDocumentV5 : SchDataImporterExporterBase
    {
        /// <summary>
        /// Records with any of these binary codes get a null slot in their warehouse and no object
        /// is created for them.
        /// </summary>
        private readonly int[] ignoredObjects = { 221, 223, 222, 220, 240, 241 };

        /// <summary>
        /// Objects read from the "FileHeader" stream, in record order, with null for each record
        /// that produced no object; each kept object is passed this list in UpdateOwner.
        /// </summary>
        private readonly SchDataObjectList baseWarehouse;
        /// <summary>
        /// Holds only records whose leading byte was 0xD0, so its count can be lower than the
        /// record count in the "Storage" header.
        /// </summary>
        private readonly List<SchDataEmbeddedObject> extendedWarehouse;
        /// <summary>
        /// Objects read from the "Additional" stream, one slot per record; the document's own
        /// record is stored here as the document reference.
        /// </summary>
        private readonly SchDataObjectList additionalWarehouse;
        /// <summary>
        /// The same document passed to the base constructor; the base stream imports into it in
        /// place when its own binary code is met.
        /// </summary>
        private readonly ISchDataDocument document;

        /// <summary>
        /// When a record carries this code, the base stream reads into the existing document
        /// instead of creating an object, and the additional stream adds the document to its list.
        /// </summary>
        protected abstract int GetImportedDocumentBinaryCode();

        protected SchDataImporterDocumentV5(ISchDataDocument document, string fileName, ISchDataSerializer serializer, IDataModelEventHandler eventHandler)
            : base(document, fileName, serializer, eventHandler)
        {
            this.document = document;
            baseWarehouse = new SchDataObjectList();
            extendedWarehouse = new List<SchDataEmbeddedObject>();
            additionalWarehouse = new SchDataObjectList();
        }

        /// <summary>
        /// The order of the three imports matters: image matching scans baseWarehouse, and
        /// additional owner indexes are shifted by the base and extended counts.
        /// </summary>
        public override void Run()
        {
            base.Run();
            try
            {
                ImportBaseWarehouse();
                ImportExtendedWarehouse();
                ImportAdditionalWarehouse();
                UpdateDocumentAfterImport();
            }
            finally
            {
                // Cleared in finally, so the lists release their objects even when a read or an
                // event handler throws.
                baseWarehouse.Clear();
                extendedWarehouse.Clear();
                additionalWarehouse.Clear();
            }

            // Reached only when the import and the event did not throw, because an exception from
            // the try block propagates past the finally.
            document.MoveSpecialObjectsToTop();
        }

        /// <summary>
        /// Always reports file format version 5.
        /// </summary>
        protected override TFileFormatVersion GetVersion()
        {
            return TFileFormatVersion.eFileFormatVersion_5;
        }

        private void ImportBaseWarehouse()
        {
            ReadBaseWarehouse();
            ProcessImportedBaseWarehouse();
        }

        private void ImportExtendedWarehouse()
        {
            ReadExtendedWarehouse();
            ProcessImportedExtendedWarehouse();
            // Called after embedded images are processed and before the additional stream is
            // opened; it does nothing unless a subclass overrides it.
            ReadAndProcessReuseBlockInfoList();
        }

        private void ImportAdditionalWarehouse()
        {
            ReadAdditionalWareHouse();
            ProcessImportedAdditionalWareHouse();
        }


        /// <summary>
        /// The header holds a record byte, a header string, the object count stored as "Weight",
        /// the minor version and a unique id; the count drives the loop and the progress total.
        /// </summary>
        private void ReadBaseWarehouse()
        {
            Serializer.StartStream(string.Empty, "FileHeader");

            byte firstByte = default;
            Serializer.Import_Instruction(ref firstByte, "RECORD");
            String headerString = String.Empty;
            Serializer.Import_String(ref headerString, "HEADER");
            int objectsCount = 0;
            Serializer.Import_LongInt(ref objectsCount, "Weight");
            int minorVersion = 0;
            Serializer.Import_LongInt(ref minorVersion, "MinorVersion");
            // The minor version is stored on the document before any object record is read.
            document.SetMinorVersion(minorVersion);
            string uniqueId = string.Empty;
            Serializer.Import_String(ref uniqueId, "UniqueID");
            // An empty id leaves the document's id unchanged, and only a document implementing
            // IUniqueIdOwner receives it.
            if (!string.IsNullOrEmpty(uniqueId))
            {
                IUniqueIdOwner uniqueIdOwner;
                if ((uniqueIdOwner = document as IUniqueIdOwner) != null)
                {
                    uniqueIdOwner.UpdateUniqueId(uniqueId);
                }
            }
            bool isGlobalDefaultsFile = SchDataImporterExporterUtils.IsGlobalDefaultsFile(FileName);
            InitializeStatus(GetStatusString(), objectsCount);
            try
            {
                for (int i = 0; i < objectsCount; i++)
                {
                    int binaryCode = 0;
                    Serializer.Import_Instruction(ref firstByte, "RECORD");
                    // A byte of 254 is an escape that means the real code follows as an extended
                    // instruction; otherwise the byte is the code, so a byte of 30 gives code 30.
                    if (firstByte == 254)
                    {
                        Serializer.Import_InstructionEx(ref binaryCode, "RECORDEX");
                    }
                    else
                    {
                        binaryCode = firstByte;
                    }

                    // Ignored codes are skipped with continue, but they add a null slot to
                    // baseWarehouse so that the positions of later objects stay aligned.
                    if(ignoredObjects.Contains(binaryCode))
                    {
                        baseWarehouse.Add(null);
                        continue;
                    }

                    ISchDataObject iobject;
                    // Any code other than the document's own creates a new object for the
                    // document's unit system.
                    if (binaryCode != GetImportedDocumentBinaryCode())
                    {
                        iobject = FileFormatUtils.CreateObjectByBinaryCode(binaryCode, SchDataUtils.GetUnitSystem(document));
                    }
                    else
                    {
                        iobject = document;
                    }

                    if (iobject != null)
                    {
                        // In a global defaults file this may swap in a global wrapper, so the file
                        // data is read into the wrapper rather than the original object.
                        iobject = UpdateObjectBeforeImport(iobject, isGlobalDefaultsFile);
                        FileFormat.ImportFromFile(Serializer, iobject);
                        // An object flagged to be ignored after reading has had its data consumed
                        // from the stream but keeps only a null slot.
                        if (iobject.GetIgnoreOnLoad())
                        {
                            baseWarehouse.Add(null);
                        }
                        else
                        {
                            // The owner index is adjusted before UpdateObjectAfterImport, because
                            // a replacement cross-sheet connector copies the owner index from the
                            // power object.
                            UpdateBaseWarehouseOwnerIndex(iobject);
                            iobject = UpdateObjectAfterImport(iobject, isGlobalDefaultsFile);
                            // The stored object may be a replacement built in
                            // UpdateObjectAfterImport rather than the one that was read.
                            baseWarehouse.Add(iobject);
                            iobject.UpdateOwner(baseWarehouse);
                        }
                    }
                    else
                    {
                        // iobject can be nulled in FileFormatUtils.CreateObjectByBinaryCode. Add null to warehouse to keep indexes
                        baseWarehouse.Add(null);
                    }
                    // Records skipped by the ignored-code check continue past this call, so they
                    // do not advance progress.
                    UpdateStatus();
                }
            }
            finally
            {
                // Progress is finalized even if a record fails to read.
                FinalizeStatus();
            }

            Serializer.EndStream();
        }

        /// <summary>
        /// A missing "Storage" stream is tolerated: if opening it throws, the method returns with
        /// extendedWarehouse empty.
        /// </summary>
        private void ReadExtendedWarehouse()
        {
            try
            {
                Serializer.StartStream(string.Empty, "Storage");
            }
            catch
            {
                return;
            }
           
            byte firstByte = default;
            Serializer.Import_Instruction(ref firstByte, "RECORD");
            String headerString = String.Empty;
            Serializer.Import_String(ref headerString, "HEADER");
            int objectsCount = 0;
            Serializer.Import_LongInt(ref objectsCount, "Weight");

            InitializeStatus(GetStatusString(), objectsCount);
            try
            {
                for (int i = 0; i < objectsCount; i++)
                {
                    // Each record starts with one byte; only 0xD0 records are read as embedded
                    // objects, and for any other byte only that byte is consumed.
                    Serializer.Import_Instruction(ref firstByte, "BINARY");
                    if (firstByte == 0xD0)
                    {
                        SchDataEmbeddedObject obj = new SchDataEmbeddedObject();
                        obj.ImportFromFile(Serializer);
                        extendedWarehouse.Add(obj);
                    }

                    UpdateStatus();
                }
            }
            finally
            {
                FinalizeStatus();
            }

            Serializer.EndStream();
        }

        /// <summary>
        /// Uses the same record layout as the base stream, but objects may resolve their owner
        /// against either list.
        /// </summary>
        private void ReadAdditionalWareHouse()
        {
            try
            {
                Serializer.StartStream(string.Empty, "Additional");
            }
            catch
            {
                // Unlike the "Storage" path, a failed open here still calls EndStream before
                // returning.
                Serializer.EndStream();
                return;
            }

            byte firstByte = default;
            Serializer.Import_Instruction(ref firstByte, "RECORD");
            String headerString = String.Empty;
            Serializer.Import_String(ref headerString, "HEADER");
            int objectsCount = 0;
            Serializer.Import_LongInt(ref objectsCount, "Weight");

            bool isGlobalDefaultsFile = SchDataImporterExporterUtils.IsGlobalDefaultsFile(FileName);
            InitializeStatus(GetStatusString(), objectsCount);
            try
            {
                for (int i = 0; i < objectsCount; i++)
                {
                    int binaryCode = 0;
                    Serializer.Import_Instruction(ref firstByte, "RECORD");
                    if (firstByte == 254)
                    {
                        Serializer.Import_InstructionEx(ref binaryCode, "RECORDEX");
                    }
                    else
                    {
                        binaryCode = firstByte;
                    }

                    if (ignoredObjects.Contains(binaryCode))
                    {
                        additionalWarehouse.Add(null);
                        continue;
                    }

                    // The document's own record is not imported again; the slot holds the document
                    // reference so later indexes still line up.
                    if (binaryCode != GetImportedDocumentBinaryCode())
                    {
                        ISchDataObject iobject = FileFormatUtils.CreateObjectByBinaryCode(binaryCode, SchDataUtils.GetUnitSystem(document));
                        if (iobject != null)
                        {
                            iobject = UpdateObjectBeforeImport(iobject, isGlobalDefaultsFile);
                            FileFormat.ImportFromFile(Serializer, iobject);
                            if (iobject.GetIgnoreOnLoad())
                            {
                                additionalWarehouse.Add(null);
                            }
                            else
                            {
                                UpdateAdditionalWarehouseOwnerIndex(iobject);
                                iobject = UpdateObjectAfterImport(iobject, isGlobalDefaultsFile);
                                // An object whose owner index refers to the additional list
                                // resolves its owner there, any other object against
                                // baseWarehouse.
                                SchDataObjectList warehouseForUpdateOwner = iobject.GetOwnerIndexForSaveAdditionalList()
                                    ? additionalWarehouse
                                    : baseWarehouse;
                                iobject.UpdateOwner(warehouseForUpdateOwner);
                                // If no owner container was resolved the slot becomes null, so
                                // ProcessImportedAdditionalWareHouse never sees that object.
                                if (iobject.GetOwnerContainer() == null)
                                {
                                    additionalWarehouse.Add(null);
                                }
                                else
                                {
                                    additionalWarehouse.Add(iobject);
                                }
                            }
                        }
                        else
                        {
                            // iobject can be nulled in FileFormatUtils.CreateObjectByBinaryCode. Add null to warehouse to keep indexes
                            additionalWarehouse.Add(null);
                        }
                    }
                    else
                    {
                        // Keeps the additional list aligned with the record order even though
                        // nothing is read for this record.
                        additionalWarehouse.Add(document);
                    }

                    UpdateStatus();
                }
            }
            finally
            {
                FinalizeStatus();
            }

            Serializer.EndStream();
        }

        /// <summary>
        /// Only for the eCopyToFile serializer type, the saved owner index is lowered by one, for
        /// example 5 becomes 4.
        /// </summary>
        private void UpdateBaseWarehouseOwnerIndex(ISchDataObject obj)
        {
            if (Serializer.GetSerializerType() == TSerializerType.eCopyToFile)
            {
                obj.SetOwnerIndexForSave(obj.GetOwnerIndexForSave() - 1);
            }
        }

        /// <summary>
        /// For an owner in the additional list the total offset is one plus the base count plus the
        /// extended count plus two; with 10 base slots, 3 embedded objects and a saved index of 20,
        /// the result is 20 - 1 - 10 - 3 - 2 = 4.
        /// </summary>
        private void UpdateAdditionalWarehouseOwnerIndex(ISchDataObject obj)
        {
            if (Serializer.GetSerializerType() == TSerializerType.eCopyToFile)
            {
                UpdateBaseWarehouseOwnerIndex(obj);
                if (obj.GetOwnerIndexForSaveAdditionalList())
                {
                    // The counts used are those of fully read lists, which holds because Run reads
                    // the base and extended streams before this one.
                    obj.SetOwnerIndexForSave(obj.GetOwnerIndexForSave() - baseWarehouse.Count() -
                                             extendedWarehouse.Count - 2);
                }
            }
        }

        /// <summary>
        /// Only in a global defaults import are ports, sheet entries and power objects wrapped in
        /// their global types built from the original; the first matching type wins and any other
        /// object is returned unchanged.
        /// </summary>
        private ISchDataObject UpdateObjectBeforeImport(ISchDataObject obj, bool isGlobalDefaultsImport)
        {
            if (isGlobalDefaultsImport)
            {
                SchDataPort port = obj as SchDataPort;
                if (port != null)
                {
                    return new GlobalSchDataPort(port);
                }

                SchDataSheetEntry sheetEntry = obj as SchDataSheetEntry;
                if (sheetEntry != null)
                {
                    return new GlobalSchDataSheetEntry(sheetEntry);
                }

                SchDataPower power = obj as SchDataPower;
                if (power != null)
                {
                    return new GlobalSchDataPower(power);
                }
            }

            return obj;
        }

        /// <summary>
        /// A power object flagged as a cross-sheet connector becomes a connector, and a component
        /// with more than two parts becomes a multi-component; for example, two parts stay a plain
        /// component while three are wrapped.
        /// </summary>
        private RT_SchDataModel.ISchDataObject UpdateObjectAfterImport(RT_SchDataModel.ISchDataObject obj, bool isGlobalDefaultsImport)
        {
            ISchDataPower power = obj as ISchDataPower;
            ISchDataPower isCrossSheetConnector = power;
            if (isCrossSheetConnector != null && isCrossSheetConnector.GetIsCrossSheetConnector())
            {
                return CreateCrossSheetConnectorFromPower(isCrossSheetConnector, isGlobalDefaultsImport);
            }

            SchDataComponent component = obj as SchDataComponent;
            SchDataComponent isMultiComponent = component;
            if (isMultiComponent != null && isMultiComponent.GetPartCount() > 2)
            {
                return new SchDataMultiComponent(isMultiComponent);
            }

            return obj;
        }

        /// <summary>
        /// Without an event handler nothing happens here, and baseWarehouse is not cleared by the
        /// utility before Run clears it.
        /// </summary>
        private void UpdateDocumentAfterImport()
        {
            if (EventHandler != null)
            {
                ClearBaseWarehouse();
                // The event receives baseWarehouse after ClearBaseWarehouse has run, together with
                // the additional list.
                SchDataAfterImportDocumentEvent dataAfterImportDocumentEvent = new SchDataAfterImportDocumentEvent(Document, baseWarehouse, additionalWarehouse);
                EventHandler.HandleEvent(TSchDataNotificationSource.eSchDataNotificationSource_AfterImport, dataAfterImportDocumentEvent);
            }
        }

        /// <summary>
        /// Runs once after the base stream is read and applies fix-ups chosen by each object's id;
        /// null slots are skipped.
        /// </summary>
        private void ProcessImportedBaseWarehouse()
        {
            int iObjectsCount = baseWarehouse.Count();

            for (int i = 0; i < iObjectsCount; i++)
            {
                ISchDataObject iobject = baseWarehouse.Get(i);
                if (iobject == null)
                    continue;

                TObjectId ObjId = iobject.GetObjectID();
                
                switch (ObjId)
                {
                    case TObjectId.eSchComponent: 
                    {
                        ISchDataComponent component;
                        if ((component = iobject as ISchDataComponent) != null)
                        {
                            // Validation runs for every component, but the continue below skips
                            // the accessibility update when the serializer reports BOC.
                            component.ValidateImplementationsCurrentState();

                            if (Serializer.GetIsBOC())
                                continue;

                            component.UpdatePrimitivesAccessibility();
                        }
                    }
                    break;

                    case TObjectId.eSchTemplate: 
                    {
                        ISchDataTemplate template;
                        if ((template = iobject as ISchDataTemplate) != null)
                        {
                            // Every imported template is marked not accessible.
                            template.SetIsAccessible(false);
                        }
                    }
                    break;

                    case TObjectId.eSchParameterSet:
                    {
                        ISchDataContainer container;
                        if ((container = iobject as ISchDataContainer) != null)
                        {
                            // A parameter that is not present is left alone; when present,
                            // ClassName gets the normal read-only state, and DifferentialPair is
                            // also hidden with its name not shown.
                            ISchDataParameter classNameParam = container.GetParameterByName("ClassName");
                            if (classNameParam != null)
                            {
                                classNameParam.SetReadOnlyState(TParameter_ReadOnlyState.eParameter_ReadOnlyState_Normal);
                            }

                            ISchDataParameter differentialParam = container.GetParameterByName("DifferentialPair");
                            if (differentialParam != null)
                            {
                                differentialParam.SetShowName(false);
                                differentialParam.SetIsHidden(true);
                                differentialParam.SetReadOnlyState(TParameter_ReadOnlyState.eParameter_ReadOnlyState_Normal);
                            }
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Groups embedded image objects from baseWarehouse by key, matches each embedded object by
        /// name to a group, and hands the collected data per file name and orientation to the image
        /// cache.
        /// </summary>
        private void ProcessImportedExtendedWarehouse()
        {
            var updateInfoDictionary = new Dictionary<string, Dictionary<TRotationBy90, (byte[], List<SchDataImage>)>>();
            // The key comparer ignores case, so image file names that differ only in case share
            // one group.
            var imagesDictionary = new Dictionary<string, (string EmbeddedObjectName, List<SchDataImage> Images)>(StringComparer.OrdinalIgnoreCase);
            int iObjectsCount = baseWarehouse.Count();
            for (int i = 0; i < iObjectsCount; i++)
            {
                if (baseWarehouse.Get(i) is SchDataImage image && image.GetEmbedImage())
                {
                    string imageFileName = image.GetFileName();
                    var orientation = image.GetOrientation();
                    // An unrotated image is keyed by its file name alone, such as "logo.png",
                    // while a rotated one gets a key combining the file name and its orientation
                    // string, so rotations of one file form separate groups.
                    string keyValue = orientation == TRotationBy90.eRotated0 ? imageFileName : $"FileName={imageFileName}|Orientation={orientation.RotationBy90ToString()}";
                    if (imagesDictionary.TryGetValue(keyValue, out var imageValue))
                    {
                        imageValue.Images.Add(image);
                    }
                    else
                    {
                        imagesDictionary.Add(keyValue, (imageFileName, new List<SchDataImage>() { image }));
                    }
                }
            }

            int EWObjectsCount = extendedWarehouse.Count;
            for (int i = 0; i < EWObjectsCount; i++)
            {
                var imageEO = extendedWarehouse[i];
                string embeddedObjectName = imageEO.GetName();
                // An embedded object name that is not a key itself falls back to the first group
                // whose file name matches without regard to case, which is how rotated groups are
                // found.
                if (!imagesDictionary.TryGetValue(embeddedObjectName, out var imageValue))
                {
                    imageValue = imagesDictionary.Values.FirstOrDefault(x => x.EmbeddedObjectName.Equals(embeddedObjectName, StringComparison.OrdinalIgnoreCase));
                    // FirstOrDefault returns a default tuple with a null name when nothing
                    // matches, and such an embedded object is skipped.
                    if (string.IsNullOrEmpty(imageValue.EmbeddedObjectName)) continue;
                }

                if (!updateInfoDictionary.TryGetValue(imageValue.EmbeddedObjectName, out var orientationDictionary))
                {
                    orientationDictionary = new Dictionary<TRotationBy90, (byte[], List<SchDataImage>)>();
                    updateInfoDictionary.Add(imageValue.EmbeddedObjectName, orientationDictionary);
                }

                // The orientation of a group is taken from its first image; if that orientation is
                // already present for the file name, the earlier data is kept and this one is not
                // added.
                if (!orientationDictionary.ContainsKey(imageValue.Images.First().GetOrientation()))
                {
                    orientationDictionary.Add(imageValue.Images.First().GetOrientation(), (imageEO.GetData(), imageValue.Images));
                }

                // Only the entry stored under the embedded object's own name is removed; a group
                // found through the fallback stays in the dictionary.
                imagesDictionary.Remove(embeddedObjectName);
            }
            if (updateInfoDictionary.Count > 0)
            {
                // The cache is called only when at least one embedded object was matched.
                ImageCache.ImageCache.Instance.ProcessFromImport(updateInfoDictionary);
            }
        }

        /// <summary>
        /// Each object with a saved sheet index other than -1 whose owner was resolved through
        /// baseWarehouse is moved to that index inside its owner container; objects owned through
        /// the additional list keep their position.
        /// </summary>
        private void ProcessImportedAdditionalWareHouse()
        {
            int iObjectsCount = additionalWarehouse.Count();
            for (int i = 0; i < iObjectsCount; i++)
            {
                ISchDataObject iobject = additionalWarehouse.Get(i);
                if (iobject != null && iobject.GetIndexInSheetForSave() != -1 && !iobject.GetOwnerIndexForSaveAdditionalList())
                {
                    ISchDataContainer objectOwner;
                    if ((objectOwner = iobject.GetOwnerContainer() as ISchDataContainer) != null)
                    {
                        objectOwner.MoveObjectToIndex(iobject, iobject.GetIndexInSheetForSave());
                    }
                }
            }
        }

        /// <summary>
        /// Hook for subclasses that read and apply reuse block data; here it does nothing.
        /// </summary>
        protected virtual void ReadAndProcessReuseBlockInfoList()
        {
        }

        /// <summary>
        /// Builds a new connector of the global or plain type according to the import kind, then
        /// copies the power object's placement, ownership, index, style and text properties one by
        /// one.
        /// </summary>
        private ISchDataCrossSheetConnector CreateCrossSheetConnectorFromPower(ISchDataPower power, bool isGlobalDefaultsImport)
        {
            SchDataCrossSheetConnector connector = isGlobalDefaultsImport
                ? new GlobalSchDataCrossSheetConnector(null, TObjectId.eSchCrossSheetConnector)
                : new SchDataCrossSheetConnector(null, TObjectId.eSchCrossSheetConnector);
            connector.SetIsAccessible(power.GetIsAccessible());
            connector.SetOwnerIndexForSaveAdditionalList(power.GetOwnerIndexForSaveAdditionalList());
            connector.SetOwnerIndexForSave(power.GetOwnerIndexForSave());
            connector.SetIndexInSheetForSave(power.GetIndexInSheetForSave());
            connector.SetUniqueId(power.GetUniqueId());
            connector.SetLocation(power.GetLocation());
            connector.SetOwnerPartId(power.GetOwnerPartId());
            connector.SetGraphicallyLocked(power.GetGraphicallyLocked());
            connector.SetOwnerPartDisplayMode(power.GetOwnerPartDisplayMode());
            connector.SetSelectionMemoryFlags(power.GetSelectionMemoryFlags());
            connector.SetUnionIndex(power.GetUnionIndex());
            connector.SetColor(power.GetColor());
            connector.SetAreaColor(power.GetAreaColor());
            connector.SetFontID(power.GetFontID());
            connector.SetFormulaText(power.GetFormulaText());
            connector.SetJustification(power.GetJustification());
            connector.SetIsMirrored(power.GetIsMirrored());
            connector.SetOrientation(power.GetOrientation());
            connector.SetText(power.GetText());
            connector.SetUrl(power.GetUrl());
            connector.SetShowNetName(power.GetShowNetName());
            connector.SetStyle(power.GetStyle());
            // The default cross reference hidden flag is copied only when both the power object
            // and the new connector are of the global types.
            if (isGlobalDefaultsImport)
            {
                GlobalSchDataPower gPower = power as GlobalSchDataPower;
                if (gPower != null)
                {
                    GlobalSchDataCrossSheetConnector gConnector = connector as GlobalSchDataCrossSheetConnector;
                    if (gConnector != null)
                    {
                        gConnector.SetDefaultCrossRefHidden(gPower.GetDefaultCrossRefHidden());
                    }
                }
            }

            return connector;
        }

        /// <summary>
        /// Delegates to the shared utility, which receives the same list instance that the
        /// after-import event is given.
        /// </summary>
        private void ClearBaseWarehouse()
        {
            SchDataImporterExporterUtils.ClearBaseWarehouseAfterImport(baseWarehouse);
        }

        private string GetStatusString()
        {
            // Path.GetFileName drops the folder, so "designs/top.sch" shows as "Loading top.sch
            // (Version 5.0)".
            return $"Loading {Path.GetFileName(FileName)} (Version 5.0)";
        }
    }
}
