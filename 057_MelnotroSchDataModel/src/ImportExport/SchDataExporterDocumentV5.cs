/*
 * Saves a schematic document in file format version 5 by collecting its objects into three lists
 * and writing each list to its own serializer stream: FileHeader, then Storage, then Additional.
 * Run first switches every label's font ID to the unrotated orientation and raises a before-export
 * event. It then fills the base and additional lists through a shared utility and builds the
 * embedded-image list from image objects in the base list. Only after all three streams are
 * written are the lists cleared and the label fonts restored, each in a finally block. With a
 * version serializer, owner indices are shifted just before each object is written. Subclasses
 * supply the header text and may write reuse-block data right after the image storage.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using RT_SchDataModel;
using Rt_Schematic;
using rt_basic;

using Melnotro.Edp.Interfaces;
using Melnotro.Sch.Interfaces;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.DataModel.ImportExport.EventHandlers;
using Melnotro.Sch.DataModel.Events;
using Melnotro.Sch.DataModel.Iterator;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.Base;

namespace Melnotro.Sch.DataModel.ImportExport
{
    // The name of this class has relevance. All data exporters
    // for schematic documents MUST have a  name following the pattern below.
    //
    // SchData+ExporterDocument+V+[0-9]+
    //

    public class TLocationComparer : IEqualityComparer<TLocation>
    {
        /// <summary>
        /// Two locations are equal only when both coordinates match exactly.
        /// </summary>
        public bool Equals(TLocation x, TLocation y)
        {
            return (x.X == y.X) && (x.Y == y.Y);
        }

        public int GetHashCode(TLocation obj)
        {
            // XOR keeps equal locations on equal hashes, as Equals requires. Swapped coordinates
            // collide: (3,5) and (5,3) both hash to 6, which is still correct, only slower in a
            // hash set.
            return obj.X ^ obj.Y;
        }
    }

    public abstract class SchDataExporterDocumentV5 : SchDataImporterExporterBase
    {
        /// <summary>
        /// Objects written to the FileHeader stream; its count also feeds the owner-index offset of
        /// the Additional stream.
        /// </summary>
        private readonly ISchDataObjectList baseWarehouse;
        /// <summary>
        /// Embedded image data written to the Storage stream, built from the image objects in the
        /// base list.
        /// </summary>
        private readonly List<SchDataEmbeddedObject> extendedWarehouse;
        /// <summary>
        /// Objects written to the Additional stream after the base and image lists.
        /// </summary>
        private readonly ISchDataObjectList additionalWarehouse;

        /// <summary>
        /// Text written as the HEADER record of both the FileHeader and Additional streams.
        /// </summary>
        protected abstract string GetHeader();

        public SchDataExporterDocumentV5(ISchDataDocument document, string fileName, 
            ISchDataSerializer serializer, IDataModelEventHandler eventHandler)
            : base(document, fileName, serializer, eventHandler)
        {
            baseWarehouse = new SchDataObjectList();
            extendedWarehouse = new List<SchDataEmbeddedObject>();
            additionalWarehouse = new SchDataObjectList();
        }

        /// <summary>
        /// The order matters. The image list is built from the base list, so it must be filled
        /// second. Additional owner indices use the counts of the base and image lists, so the
        /// lists are cleared only after all three writes. The outer finally restores label fonts
        /// even when the event, filling or writing throws.
        /// </summary>
        public override void Run()
        {
            // This might take some time.
            base.Run();

            this.InitializeForSaving();
            try
            {
                this.UpdateObjectBeforeExport(Document);
                try
                {
                    this.FillBaseAndAdditionalWarehouses();
                    this.FillExtendedWarehouse();

                    this.WriteBaseWarehouse();
                    this.WriteExtendedWarehouse();
                    this.WriteAdditionalWarehouse();
                }
                finally
                {
                    this.ClearBaseWarehouse();
                    this.extendedWarehouse.Clear();
                    this.additionalWarehouse.Clear();
                }
            }
            finally
            {
                this.FinalizeForSaving();
            }
        }

        protected override TFileFormatVersion GetVersion()
        {
            return TFileFormatVersion.vFileFormatVersion5;
        }

        #region Initializing

        /// <summary>
        /// Labels always go to the file with their unrotated font IDs, whatever the display
        /// preference says.
        /// </summary>
        private void InitializeForSaving()
        {
            bool displayAsRotated = false;
            UpdateAllFontIDs(displayAsRotated); // we save label font in the preference based orientation
        }

        /// <summary>
        /// Rotated font IDs are put back only when the preference asks for rotated display;
        /// otherwise labels keep the unrotated IDs set before saving.
        /// </summary>
        private void FinalizeForSaving()
        {
            if (SchDataPreferences.Instance.GetDisplayStringsAsRotated())
            {
                UpdateAllFontIDs(true);
            }
        }

        #endregion

        #region Fill Warehouses
        private void FillBaseAndAdditionalWarehouses()
        {
            SchDataImporterExporterUtils.FillBaseAndAdditionalWarehouses(
                Document, EventHandler, this.baseWarehouse, this.additionalWarehouse);
        }

        private void FillExtendedWarehouse()
        {
            // No 0-degree entry is needed, because the unrotated image is stored under the plain
            // file name.
            TRotationBy90[] rotationsBy90 = { TRotationBy90.eRotate90, TRotationBy90.eRotate180, TRotationBy90.eRotate270 };

            // Maps file name (a null name becomes empty) to the first image found for each
            // orientation.
            var fileNameToImagesMap = new Dictionary<String, Dictionary<TRotationBy90,ISchDataImage>>();

            var baseWhCount = baseWarehouse.Count();
            for (int i = 0; i < baseWhCount; i++)
            {
                var obj = baseWarehouse.Get(i);

                if (obj is ISchDataImage image && image.GetEmbedImage())
                {
                    var fileName = image.GetFileName() ?? string.Empty;
                    var orientation = image.GetOrientation();

                    // A new entry is created on first sight of a file name and holds at least one
                    // image afterwards, because a dataless first image removes it again.
                    if (!fileNameToImagesMap.TryGetValue(fileName, out var imageDataMap))
                    {
                        imageDataMap = new Dictionary<TRotationBy90, ISchDataImage>();
                        fileNameToImagesMap.Add(fileName, imageDataMap);
                    }

                    // A later image with an orientation already recorded is ignored, even when it
                    // has no data.
                    if (!imageDataMap.ContainsKey(orientation))
                    {
                        if (image.DataExists())
                        {
                            imageDataMap.Add(orientation, image);
                        }
                        else
                        {
                            // A dataless image with a new orientation drops the whole file entry.
                            // A later image with the same name starts a fresh entry, so only
                            // images after the last dataless one are kept.
                            fileNameToImagesMap.Remove(fileName);
                        }
                    }
                }
            }

            foreach (var sourceName in fileNameToImagesMap.Keys)
            {
                var imageDataMap = fileNameToImagesMap[sourceName];
                // The plain name takes the 0-degree image if present, else whichever image the map
                // yields first. For example, if only 90 degrees exists, that image is stored under
                // the plain name and again under its rotated name.
                if (imageDataMap.TryGetValue(TRotationBy90.eRotate0, out var zeroRotationImage))
                {
                    AddImageEmbeddedObjectToList(sourceName, zeroRotationImage, this.extendedWarehouse);
                }
                else
                {
                    AddImageEmbeddedObjectToList(sourceName, imageDataMap.Values.First(), this.extendedWarehouse);
                }

                // For file a.png with 0 and 180 degrees, two objects result: "a.png" and
                // "FileName=a.png|Orientation=" followed by the 180-degree string.
                foreach (var rotation in rotationsBy90)
                {
                    if (imageDataMap.TryGetValue(rotation, out var rotatedImage))
                    {
                        var rotatedName = string.Format("FileName={0}|Orientation={1}", sourceName, SchematicUtils.RotationBy90ToString(rotation));
                        AddImageEmbeddedObjectToList(rotatedName, rotatedImage, this.extendedWarehouse);
                    }
                }
            }
        }
        #endregion

        #region Warehouses
        /// <summary>
        /// Hook called right after the Storage stream is written; by default it writes nothing.
        /// </summary>
        protected virtual void PrepareAndWriteReuseBlockInfoList()
        {
        }
        #endregion        

        #region Write

        private void WriteBaseWarehouse()
        {
            var count = baseWarehouse.Count();
            Debug.WriteLine($"\t{System.DateTime.Now.ToLongTimeString()}\tWrote {count} items to the Base Warehouse");

            // Progress runs over one step per object, and FinalizeStatus in the finally block
            // closes it even if writing fails.
            this.InitializeStatus(GetStatusString(), count);
            try
            {
                // The stream opens with record 0, then the header text, the object count as
                // Weight, the minor version and the document's unique id, before any object
                // records.
                this.Serializer.StartStream(string.Empty, "FileHeader");
                this.Serializer.Export_Instruction((byte)0, "RECORD");
                this.Serializer.Export_String(this.GetHeader(), "HEADER");
                this.Serializer.Export_LongInt(count, "Weight");
                this.Serializer.Export_LongInt(4, "MinorVersion"); // string defined in the RT Serializer Tool
                this.Serializer.Export_String(this.Document.GetUniqueId(), "UniqueID");

                for (var i = 0; i < count; i++)
                {
                    var obj = baseWarehouse.Get(i);

                    var code = SchDataUtils.GetBinaryCodeForObject(obj);
                    // A code above 255 does not fit the byte record, so 254 is written as an
                    // escape followed by the full code. Code 300 gives RECORD 254 then RECORDEX
                    // 300; code 17 gives RECORD 17.
                    if (code > 255)
                    {
                        this.Serializer.Export_Instruction(254, "RECORD");
                        this.Serializer.Export_InstructionEx(code, "RECORDEX");
                    }
                    else
                    {
                        this.Serializer.Export_Instruction((byte)code, "RECORD");
                    }

                    // The owner index is changed on the object itself before its data is exported,
                    // so the written value includes the shift.
                    this.UpdateBaseWarehouseOwnerIndex(obj);
                    FileFormat.ExportToFile(this.Serializer, obj);
                    UpdateStatus(1);
                }

                this.Serializer.EndStream();
            }
            finally
            {
                FinalizeStatus();
            }
        }

        private void WriteExtendedWarehouseData()
        {
            var count = extendedWarehouse.Count;

            this.InitializeStatus(GetStatusString(), count);
            try
            {
                // Line breaking is forced on for the binary image data, and the caller's setting
                // is restored in the finally block.
                var breakLongLines = this.Serializer.GetBreakLongLines();
                try
                {
                    this.Serializer.SetBreakLongLines(true);

                    this.Serializer.StartStream(string.Empty, "Storage");
                    this.Serializer.Export_Instruction((byte)0x00, "RECORD");
                    this.Serializer.Export_String("Icon storage", "HEADER");
                    this.Serializer.Export_LongInt(count, "Weight");

                    for (var i = 0; i < count; i++)
                        try
                        {
                            var obj = this.extendedWarehouse[i];

                            // Each embedded object is preceded by a BINARY instruction 0xd0.
                            this.Serializer.Export_Instruction((byte)0xd0, "BINARY");
                            obj.ExportToFile(this.Serializer);
                        }
                        finally
                        {
                            UpdateStatus(1);
                        }
                    // A zero record after the last item ends the list.
                    this.Serializer.Export_Instruction((byte)0, "RECORD");

                    this.Serializer.EndStream();
                }
                finally
                {
                    this.Serializer.SetBreakLongLines(breakLongLines);
                }
            }
            finally
            {
                FinalizeStatus();
            }
        }

        private void WriteExtendedWarehouse()
        {
            this.WriteExtendedWarehouseData();
            this.PrepareAndWriteReuseBlockInfoList();
        }

        /// <summary>
        /// Uses the same record layout as the base stream, but the header carries no minor version
        /// or unique id.
        /// </summary>
        private void WriteAdditionalWarehouse()
        {
            var count = this.additionalWarehouse.Count();
            Debug.WriteLine($"\t{System.DateTime.Now.ToLongTimeString()}\tWrote {count} items to the Additional Warehouse");

            this.InitializeStatus(this.GetStatusString(), count);
            try
            {
                this.Serializer.StartStream(string.Empty, "Additional");
                this.Serializer.Export_Instruction((byte)0, "RECORD");
                this.Serializer.Export_String(this.GetHeader(), "HEADER");
                this.Serializer.Export_LongInt(count, "Weight");

                for (var i = 0; i < count; i++)
                {
                    var obj = this.additionalWarehouse.Get(i);

                    var code = SchDataUtils.GetBinaryCodeForObject(obj);
                    if (code > 255)
                    {
                        this.Serializer.Export_Instruction(254, "RECORD");
                        this.Serializer.Export_InstructionEx(code, "RECORDEX");
                    }
                    else
                    {
                        this.Serializer.Export_Instruction((byte)code, "RECORD");
                    }

                    this.UpdateAdditionalWarehouseOwnerIndex(obj);
                    FileFormat.ExportToFile(this.Serializer, obj);
                    this.UpdateStatus(1);
                }

                this.Serializer.EndStream();
            }
            finally
            {
                this.FinalizeStatus();
            }
        }
        #endregion

        #region Set Index Position
        /// <summary>
        /// Takes effect only with the version serializer and adds 1 to the stored owner index, e.g.
        /// 4 becomes 5.
        /// </summary>
        private void UpdateBaseWarehouseOwnerIndex(ISchDataObject obj)
        {
            if (this.Serializer.GetSerializerType() == TSerializerType.VERSIONSERIALIZER)
            {
                int ownerIndexForSave = obj.GetOwnerIndexForSave();
                obj.SetOwnerIndexForSave(ownerIndexForSave + 1);
            }
        }

        private void UpdateAdditionalWarehouseOwnerIndex(ISchDataObject obj)
        {
            if (this.Serializer.GetSerializerType() == TSerializerType.VERSIONSERIALIZER)
            {
                // Additional objects get the same +1 shift first. Objects flagged for the
                // additional list are then moved past both earlier lists plus 2. With 10 base
                // objects, 3 images and index 4: 4 → 5 → 5 + 10 + 3 + 2 = 20.
                this.UpdateBaseWarehouseOwnerIndex(obj);
                if (obj.GetOwnerIndexForSaveAdditionalList())
                {
                    int ownerIndexForSave = obj.GetOwnerIndexForSave();
                    obj.SetOwnerIndexForSave(ownerIndexForSave +
                        this.baseWarehouse.Count() + this.extendedWarehouse.Count + 2);
                }
            }
        }
        #endregion

        #region Update Data
        private void UpdateAllFontIDs(bool displayAsRotated)
        {
            // Visits only named children whose object ids are in the spatial set; among them, only
            // labels are changed.
            var iter = new SchDataIterator(Document);
            iter.SetDepth(TLookupDepth.eAcceptOnlyNamedChildren);
            iter.AddObjectIdFilter(SchDataConsts.SpatialObjectSet);

            foreach (ISchDataObject obj in iter)
            {
                if (obj is ISchDataLabel label)
                {
                    label.UpdateFontIDFromOrientation(displayAsRotated);
                }
            }
        }
        #endregion

        #region Helpers

        private void ClearBaseWarehouse()
        {
            SchDataImporterExporterUtils.ClearBaseWarehouseAfterExport(this.baseWarehouse);
        }

        /// <summary>
        /// Without a handler no event is raised. Otherwise the event carries the object, the
        /// document's unit system and its minor version; Run passes the document itself.
        /// </summary>
        private void UpdateObjectBeforeExport(ISchDataObject obj)
        {
            if (EventHandler == null)
            {
                return;
            }

            {
                var eSchDataUpdateDocumentBeforeExportEvent = new SchDataDataObjectImportExportEvent(obj,
                    SchDataUtils.GetUnitSystem(Document), 
                    Document.GetMinorVersion());

                EventHandler.HandleEvent(TEventType.eSchDataUpdateDocumentBeforeExportEvent,
                    eSchDataUpdateDocumentBeforeExportEvent);
            }
        }

        private void AddImageEmbeddedObjectToList(string name, ISchDataImage image, List<SchDataEmbeddedObject> list)
        {
            System.Diagnostics.Debug.WriteLine("Image name = " + name);

            var obj = new SchDataEmbeddedObject();
            obj.SetName(name);

            // The stored bytes come from the image cache by image id, not from the image object,
            // so the cache must hold data for that id.
            obj.SetData(ImageCache.ImageCache.Instance.GetImageDataForExport((image as SchDataImage).GetImageId()));
            list.Add(obj);
        }

        private string GetStatusString()
        {
            // For a FileName of "designs/board.sch" this yields "Saving board.sch (Version 5.0)".
            return "Saving " + System.IO.Path.GetFileName(this.FileName) + " (Version 5.0)";
        }
        #endregion
    }
}
