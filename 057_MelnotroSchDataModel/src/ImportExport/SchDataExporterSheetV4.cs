/*
 * Writes a schematic sheet in an older binary layout: a fixed header, a weight, and then four
 * sections that each walk the same first-level iterator again. Before anything is written, every
 * component at all levels is cloned into an export cache. Each original component is tagged with
 * its cache index in its general field, and Run's finally block clears those tags. The first
 * section holds fonts, the cache, title-block parameters, sheet settings, most graphical objects
 * and generated junctions where wires meet. Later sections, opened by record bytes 203, 205 and
 * 206, add part fields, junction lock flags, the eNoERC objects and part unique IDs.
 */
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.Events;
using Melnotro.Sch.DataModel.FileFormats;
using Melnotro.Sch.DataModel.FontManager;
using Melnotro.Sch.DataModel.ImportExport.EventHandlers;
using Melnotro.Sch.DataModel.Iterator;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using RT_Workspace;
using rt_basic;
using Rt_Schematic;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Melnotro.Sch.DataModel.ImportExport
{
    /// <summary>
    /// Adds the sheet-only sections on top of the library exporter, reusing its font, cache-entry,
    /// serializer and status members.
    /// </summary>
    public class SchDataExporterSheetV4 : SchDataExporterLibraryV4
    {
        /// <summary>
        /// Null when the document given to the base is not a sheet; every method below dereferences
        /// it.
        /// </summary>
        private ISchDataSheet Sheet => Document as ISchDataSheet;

        public SchDataExporterSheetV4(ISchDataSheet sheet, string fileName,
            ISchDataSerializer serializer, IDataModelEventHandler eventHandler)
            : base(sheet, fileName, serializer, eventHandler)
        {
        }

        /// <summary>
        /// The cache must be filled before its weight is added and before section one writes it,
        /// and the four section calls must run in this order because each section follows the
        /// previous one's end marker.
        /// </summary>
        public override void Run()
        {
            // Stamps the document with the format matching this serializer type and version before
            // any data is written.
            Document.SetDataFormat(FileFormatUtils.GetDataFormatByParameters(Serializer.GetSerializerType(), GetVersion()));
            // Progress starts from the sheet's own object count only; the cache's count is later
            // added to the weight written into the file, not to this status total.
            int weight = Sheet.CountAllLevels();
            InitializeStatus(GetStatusString(), weight);
            try
            {
                SchDataIterator iterator = new SchDataIterator(Sheet);
                iterator.SetDepth(TLookupDepth.cFirstLevel);
                // Builds the filter from a copy of the spatial object IDs with eCompileMask
                // appended as the last entry, so N IDs become N + 1.
                TObjectId[] objectIds = SchDataConsts.SpatialObjectObjectIdSet.Clone() as TObjectId[];
                Array.Resize(ref objectIds, objectIds.Length + 1);
                objectIds[objectIds.Length - 1] = TObjectId.eCompileMask;
                TObjectSet objectSet = new TObjectSet(objectIds);
                // This one iterator is reused by all four sections, and each foreach walks the
                // sheet's first-level objects again.
                iterator.AddObjectIdFilter(objectSet);

                List<ISchDataComponent> cache = new List<ISchDataComponent>();
                // Also writes each original component's cache index into its general field.
                CopyComponentsIntoExportCache(cache);
                // Example: a sheet counting 500 objects whose cached components count 120 in total
                // writes a weight of 620.
                weight += GetExportCacheWeight(cache);

                // Fixed header text, written before the weight.
                Serializer.Export_String("Cylelor for Windows - Schematic Capture Binary File Version 1.2 - 2.0", "HEADER");
                Serializer.Export_LongInt(weight, "Weight");

                // Computed once and shared by sections one and two, so the junction objects
                // written in the first match, one for one, the lock flags written in the second.
                ISchDataVertices autoJunctionList = GetAutoJunctionList();
                ExportComponentsV1(cache, iterator, autoJunctionList);
                ExportComponentsV2(cache, iterator, autoJunctionList);
                ExportComponentsV3(iterator);
                ExportComponentsV4(iterator);
            }
            finally
            {
                // Runs even when writing throws, so components are not left holding cache indexes
                // in their general fields.
                Sheet.ResetPartsGeneralField();
                FinalizeStatus();
            }
        }

        /// <summary>
        /// Resets font save flags, marks the sheet's fonts and prepares the translator table, in
        /// that order, before the font table is written.
        /// </summary>
        private void ExportComponentsV1(List<ISchDataComponent> cache, SchDataIterator iterator, ISchDataVertices autoJunctionList)
        {
            SchDataFontManager.Instance.ResetSaveFlags();
            Sheet.MarkFontEntryInFontTable();
            SchDataFontManager.Instance.SetupTranslatorTableForExportToFile();
            ExportFontTable();
            ExportComponentCache(cache);
            ExportNameAddressParameters();

            Serializer.Export_Boolean(Sheet.GetHotSpotGridOn(), "HotSpotGridOn");
            Serializer.Export_Boolean(Sheet.GetHotSpotGridOn(), "HotSpotGridOn");
            Serializer.Export_Coord(Sheet.GetHotSpotGridSize(), "HotSpotGridSize");
            // Writes the sheet style as stored; the second SheetStyle byte below carries the
            // mapped style.
            Serializer.Export_Byte((byte)Sheet.GetSheetStyle(), "SheetStyle");
            // Reserved fields are written as fixed zeros to keep the field layout in place.
            Serializer.Export_Byte(0, "Reserved1");
            Serializer.Export_FontID(Sheet.GetSystemFont(), "SystemFont");
            Serializer.Export_LongInt(0, "Reserved2");
            Serializer.Export_LongInt(0, "Reserved3");
            Serializer.Export_SheetDocumentBorderStyle(Sheet.GetDocumentBorderStyle(), "DocumentBorderStyle");
            // Passed through GetSheetStyleForExport, so for example Letter is written as A.
            Serializer.Export_Byte((byte)GetSheetStyleForExport(), "SheetStyle");
            Serializer.Export_SheetOrientation(Sheet.GetWorkspaceOrientation(), "WorkspaceOrientation");
            Serializer.Export_Boolean(Sheet.GetBorderOn(), "BorderOn");
            Serializer.Export_Boolean(Sheet.GetTitleBlockOn(), "TitleBlockOn");
            Serializer.Export_Color(Sheet.GetColor(), "Color");
            Serializer.Export_Color(Sheet.GetAreaColor(), "AreaColor");
            Serializer.Export_Boolean(Sheet.GetSnapGridOn(), "SnapGridOn");
            Serializer.Export_Coord(Sheet.GetSnapGridSize(), "SnapGridSize");
            Serializer.Export_Boolean(Sheet.GetVisibleGridOn(), "VisibleGridOn");
            Serializer.Export_Coord(Sheet.GetVisibleGridSize(), "VisibleGridSize");
            Serializer.Export_Coord(Sheet.GetCustomX(), "CustomX");
            Serializer.Export_Coord(Sheet.GetCustomY(), "CustomY");
            Serializer.Export_Boolean(Sheet.GetUseCustomSheet(), "UseCustomSheet");

            // Writes every first-level graphical object except eNoERC and parameter objects.
            foreach (ISchDataObject dataObject in iterator)
            {
                ExportDataV1(dataObject);
            }
            // Auto junctions follow the sheet's own objects and are written as real, unlocked
            // junction objects.
            ExportConnectionJunctionsV1(autoJunctionList);
            // End marker that closes the first section.
            Serializer.Export_Byte(255, "EndInstruction");
        }

        /// <summary>
        /// Second section: per-part data, the cache again in its newer form, extra sheet settings,
        /// then lock flags for every junction, including generated ones.
        /// </summary>
        private void ExportComponentsV2(List<ISchDataComponent> cache, SchDataIterator iterator, ISchDataVertices autoJunctionList)
        {
            Serializer.Export_Byte(203, "RECORD");
            foreach (ISchDataObject dataObject in iterator)
            {
                // Objects that are not components become null here and are skipped inside
                // ExportPartDataV15.
                ExportPartDataV15(dataObject as ISchDataComponent);
            }
            // Writes its own 203 record byte before the cache count.
            ExportComponentCacheV15(cache);

            Serializer.Export_Boolean(Sheet.GetReferenceZonesOn(), "ReferenceZonesOn");
            Serializer.Export_ShortInt(Sheet.GetCustomXZones(), "CustomXZones");
            Serializer.Export_ShortInt(Sheet.GetCustomYZones(), "CustomYZones");
            Serializer.Export_Coord(Sheet.GetCustomMarginWidth(), "CustomMarginWidth");
            Serializer.Export_Boolean(Sheet.GetShowTemplateGraphics(), "ShowTemplateGraphics");
            Serializer.Export_String(Sheet.GetTemplateFileName(), "TemplateFileName");
            // The junction lock flags come after this end marker, not before it.
            Serializer.Export_Byte(255, "EndInstruction");

            foreach (ISchDataObject dataObject in iterator)
            {
                // Only junctions write a flag; other objects cast to null and are ignored.
                ExportJunctionV15(dataObject as ISchDataJunction);
            }
            // One false flag per auto junction, matching the unlocked junctions written in the
            // first section.
            ExportConnectionJunctionsV15(autoJunctionList);
        }

        /// <summary>
        /// Third section carries only the eNoERC objects that the first section held back.
        /// </summary>
        private void ExportComponentsV3(SchDataIterator iterator)
        {
            Serializer.Export_Byte(205, "RECORD");
            foreach (ISchDataObject dataObject in iterator)
            {
                ExportDataV3(dataObject);
            }
            Serializer.Export_Byte(255, "EndInstruction");
        }

        /// <summary>
        /// Fourth section writes the unique ID string of each first-level component, in iterator
        /// order.
        /// </summary>
        private void ExportComponentsV4(SchDataIterator iterator)
        {
            Serializer.Export_Byte(206, "RECORD");
            foreach (ISchDataObject dataObject in iterator)
            {
                ExportPartUniqueId(dataObject);
            }
            Serializer.Export_Byte(255, "EndInstruction");
        }

        /// <summary>
        /// Writes the title-block parameters in a fixed order: eight as dynamic strings, then sheet
        /// number and sheet total as short integers.
        /// </summary>
        private void ExportNameAddressParameters()
        {
            ExportStringSystemParameter(TSystemParameterKind.eOrganization, "Organisation");
            ExportStringSystemParameter(TSystemParameterKind.eAddress1, "Address1");
            ExportStringSystemParameter(TSystemParameterKind.eAddress2, "Address2");
            ExportStringSystemParameter(TSystemParameterKind.eAddress3, "Address3");
            ExportStringSystemParameter(TSystemParameterKind.eAddress4, "Address4");
            ExportStringSystemParameter(TSystemParameterKind.eTitle, "Title");
            ExportStringSystemParameter(TSystemParameterKind.eDocumentNumber, "DocNum");
            ExportStringSystemParameter(TSystemParameterKind.eRevision, "Revision");
            ExportIntSystemParameter(TSystemParameterKind.eSheetNumber, "SheetNum");
            ExportIntSystemParameter(TSystemParameterKind.eSheetTotal, "SheetCount");
        }

        /// <summary>
        /// Looks the parameter up by its system name; a missing parameter is written as an empty
        /// string.
        /// </summary>
        private void ExportStringSystemParameter(TSystemParameterKind kind, string name)
        {
            string parameterName = RT_Workspace.Consts.cSystemParameterNames[kind];
            string value = ((ISchDataLabel)Sheet.GetParameterByName(parameterName))?.GetText() ?? string.Empty;
            Serializer.Export_DynamicString(value, name);
        }

        /// <summary>
        /// A missing parameter, or text that doesn't parse as an int, is written as 0; for example
        /// "3" gives 3 and "3a" gives 0.
        /// </summary>
        private void ExportIntSystemParameter(TSystemParameterKind kind, string name)
        {
            string parameterName = RT_Workspace.Consts.cSystemParameterNames[kind];
            if (!int.TryParse(((ISchDataLabel)Sheet.GetParameterByName(parameterName))?.GetText() ?? string.Empty, out int value))
            {
                value = 0;
            }
            Serializer.Export_ShortInt(value, name);
        }

        /// <summary>
        /// Walks all levels, not only the first, so components at any depth reach the cache.
        /// </summary>
        private void CopyComponentsIntoExportCache(List<ISchDataComponent> cache)
        {
            SchDataIterator iterator = new SchDataIterator(Sheet);
            iterator.SetDepth(TLookupDepth.cAllLevels);
            iterator.AddObjectIdFilter(SchDataConsts.ComponentObjectSet);
            foreach (ISchDataObject dataObject in iterator)
            {
                if (dataObject is ISchDataComponent component)
                {
                    // The clone goes into the cache, while the index marker is set on the original
                    // component.
                    ISchDataComponent clone = CloneComponentForExport(component);
                    // Set before Add, so the value equals the clone's position: the first
                    // component gets 0, the second 1, and so on.
                    component.SetGeneralField(cache.Count);
                    cache.Add(clone);
                }
            }
        }

        /// <summary>
        /// Writes the count first, then a header and body for each cached clone in cache order.
        /// </summary>
        private void ExportComponentCache(List<ISchDataComponent> cache)
        {
            Serializer.Export_ShortInt(cache.Count, "CacheCount");
            foreach (ISchDataComponent component in cache)
            {
                ExportComponentHeaderV10(component);
                ExportComponentBodyV10(component);
            }
        }

        private void ExportComponentCacheV15(List<ISchDataComponent> cache)
        {
            // Walks the same cache in the same order, so positions match the cache written in the
            // first section.
            Serializer.Export_Byte(203, "RECORD");
            Serializer.Export_ShortInt(cache.Count, "CacheCount");
            foreach (ISchDataComponent component in cache)
            {
                ExportComponentV15(component);
                // The cache's progress is advanced here, which is what the extra weight added in
                // Run accounts for.
                UpdateStatus(component.CountAllLevels());
            }
        }

        /// <summary>
        /// Sum of CountAllLevels over the cached clones; 0 for an empty cache.
        /// </summary>
        private int GetExportCacheWeight(List<ISchDataComponent> cache)
        {
            int weight = 0;
            foreach (ISchDataComponent component in cache)
            {
                weight += component.CountAllLevels();
            }
            return weight;
        }

        /// <summary>
        /// Raises event code 1 on the owner before writing; the selection flag is always written as
        /// false.
        /// </summary>
        private void ExportParameter(ISchDataParameter parameter)
        {
            ThrowEvent(parameter, 1);
            Serializer.Export_Byte(36, "RECORD");
            Serializer.Export_Coord(parameter.GetLocation().X, "Location.X");
            Serializer.Export_Coord(parameter.GetLocation().Y, "Location.Y");
            Serializer.Export_RotationBy90(parameter.GetOrientation(), "Orientation");
            Serializer.Export_Color(parameter.GetColor(), "Color");
            Serializer.Export_FontID(parameter.GetFontID(), "FontID");
            Serializer.Export_Boolean(false, "Selection");
            Serializer.Export_Boolean(parameter.GetIsHidden(), "IsHidden");
            Serializer.Export_DynamicString(parameter.GetFormulaText(), "Text");
        }

        /// <summary>
        /// Each component writes exactly eight parameter records: field parameters beyond eight are
        /// dropped and missing ones are padded.
        /// </summary>
        private void ExportPartDataV15(ISchDataComponent component)
        {
            if (component == null)
                return;

            Serializer.Export_Instruction(1, "RECORD");
            Serializer.Export_Color(component.GetAreaColor(), "AreaColor");
            Serializer.Export_Color(component.GetColor(), "Color");
            Serializer.Export_Color(component.GetPinColor(), "PinColor");
            Serializer.Export_Boolean(component.GetOverideColors(), "OverideColors");
            Serializer.Export_Boolean(component.GetDisplayFieldNames(), "DisplayFieldNames");

            List<ISchDataParameter> parameters = new List<ISchDataParameter>();
            GetPartFieldParametersV15(component, parameters);
            // Example: with 3 field parameters, 3 are written and the padding loop runs for
            // indices 4 to 8, adding 5 hidden placeholders.
            int exportedCount = Math.Min(parameters.Count, 8);
            for (int index = 0; index < exportedCount; index++)
            {
                ExportParameter(parameters[index]);
            }
            if (exportedCount < 8)
            {
                // The placeholder has no owner, sits at the component's location and is hidden;
                // the same object is written for every padding slot.
                SchDataParameter emptyParameter = new SchDataParameter(null, TObjectId.eParameter);
                emptyParameter.MoveToXY(component.GetLocation().X, component.GetLocation().Y);
                emptyParameter.SetIsHidden(true);
                for (int index = exportedCount + 1; index <= 8; index++)
                {
                    ExportParameter(emptyParameter);
                }
            }
            UpdateStatus(component.CountAllLevels());
        }

        /// <summary>
        /// Non-junctions arrive as null and write nothing.
        /// </summary>
        private void ExportJunctionV15(ISchDataJunction junction)
        {
            if (junction != null)
            {
                Serializer.Export_Boolean(junction.GetLocked(), "Locked");
                UpdateStatus(((ISchDataContainer)junction).CountAllLevels());
            }
        }

        /// <summary>
        /// eNoERC objects are left for the third section, and parameter objects are not written
        /// here.
        /// </summary>
        private void ExportDataV1(ISchDataObject obj)
        {
            if (obj is ISchDataGraphicalObject graphicalObject
                && graphicalObject.GetObjectID() != TObjectId.eNoERC
                && graphicalObject.GetObjectID() != TObjectId.eParameter)
            {
                FileFormat.ExportToFile(Serializer, graphicalObject);
                UpdateStatus(((ISchDataContainer)graphicalObject).CountAllLevels());
            }
        }

        private void ExportDataV3(ISchDataObject obj)
        {
            if (obj is ISchDataGraphicalObject graphicalObject
                && graphicalObject.GetObjectID() == TObjectId.eNoERC)
            {
                FileFormat.ExportToFile(Serializer, graphicalObject);
                UpdateStatus(((ISchDataContainer)graphicalObject).CountAllLevels());
            }
        }

        /// <summary>
        /// Only components write an ID; other objects are skipped.
        /// </summary>
        private void ExportPartUniqueId(ISchDataObject obj)
        {
            if (obj is ISchDataComponent component)
            {
                Serializer.Export_String(component.GetUniqueId(), "UniqueID");
            }
        }

        /// <summary>
        /// Creates a fresh, unowned, unlocked junction at each auto-junction location and writes it
        /// like any sheet junction; vertex indexes run from 1 to Count().
        /// </summary>
        private void ExportConnectionJunctionsV1(ISchDataVertices autoJunctionList)
        {
            int count = autoJunctionList.Count();
            for (int index = 1; index <= count; index++)
            {
                ISchDataJunction junction = SchDataModel.Instance.CreateDataModelObject(null, TObjectId.eJunction) as ISchDataJunction;
                junction.SetLocation(autoJunctionList.GetLocation(index));
                junction.SetLocked(false);
                FileFormat.ExportToFile(Serializer, junction);
            }
        }

        /// <summary>
        /// Writes one false lock flag per auto junction, so the count equals the junctions made in
        /// ExportConnectionJunctionsV1.
        /// </summary>
        private void ExportConnectionJunctionsV15(ISchDataVertices autoJunctionList)
        {
            int count = autoJunctionList.Count();
            for (int index = 1; index <= count; index++)
            {
                Serializer.Export_Boolean(false, "Locked");
            }
        }

        /// <summary>
        /// Collects every vertex of every first-level wire and keeps only the locations shared by
        /// more than two vertices.
        /// </summary>
        private ISchDataVertices CreateAutoJunctionConnectionList(ISchDataSheet sheet)
        {
            List<TLocation> locations = new List<TLocation>();
            SchDataIterator iterator = new SchDataIterator(sheet);
            iterator.SetDepth(TLookupDepth.cFirstLevel);
            iterator.AddObjectIdFilter(SchDataConsts.WireObjectSet);
            foreach (ISchDataObject dataObject in iterator)
            {
                if (dataObject is ISchDataWire wire)
                {
                    ISchDataVertices wireVertices = wire.GetVertices();
                    int count = wireVertices.Count();
                    for (int index = 1; index <= count; index++)
                    {
                        locations.Add(wireVertices.GetLocation(index));
                    }
                }
            }

            // Example: three wires ending at the same point give three entries and one junction,
            // while two wires meeting give two and none; each kept location appears once.
            locations = locations
                .GroupBy(location => location, new TLocationComparer())
                .Where(group => group.Count() > 2)
                .Select(group => group.Key)
                .ToList();

            SchDataVertices vertices = new SchDataVertices();
            foreach (TLocation location in locations)
            {
                vertices.Add(location);
            }
            return vertices;
        }

        /// <summary>
        /// A handler that handles event code 11 supplies the list; otherwise it is computed from
        /// wire vertices.
        /// </summary>
        private ISchDataVertices GetAutoJunctionList()
        {
            if (EventHandler != null)
            {
                SchDataFillAutoJunctionListEvent fillEvent = new SchDataFillAutoJunctionListEvent(Sheet);
                if (EventHandler.HandleEvent(11, fillEvent))
                    return fillEvent.GetList();
            }
            return CreateAutoJunctionConnectionList(Sheet);
        }

        /// <summary>
        /// A handler for event code 14 may supply the clone; otherwise the component replicates
        /// itself.
        /// </summary>
        private ISchDataComponent CloneComponentForExport(ISchDataComponent component)
        {
            if (EventHandler != null)
            {
                SchDataDataObjectCloneForExport cloneEvent = new SchDataDataObjectCloneForExport(component);
                if (EventHandler.HandleEvent(14, cloneEvent))
                    return cloneEvent.GetDestinationDataObject() as ISchDataComponent;
            }
            return component.Replicate() as ISchDataComponent;
        }

        /// <summary>
        /// Nothing is raised when the object's owner is not an events processor.
        /// </summary>
        protected void ThrowEvent(ISchDataObject obj, int code)
        {
            SchDataImportExportEvent importExportEvent = new SchDataImportExportEvent(TFileFormatVersion.cUnknown);
            (obj.GetOwner() as IDataObjectEventsProcessor)?.HandleEvent(code, importExportEvent);
        }

        /// <summary>
        /// Collapses size variants onto the lettered styles, for example Tabloid becomes B;
        /// unlisted styles pass through unchanged.
        /// </summary>
        private TSheetStyle GetSheetStyleForExport()
        {
            switch (Sheet.GetSheetStyle())
            {
                case TSheetStyle.eSheetLetter:
                case TSheetStyle.eSheetLegal:
                case TSheetStyle.eSheetOrcadA:
                    return TSheetStyle.eSheetA;
                case TSheetStyle.eSheetTabloid:
                case TSheetStyle.eSheetOrcadB:
                    return TSheetStyle.eSheetB;
                case TSheetStyle.eSheetOrcadC:
                    return TSheetStyle.eSheetC;
                case TSheetStyle.eSheetOrcadD:
                    return TSheetStyle.eSheetD;
                case TSheetStyle.eSheetOrcadE:
                    return TSheetStyle.eSheetE;
                default:
                    return Sheet.GetSheetStyle();
            }
        }

        /// <summary>
        /// For example, a FileName of C:\work\main.sch gives "Saving main.sch (Version 4.0)".
        /// </summary>
        private string GetStatusString()
        {
            return "Saving " + Path.GetFileName(FileName) + " (Version 4.0)";
        }
    }
}
