/*
 * Copies schematic objects between the data model and a serializer that stores values under named
 * keys, for one file format. The overrides for sheets, harness objects and plain objects check the
 * object's type and hand it to a shared writer or reader. Each writer except the document one
 * starts with the data-object fields, then the graphical-object fields, then the fields of its own
 * kind, and each reader reads the same keys, so a key added on one side needs its twin on the
 * other. A document writes its font table before its settings. The export of that table goes
 * through the font manager singleton, whose save flags and translator table it rebuilds each time.
 * When a key is absent, readers mostly fall back to the object's current value or to a fixed
 * default set just before the read.
 */
using System;

namespace Melnotro.Sch.DataModel.FileFormats
{
    // The Interfaces.Objects names below are the engine's contracts, not this part's Interfaces namespace.
    using Interfaces = Melnotro.Sch.Interfaces;

    public sealed partial class FileFormatV5 : FileFormatBase
    {
        /// <summary>
        /// Reads back what ExportDocument writes for sheets, harness wiring diagrams and layout
        /// drawings; any object that is not an ISchDataDocument is left untouched. The font table
        /// is read first, and its translator is handed to the serializer before SystemFont or any
        /// other font id of this document is read. Each local starts at the value to keep when the
        /// file lacks the key, and is then passed to the matching document setter.
        /// </summary>
        private void ImportDocument(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            Interfaces.Objects.ISchDataDocument document = argObject as Interfaces.Objects.ISchDataDocument;
            if (document == null)
                return;
            // The translator reaches the serializer only when it is the concrete
            // SchDataSerializer; for any other ISchDataSerializer the null-conditional call does
            // nothing and no translator is installed.
            DataModel.FontManager.FontIdTranslator fontIdTranslatorTable = this.ImportStyleAndFontTable(argSerializer);
            (argSerializer as DataModel.Serialization.SchDataSerializer)?.SetFontIdTranlator(fontIdTranslatorTable);
            // UseMBCS and IsBOC set up the serializer itself rather than the document. A file
            // without UseMBCS still gets true through the WithDefault reader, and ExportDocument
            // always writes true.
            bool UseMBCS = true;
            argSerializer.Import_Boolean_WithDefault(ref UseMBCS, "UseMBCS", true);
            argSerializer.SetUseMBCS(UseMBCS);
            // IsBOC goes back into the file from argSerializer.GetIsBOC(), not from the document,
            // so the value belongs to the stream being read or written.
            bool IsBOC = false;
            argSerializer.Import_Boolean(ref IsBOC, "IsBOC");
            argSerializer.SetIsBOC(IsBOC);
            bool HotSpotGridOn = true;
            argSerializer.Import_Boolean(ref HotSpotGridOn, "HotSpotGridOn");
            document.SetHotSpotGridOn(HotSpotGridOn);
            int HotSpotGridSize = 8;
            argSerializer.Import_Coord(ref HotSpotGridSize, "HotSpotGridSize");
            document.SetHotSpotGridSize(HotSpotGridSize);
            // The byte is cast straight to TSheetStyle, so the enum's numeric values are the
            // values on file; ExportDocument casts back to byte. A file without the key gives
            // style 6.
            byte SheetStyle = 6;
            argSerializer.Import_Byte(ref SheetStyle, "SheetStyle");
            document.SetSheetStyle((Rt_Schematic.TSheetStyle)SheetStyle);
            // SystemFont starts at font id 1 and is read after the translator was installed above.
            int SystemFont = 1;
            argSerializer.Import_FontID(ref SystemFont, "SystemFont");
            document.SetSystemFont(SystemFont);
            Rt_Schematic.TSheetDocumentBorderStyle DocumentBorderStyle = Rt_Schematic.TSheetDocumentBorderStyle.sdbsDefault;
            argSerializer.Import_SheetDocumentBorderStyle(ref DocumentBorderStyle, "DocumentBorderStyle");
            document.SetDocumentBorderStyle(DocumentBorderStyle);
            Rt_Schematic.TSheetOrientation WorkspaceOrientation = Rt_Schematic.TSheetOrientation.sorPortrait;
            argSerializer.Import_SheetOrientation(ref WorkspaceOrientation, "WorkspaceOrientation");
            document.SetWorkspaceOrientation(WorkspaceOrientation);
            bool BorderOn = false;
            argSerializer.Import_Boolean(ref BorderOn, "BorderOn");
            document.SetBorderOn(BorderOn);
            bool TitleBlockOn = false;
            argSerializer.Import_Boolean(ref TitleBlockOn, "TitleBlockOn");
            document.SetTitleBlockOn(TitleBlockOn);
            int SheetNumberSpaceSize = 0;
            argSerializer.Import_LongInt(ref SheetNumberSpaceSize, "SheetNumberSpaceSize");
            uint Color = 0u;
            argSerializer.Import_Color(ref Color, "Color");
            document.SetColor(Color);
            uint AreaColor = 0u;
            argSerializer.Import_Color(ref AreaColor, "AreaColor");
            document.SetAreaColor(AreaColor);
            bool SnapGridOn = true;
            argSerializer.Import_Boolean(ref SnapGridOn, "SnapGridOn");
            document.SetSnapGridOn(SnapGridOn);
            int SnapGridSize = 10;
            argSerializer.Import_Coord(ref SnapGridSize, "SnapGridSize");
            document.SetSnapGridSize(SnapGridSize);
            bool VisibleGridOn = true;
            argSerializer.Import_Boolean(ref VisibleGridOn, "VisibleGridOn");
            document.SetVisibleGridOn(VisibleGridOn);
            int VisibleGridSize = 10;
            argSerializer.Import_Coord(ref VisibleGridSize, "VisibleGridSize");
            document.SetVisibleGridSize(VisibleGridSize);
            // CustomX and CustomY fall back to 1500 and 950, and UseCustomSheet to true, so a file
            // without these keys opens on a custom sheet of that size.
            int CustomX = 1500;
            argSerializer.Import_Coord(ref CustomX, "CustomX");
            document.SetCustomX(CustomX);
            int CustomY = 950;
            argSerializer.Import_Coord(ref CustomY, "CustomY");
            document.SetCustomY(CustomY);
            bool UseCustomSheet = true;
            argSerializer.Import_Boolean(ref UseCustomSheet, "UseCustomSheet");
            document.SetUseCustomSheet(UseCustomSheet);
            bool ShowHiddenPins = false;
            argSerializer.Import_Boolean(ref ShowHiddenPins, "ShowHiddenPins");
            document.SetShowHiddenPins(ShowHiddenPins);
            // The ReferenceZonesOn key holds the hidden flag, so its value is negated here. A
            // stored true turns the zones off. A missing key leaves bValueHide false, so the zones
            // come out on.
            bool bValueHide = false;
            argSerializer.Import_Boolean(ref bValueHide, "ReferenceZonesOn");
            document.SetReferenceZonesOn(!bValueHide);
            // Zone counts fall back to 6 by 4 and the margin to 20; all three are written back by
            // ExportDocument under the same keys.
            int CustomXZones = 6;
            argSerializer.Import_LongInt(ref CustomXZones, "CustomXZones");
            document.SetCustomXZones(CustomXZones);
            int CustomYZones = 4;
            argSerializer.Import_LongInt(ref CustomYZones, "CustomYZones");
            document.SetCustomYZones(CustomYZones);
            int CustomMarginWidth = 20;
            argSerializer.Import_Coord(ref CustomMarginWidth, "CustomMarginWidth");
            document.SetCustomMarginWidth(CustomMarginWidth);
            bool ShowTemplateGraphics = false;
            argSerializer.Import_Boolean(ref ShowTemplateGraphics, "ShowTemplateGraphics");
            document.SetShowTemplateGraphics(ShowTemplateGraphics);
            // The export writes the display unit as a plain LongInt, while the import reads it
            // through Import_DisplayUnit with euMils as fallback. The value then goes through
            // MigrationMinorV2.MigrateTUnit, so the document receives the migrated unit, not the
            // raw number from the file.
            Rt_Schematic.TUnit DisplayUnit = Rt_Schematic.TUnit.euMils;
            argSerializer.Import_DisplayUnit(ref DisplayUnit, "Display_Unit", Rt_Schematic.TUnit.euMils);
            document.SetDisplayUnit(Melnotro.Sch.DataModel.Migration.MigrationMinorV2.MigrateTUnit(DisplayUnit));
            // ReferenceZoneStyle is likewise written as a LongInt and read through its own
            // importer, with srsDefault when the key is absent.
            Rt_Schematic.TSheetReferenceZoneStyle ReferenceZoneStyle = Rt_Schematic.TSheetReferenceZoneStyle.srsDefault;
            argSerializer.Import_ReferenceZoneStyle(ref ReferenceZoneStyle, "ReferenceZoneStyle", Rt_Schematic.TSheetReferenceZoneStyle.srsDefault);
            document.SetReferenceZoneStyle(ReferenceZoneStyle);
            // The release and revision identifiers are read as DynamicString, while the template
            // and props keys below use Import_String. ExportDocument uses the same string kind for
            // each key, and the two sides have to stay matched key by key.
            string ReleaseVaultGUID = String.Empty;
            argSerializer.Import_DynamicString(ref ReleaseVaultGUID, "ReleaseVaultGUID");
            document.SetReleaseVaultGUID(ReleaseVaultGUID);
            string ReleaseItemGUID = String.Empty;
            argSerializer.Import_DynamicString(ref ReleaseItemGUID, "ReleaseItemGUID");
            document.SetReleaseItemGUID(ReleaseItemGUID);
            string ItemRevisionGUID = String.Empty;
            argSerializer.Import_DynamicString(ref ItemRevisionGUID, "ItemRevisionGUID");
            document.SetItemRevisionGUID(ItemRevisionGUID);
            // Template and props identifiers all start empty, so a file without them leaves the
            // document with empty strings rather than keeping earlier values.
            string TemplateFileName = String.Empty;
            argSerializer.Import_String(ref TemplateFileName, "TemplateFileName");
            document.SetTemplateFileName(TemplateFileName);
            string TemplateVaultGUID = String.Empty;
            argSerializer.Import_String(ref TemplateVaultGUID, "TemplateVaultGUID");
            document.SetTemplateVaultGUID(TemplateVaultGUID);
            string TemplateItemGUID = String.Empty;
            argSerializer.Import_String(ref TemplateItemGUID, "TemplateItemGUID");
            document.SetTemplateItemGUID(TemplateItemGUID);
            string TemplateRevisionGUID = String.Empty;
            argSerializer.Import_String(ref TemplateRevisionGUID, "TemplateRevisionGUID");
            document.SetTemplateRevisionGUID(TemplateRevisionGUID);
            string TemplateVaultHRID = String.Empty;
            argSerializer.Import_String(ref TemplateVaultHRID, "TemplateVaultHRID");
            document.SetTemplateVaultHRID(TemplateVaultHRID);
            string TemplateRevisionHRID = String.Empty;
            argSerializer.Import_String(ref TemplateRevisionHRID, "TemplateRevisionHRID");
            document.SetTemplateRevisionHRID(TemplateRevisionHRID);
            string PropsVaultGUID = String.Empty;
            argSerializer.Import_String(ref PropsVaultGUID, "PropsVaultGUID");
            document.SetPropsVaultGUID(PropsVaultGUID);
            string PropsRevisionGUID = String.Empty;
            argSerializer.Import_String(ref PropsRevisionGUID, "PropsRevisionGUID");
            document.SetPropsRevisionGUID(PropsRevisionGUID);
            // FileVersionInfo is the last document key read and the last one ExportDocument
            // writes.
            string FileVersionInfo = String.Empty;
            argSerializer.Import_DynamicString(ref FileVersionInfo, "FileVersionInfo");
            document.SetFileVersionInfo(FileVersionInfo);
        }

        /// <summary>
        /// Only an `is` check guards the call, and the original object is passed on. ExportDocument
        /// then does its own cast to ISchDataDocument, so a sheet that is not also a document
        /// writes nothing.
        /// </summary>
        protected override void ExportSheet(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            if (!(argObject is Interfaces.Objects.ISchDataSheet))
                return;
            this.ExportDocument(argSerializer, argObject);
        }

        /// <summary>
        /// A sheet is read with the same document reader as harness diagrams and drawings, so all
        /// three share one key set.
        /// </summary>
        protected override void ImportSheet(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            Interfaces.Objects.ISchDataSheet sheet = argObject as Interfaces.Objects.ISchDataSheet;
            if (sheet == null)
                return;
            this.ImportDocument(argSerializer, sheet);
        }

        /// <summary>
        /// Harness wiring diagrams are stored exactly like sheets, through the document writer with
        /// its font table.
        /// </summary>
        protected override void ExportHarnessWiringDiagram(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            Interfaces.Objects.Harness.ISchDataHarnessWiringDiagram diagram = argObject as Interfaces.Objects.Harness.ISchDataHarnessWiringDiagram;
            if (diagram == null)
                return;
            this.ExportDocument(argSerializer, diagram);
        }

        /// <summary>
        /// Reads a wiring diagram with the shared document reader; any other object type is skipped
        /// without reading a key.
        /// </summary>
        protected override void ImportHarnessWiringDiagram(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            Interfaces.Objects.Harness.ISchDataHarnessWiringDiagram diagram = argObject as Interfaces.Objects.Harness.ISchDataHarnessWiringDiagram;
            if (diagram == null)
                return;
            this.ImportDocument(argSerializer, diagram);
        }

        /// <summary>
        /// Layout drawings also use the document record, font table first.
        /// </summary>
        protected override void ExportHarnessLayoutDrawing(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            Interfaces.Objects.Harness.ISchDataHarnessLayoutDrawing drawing = argObject as Interfaces.Objects.Harness.ISchDataHarnessLayoutDrawing;
            if (drawing == null)
                return;
            this.ExportDocument(argSerializer, drawing);
        }

        /// <summary>
        /// Mirrors the export above through ImportDocument.
        /// </summary>
        protected override void ImportHarnessLayoutDrawing(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            Interfaces.Objects.Harness.ISchDataHarnessLayoutDrawing drawing = argObject as Interfaces.Objects.Harness.ISchDataHarnessLayoutDrawing;
            if (drawing == null)
                return;
            this.ImportDocument(argSerializer, drawing);
        }

        /// <summary>
        /// A harness component goes through the ordinary component writer. ExportComponent writes
        /// the graphical fields and location for any graphical object, and the rest only for an
        /// Objects.SchDataComponent.
        /// </summary>
        protected override void ExportHarnessComponent(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            Interfaces.Objects.Harness.ISchDataHarnessComponent component = argObject as Interfaces.Objects.Harness.ISchDataHarnessComponent;
            if (component == null)
                return;
            this.ExportComponent(argSerializer, component);
        }

        /// <summary>
        /// Reads a harness component with the same keys and fallbacks as a schematic component.
        /// </summary>
        protected override void ImportHarnessComponent(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            Interfaces.Objects.Harness.ISchDataHarnessComponent component = argObject as Interfaces.Objects.Harness.ISchDataHarnessComponent;
            if (component == null)
                return;
            this.ImportComponent(argSerializer, component);
        }

        /// <summary>
        /// A harness wire is stored as a wire, which in turn is written as a polygon with its
        /// vertex list.
        /// </summary>
        protected override void ExportHarnessWire(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            Interfaces.Objects.Harness.ISchDataHarnessWire wire = argObject as Interfaces.Objects.Harness.ISchDataHarnessWire;
            if (wire == null)
                return;
            this.ExportWire(argSerializer, wire);
        }

        /// <summary>
        /// Reads a harness wire through the wire and polygon path.
        /// </summary>
        protected override void ImportHarnessWire(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            Interfaces.Objects.Harness.ISchDataHarnessWire wire = argObject as Interfaces.Objects.Harness.ISchDataHarnessWire;
            if (wire == null)
                return;
            this.ImportWire(argSerializer, wire);
        }

        /// <summary>
        /// A layout label uses the label record; the parameter and power blocks in ExportLabel
        /// apply only when the object is of those classes.
        /// </summary>
        protected override void ExportHarnessLayoutLabel(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            Interfaces.Objects.Harness.ISchDataHarnessLayoutLabel label = argObject as Interfaces.Objects.Harness.ISchDataHarnessLayoutLabel;
            if (label == null)
                return;
            this.ExportLabel(argSerializer, label);
        }

        /// <summary>
        /// Reads a harness layout label with the label reader.
        /// </summary>
        protected override void ImportHarnessLayoutLabel(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            Interfaces.Objects.Harness.ISchDataHarnessLayoutLabel label = argObject as Interfaces.Objects.Harness.ISchDataHarnessLayoutLabel;
            if (label == null)
                return;
            this.ImportLabel(argSerializer, label);
        }

        /// <summary>
        /// Unlike most harness kinds, a connection point has its own key set after the graphical
        /// fields. The FontID key is written only for a non-zero id; the import falls back to 0, so
        /// a zero id makes the trip by being absent.
        /// </summary>
        protected override void ExportHarnessLayoutConnectionPoint(RT_SchDataModel.ISchDataSerializer serializer, RT_SchDataModel.ISchDataObject objectInstance)
        {
            Interfaces.Objects.Harness.ISchDataHarnessLayoutConnectionPoint connectionPoint = objectInstance as Interfaces.Objects.Harness.ISchDataHarnessLayoutConnectionPoint;
            if (connectionPoint == null)
                return;
            this.ExportGraphicalObject(serializer, objectInstance);
            serializer.Export_HarnessLayoutConnectionPointStyle(connectionPoint.GetStyle(), "Style");
            serializer.Export_Coord(connectionPoint.GetLocation().X, "Location.X");
            serializer.Export_Coord(connectionPoint.GetLocation().Y, "Location.Y");
            serializer.Export_RotationBy90(connectionPoint.GetOrientation(), "Orientation");
            serializer.Export_Color(connectionPoint.GetColor(), "Color");
            if (connectionPoint.GetFontID() != 0)
                serializer.Export_FontID(connectionPoint.GetFontID(), "FontID");
            serializer.Export_DynamicString(connectionPoint.GetText(), "Text");
            serializer.Export_DynamicString(connectionPoint.GetUniqueId(), "UniqueID");
        }

        /// <summary>
        /// The data-object and graphical fields are read before the type check, so those keys are
        /// read even for an object that is not a connection point; the remaining keys are read only
        /// when the cast succeeds.
        /// </summary>
        protected override void ImportHarnessLayoutConnectionPoint(RT_SchDataModel.ISchDataSerializer serializer, RT_SchDataModel.ISchDataObject objectInstance)
        {
            this.ImportGraphicalObject(serializer, objectInstance);
            Interfaces.Objects.Harness.ISchDataHarnessLayoutConnectionPoint connectionPoint = objectInstance as Interfaces.Objects.Harness.ISchDataHarnessLayoutConnectionPoint;
            if (connectionPoint == null)
                return;
            // Defaults when a key is absent: large style, origin location, no rotation, colour 0
            // and the text "CNT".
            Rt_Schematic.THarnessLayoutConnectionPointStyle Style = Rt_Schematic.THarnessLayoutConnectionPointStyle.hcpsLarge;
            serializer.Import_HarnessLayoutConnectionPointStyle(ref Style, "Style");
            connectionPoint.SetStyle(Style);
            rt_basic.TLocation Location;
            Location.X = 0;
            Location.Y = 0;
            serializer.Import_Coord(ref Location.X, "Location.X");
            serializer.Import_Coord(ref Location.Y, "Location.Y");
            connectionPoint.SetLocation(Location);
            Rt_Schematic.TRotationBy90 Orientation = Rt_Schematic.TRotationBy90.sr0;
            serializer.Import_RotationBy90(ref Orientation, "Orientation");
            connectionPoint.SetOrientation(Orientation);
            uint Color = 0u;
            serializer.Import_Color(ref Color, "Color");
            connectionPoint.SetColor(Color);
            // When Import_FontID returns false, FontID is forced back to 0 whatever the call left
            // in it, matching an export that omits the key for id 0.
            int FontID = 0;
            if (!serializer.Import_FontID(ref FontID, "FontID"))
                FontID = 0;
            connectionPoint.SetFontID(FontID);
            string Text = "CNT";
            serializer.Import_DynamicString(ref Text, "Text");
            connectionPoint.SetText(Text);
            // UniqueID is read last, as it is written last by the export.
            string UniqueID = string.Empty;
            serializer.Import_DynamicString(ref UniqueID, "UniqueID");
            connectionPoint.SetUniqueId(UniqueID);
        }

        /// <summary>
        /// Bundles share the wire record, so a bundle and a wire with the same geometry produce the
        /// same keys.
        /// </summary>
        protected override void ExportHarnessBundle(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            Interfaces.Objects.Harness.ISchDataHarnessBundle bundle = argObject as Interfaces.Objects.Harness.ISchDataHarnessBundle;
            if (bundle == null)
                return;
            this.ExportWire(argSerializer, bundle);
        }

        /// <summary>
        /// Reads a bundle through the wire reader.
        /// </summary>
        protected override void ImportHarnessBundle(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            Interfaces.Objects.Harness.ISchDataHarnessBundle bundle = argObject as Interfaces.Objects.Harness.ISchDataHarnessBundle;
            if (bundle == null)
                return;
            this.ImportWire(argSerializer, bundle);
        }

        /// <summary>
        /// A logical signal is stored as a line: graphical fields, then Location and Corner.
        /// </summary>
        protected override void ExportHarnessLogicalSignal(RT_SchDataModel.ISchDataSerializer serializer, RT_SchDataModel.ISchDataObject objectInstance)
        {
            Interfaces.Objects.Harness.ISchDataHarnessLogicalSignal logicalSignal = objectInstance as Interfaces.Objects.Harness.ISchDataHarnessLogicalSignal;
            if (logicalSignal == null)
                return;
            this.ExportLine(serializer, logicalSignal);
        }

        /// <summary>
        /// Reads a logical signal with the line reader; its corner is set only if the object is an
        /// Objects.SchDataLine.
        /// </summary>
        protected override void ImportHarnessLogicalSignal(RT_SchDataModel.ISchDataSerializer serializer, RT_SchDataModel.ISchDataObject objectInstance)
        {
            Interfaces.Objects.Harness.ISchDataHarnessLogicalSignal logicalSignal = objectInstance as Interfaces.Objects.Harness.ISchDataHarnessLogicalSignal;
            if (logicalSignal == null)
                return;
            this.ImportLine(serializer, logicalSignal);
        }

        /// <summary>
        /// A harness pin uses the ordinary pin record, including the gated alternate-function
        /// lists.
        /// </summary>
        protected override void ExportHarnessPin(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            Interfaces.Objects.Harness.ISchDataHarnessPin pin = argObject as Interfaces.Objects.Harness.ISchDataHarnessPin;
            if (pin == null)
                return;
            this.ExportPin(argSerializer, pin);
        }

        /// <summary>
        /// Reads a harness pin with the pin reader.
        /// </summary>
        protected override void ImportHarnessPin(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            Interfaces.Objects.Harness.ISchDataHarnessPin pin = argObject as Interfaces.Objects.Harness.ISchDataHarnessPin;
            if (pin == null)
                return;
            this.ImportPin(argSerializer, pin);
        }

        /// <summary>
        /// Writes the fields every object record starts with. Accessibility is stored negated under
        /// IsNotAccesible, so a reader that finds no key treats the object as accessible.
        /// IgnoreOnLoad is written only when it is true.
        /// </summary>
        private void ExportDataObject(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            argSerializer.Export_LongInt(argObject.GetOwnerIndexForSave(), "OwnerIndex");
            argSerializer.Export_Boolean(!argObject.GetIsAccessible(), "IsNotAccesible");
            argSerializer.Export_Boolean(argObject.GetOwnerIndexForSaveAdditionalList(), "OwnerIndexAdditionalList");
            argSerializer.Export_LongInt(argObject.GetIndexInSheetForSave(), "IndexInSheet");
            // Skipping IgnoreOnLoad when false is safe because ImportDataObject falls back to
            // false for a missing key.
            if (!argObject.GetIgnoreOnLoad())
                return;
            argSerializer.Export_Boolean(true, "IgnoreOnLoad");
        }

        /// <summary>
        /// Reads the common object fields. A missing OwnerIndex or IndexInSheet leaves -1, a
        /// missing OwnerIndexAdditionalList gives true, and a missing IsNotAccesible leaves the
        /// object accessible.
        /// </summary>
        private void ImportDataObject(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            int OwnerIndex = -1;
            argSerializer.Import_LongInt(ref OwnerIndex, "OwnerIndex");
            argObject.SetOwnerIndexForSave(OwnerIndex);
            bool IsNotAccesible = false;
            argSerializer.Import_Boolean(ref IsNotAccesible, "IsNotAccesible");
            argObject.SetIsAccessible(!IsNotAccesible);
            bool OwnerIndexAdditionalList = true;
            argSerializer.Import_Boolean(ref OwnerIndexAdditionalList, "OwnerIndexAdditionalList");
            argObject.SetOwnerIndexForSaveAdditionalList(OwnerIndexAdditionalList);
            int IndexInSheet = -1;
            argSerializer.Import_LongInt(ref IndexInSheet, "IndexInSheet");
            argObject.SetIndexInSheetForSave(IndexInSheet);
            bool IgnoreOnLoad = false;
            argSerializer.Import_Boolean(ref IgnoreOnLoad, "IgnoreOnLoad");
            argObject.SetIgnoreOnLoad(IgnoreOnLoad);
        }

        /// <summary>
        /// The data-object fields are written for every object; the graphical keys follow only when
        /// the object implements ISchDataGraphicalObject. OwnerPartId is stored as a ShortInt and
        /// the display mode and selection flags as bytes.
        /// </summary>
        private void ExportGraphicalObject(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            this.ExportDataObject(argSerializer, argObject);
            Interfaces.Objects.ISchDataGraphicalObject graphicalObject = argObject as Interfaces.Objects.ISchDataGraphicalObject;
            if (graphicalObject == null)
                return;
            argSerializer.Export_ShortInt(graphicalObject.GetOwnerPartId(), "OwnerPartId");
            argSerializer.Export_Byte(graphicalObject.GetOwnerPartDisplayMode(), "OwnerPartDisplayMode");
            argSerializer.Export_Byte(graphicalObject.GetSelectionMemoryFlags(), "SelectionMemory");
            argSerializer.Export_LongInt(graphicalObject.GetUnionIndex(), "UnionIndex");
            argSerializer.Export_Boolean(graphicalObject.GetGraphicallyLocked(), "GraphicallyLocked");
        }

        /// <summary>
        /// Mirrors ExportGraphicalObject: the data-object keys always, the graphical keys only for
        /// a graphical object, with each falling back to 0 or false.
        /// </summary>
        private void ImportGraphicalObject(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            this.ImportDataObject(argSerializer, argObject);
            Interfaces.Objects.ISchDataGraphicalObject graphicalObject = argObject as Interfaces.Objects.ISchDataGraphicalObject;
            if (graphicalObject == null)
                return;
            int OwnerPartId = 0;
            argSerializer.Import_ShortInt(ref OwnerPartId, "OwnerPartId");
            graphicalObject.SetOwnerPartId(OwnerPartId);
            byte OwnerPartDisplayMode = 0;
            argSerializer.Import_Byte(ref OwnerPartDisplayMode, "OwnerPartDisplayMode");
            graphicalObject.SetOwnerPartDisplayMode(OwnerPartDisplayMode);
            byte SelectionMemory = 0;
            argSerializer.Import_Byte(ref SelectionMemory, "SelectionMemory");
            graphicalObject.SetSelectionMemoryFlags(SelectionMemory);
            int UnionIndex = 0;
            argSerializer.Import_LongInt(ref UnionIndex, "UnionIndex");
            graphicalObject.SetUnionIndex(UnionIndex);
            // A missing GraphicallyLocked key loads as false.
            bool GraphicallyLocked = false;
            argSerializer.Import_Boolean(ref GraphicallyLocked, "GraphicallyLocked");
            graphicalObject.SetGraphicallyLocked(GraphicallyLocked);
        }

        /// <summary>
        /// The whole line-style value goes into LineStyleExt as a byte the serializer writes as
        /// ASCII only, next to the plain LineStyle byte ExportPolygon writes.
        /// </summary>
        private void ExportLineStyleExt(RT_SchDataModel.ISchDataSerializer argSerializer, Rt_Schematic.TLineStyle argLineStyle) => argSerializer.Export_ASCIIOnlyByte((byte)argLineStyle, "LineStyleExt");

        /// <summary>
        /// Raises the line style to the LineStyleExt value only when that value is larger. Example:
        /// LineStyle 1 with LineStyleExt 3 gives style 3; with LineStyleExt missing the local stays
        /// 0, which is not larger, so style 1 is kept.
        /// </summary>
        private void ImportLineStyleExt(RT_SchDataModel.ISchDataSerializer argSerializer, ref Rt_Schematic.TLineStyle argLineStyle)
        {
            byte LineStyleExt = 0;
            argSerializer.Import_ASCIIOnlyByte(ref LineStyleExt, "LineStyleExt");
            if (LineStyleExt <= (byte)argLineStyle)
                return;
            argLineStyle = (Rt_Schematic.TLineStyle)LineStyleExt;
        }

        /// <summary>
        /// Writes the fields shared by sheet and harness entries after the graphical ones. The side
        /// and the distance from the top place the entry on its container's edge.
        /// </summary>
        private void ExportBasicEntryObject(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            this.ExportGraphicalObject(argSerializer, argObject);
            Interfaces.Objects.ISchDataBasicEntry basicEntryObject = argObject as Interfaces.Objects.ISchDataBasicEntry;
            if (basicEntryObject == null)
                return;
            argSerializer.Export_LeftRightSide(basicEntryObject.GetSide(), "Side");
            argSerializer.ExportDistanceFromTop(basicEntryObject.GetDistanceFromTop(), "DistanceFromTop");
            argSerializer.Export_Color(basicEntryObject.GetColor(), "Color");
            argSerializer.Export_Color(basicEntryObject.GetAreaColor(), "AreaColor");
            argSerializer.Export_Color(basicEntryObject.GetTextColor(), "TextColor");
            argSerializer.Export_FontID(basicEntryObject.GetTextFontID(), "TextFontID");
            // The text style is stored as a string through BusTextStyleToString; the import
            // converts it back with StringToBusTextStyle and passes the current style as the
            // fallback.
            argSerializer.Export_DynamicString(SchDataUtils.BusTextStyleToString(basicEntryObject.GetTextStyle()), "TextStyle");
            argSerializer.Export_DynamicString(basicEntryObject.GetName(), "Name");
            argSerializer.Export_DynamicString(basicEntryObject.GetHarnessType(), "HarnessType");
            argSerializer.Export_DynamicString(basicEntryObject.GetUniqueId(), "UniqueID");
        }

        /// <summary>
        /// Reads the entry fields after the graphical ones; nothing entry-specific is read when the
        /// object is not an ISchDataBasicEntry.
        /// </summary>
        private void ImportBasicEntryObject(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            this.ImportGraphicalObject(argSerializer, argObject);
            Interfaces.Objects.ISchDataBasicEntry basicEntryObject = argObject as Interfaces.Objects.ISchDataBasicEntry;
            if (basicEntryObject == null)
                return;
            // Defaults when a key is absent: left side, distance 0, colours 0.
            Rt_Schematic.TLeftRightSide Side = Rt_Schematic.TLeftRightSide.sdrsLeft;
            argSerializer.Import_LeftRightSide(ref Side, "Side");
            basicEntryObject.SetSide(Side);
            int DistanceFromTop = 0;
            argSerializer.ImportDistanceFromTop(ref DistanceFromTop, "DistanceFromTop");
            basicEntryObject.SetDistanceFromTop(DistanceFromTop);
            uint Color = 0u;
            argSerializer.Import_Color(ref Color, "Color");
            basicEntryObject.SetColor(Color);
            uint AreaColor = 0u;
            argSerializer.Import_Color(ref AreaColor, "AreaColor");
            basicEntryObject.SetAreaColor(AreaColor);
            uint TextColor = 0u;
            argSerializer.Import_Color(ref TextColor, "TextColor");
            basicEntryObject.SetTextColor(TextColor);
            // The text font falls back to id 1 and the name to "0", both fixed values rather than
            // the entry's current ones.
            int TextFontID = 1;
            argSerializer.Import_FontID(ref TextFontID, "TextFontID");
            basicEntryObject.SetTextFontID(TextFontID);
            string TextStyle = string.Empty;
            argSerializer.Import_DynamicString(ref TextStyle, "TextStyle");
            // An empty or unknown TextStyle string keeps the entry's current style through the
            // fallback argument.
            basicEntryObject.SetTextStyle(SchDataUtils.StringToBusTextStyle(TextStyle, basicEntryObject.GetTextStyle()));
            string Name = "0";
            argSerializer.Import_DynamicString(ref Name, "Name");
            basicEntryObject.SetName(Name);
            string HarnessType = string.Empty;
            argSerializer.Import_DynamicString(ref HarnessType, "HarnessType");
            basicEntryObject.SetHarnessType(HarnessType);
            string UniqueID = string.Empty;
            argSerializer.Import_DynamicString(ref UniqueID, "UniqueID");
            basicEntryObject.SetUniqueId(UniqueID);
        }

        /// <summary>
        /// Writes the rectangle shared by sheet symbols and harness connectors: top-left location,
        /// X and Y size, border width and the two colours.
        /// </summary>
        private void ExportRectangularEntryContainer(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            this.ExportGraphicalObject(argSerializer, argObject);
            Interfaces.Objects.ISchDataRectangularEntryContainer entryContainer = argObject as Interfaces.Objects.ISchDataRectangularEntryContainer;
            if (entryContainer == null)
                return;
            argSerializer.Export_Coord(entryContainer.GetLocation().X, "Location.X");
            argSerializer.Export_Coord(entryContainer.GetLocation().Y, "Location.Y");
            argSerializer.Export_Coord(entryContainer.GetXSize(), "XSize");
            argSerializer.Export_Coord(entryContainer.GetYSize(), "YSize");
            argSerializer.Export_Size(entryContainer.GetLineWidth(), "LineWidth");
            argSerializer.Export_Color(entryContainer.GetColor(), "Color");
            argSerializer.Export_Color(entryContainer.GetAreaColor(), "AreaColor");
        }

        /// <summary>
        /// Reads the rectangle; without keys a container becomes 80 by 50 at the origin with an
        /// extra-small border.
        /// </summary>
        private void ImportRectangularEntryContainer(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            this.ImportGraphicalObject(argSerializer, argObject);
            Interfaces.Objects.ISchDataRectangularEntryContainer entryContainer = argObject as Interfaces.Objects.ISchDataRectangularEntryContainer;
            if (entryContainer == null)
                return;
            rt_basic.TLocation Location;
            Location.X = 0;
            Location.Y = 0;
            argSerializer.Import_Coord(ref Location.X, "Location.X");
            argSerializer.Import_Coord(ref Location.Y, "Location.Y");
            entryContainer.SetLocation(Location);
            int XSize = 80;
            argSerializer.Import_Coord(ref XSize, "XSize");
            entryContainer.SetXSize(XSize);
            int YSize = 50;
            argSerializer.Import_Coord(ref YSize, "YSize");
            entryContainer.SetYSize(YSize);
            Rt_Schematic.TSize LineWidth = Rt_Schematic.TSize.sizXSmall;
            argSerializer.Import_Size(ref LineWidth, "LineWidth");
            entryContainer.SetLineWidth(LineWidth);
            uint Color = 0u;
            argSerializer.Import_Color(ref Color, "Color");
            entryContainer.SetColor(Color);
            uint AreaColor = 0u;
            argSerializer.Import_Color(ref AreaColor, "AreaColor");
            entryContainer.SetAreaColor(AreaColor);
        }

        /// <summary>
        /// Splits an old library name of the form "library.DBLIB/table". Example:
        /// "Parts.DBLIB/Resistors" finds the marker at index 5, gives the library "Parts.DBLIB"
        /// (the first 5 + 5 + 1 = 11 characters) and the table "Resistors" (everything after index
        /// 12). Without the marker, or for null or empty input, it returns false with the name
        /// unchanged and an empty table.
        /// </summary>
        private bool TryParseOldDBLibraryName(
          string libraryName,
          out string databaseLibraryName,
          out string databaseTableName)
        {
            string OLD_DBLIB_IDENTIFICATOR = ".DBLIB/";
            databaseLibraryName = libraryName;
            databaseTableName = String.Empty;
            if (string.IsNullOrEmpty(libraryName))
                return false;
            // The marker is matched without regard to case, so ".dblib/" splits as well.
            int indexOf = libraryName.IndexOf(".DBLIB/", StringComparison.OrdinalIgnoreCase);
            if (indexOf == -1)
                return false;
            // The library part keeps the ".DBLIB" suffix and drops only the slash; the table part
            // is everything after the slash.
            databaseLibraryName = libraryName.Substring(0, indexOf + "DBLIB".Length + 1);
            databaseTableName = libraryName.Substring(indexOf + OLD_DBLIB_IDENTIFICATOR.Length, libraryName.Length - indexOf - OLD_DBLIB_IDENTIFICATOR.Length);
            return true;
        }

        /// <summary>
        /// Builds the font table for one document. The shared font manager's save flags are
        /// cleared, the document marks the font entries it uses, and the translator table for
        /// export is set up, all before the table is written; the steps must run in this order
        /// within one export.
        /// </summary>
        private void ExportStyleAndFontTable(
          RT_SchDataModel.ISchDataSerializer argSerializer,
          Interfaces.Objects.ISchDataDocument argDocument)
        {
            Melnotro.Sch.DataModel.FontManager.SchDataFontManager fontManagerInstance = Melnotro.Sch.DataModel.FontManager.SchDataFontManager.Instance;
            fontManagerInstance.ResetSaveFlags();
            argDocument.MarkFontEntryInFontTable();
            fontManagerInstance.SetupTranslatorTableForExportToFile();
            this.ExportFontTable(argSerializer);
        }

        /// <summary>
        /// Reads the font table and returns the translator that ImportDocument hands to the
        /// serializer.
        /// </summary>
        private Melnotro.Sch.DataModel.FontManager.FontIdTranslator ImportStyleAndFontTable(
          RT_SchDataModel.ISchDataSerializer argSerializer)
        {
            return this.ImportFontTable(argSerializer);
        }

        private bool? pinFunctionFeatureEnabled;

        /// <summary>
        /// Every kind without an entry of its own: components, pins, ports, sheet and harness
        /// entries, sheet symbols and harness connectors, labels (net labels, power ports,
        /// parameters), polygons and wires, lines, and the graphical-object fields of anything else.
        /// </summary>
        protected override void ExportObject(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            // The first matching case wins, so an object that implements more than one of these
            // types is written by the earlier case. ImportObject uses the same order, so both
            // sides pick the same record.
            switch (argObject)
            {
                case Interfaces.Objects.ISchDataComponent component:
                    this.ExportComponent(argSerializer, component);
                    break;
                case Interfaces.Objects.ISchDataPin pin:
                    this.ExportPin(argSerializer, pin);
                    break;
                // Ports are matched by the concrete Objects.SchDataPort class, not by an
                // interface.
                case Objects.SchDataPort port:
                    this.ExportPort(argSerializer, port);
                    break;
                case Interfaces.Objects.ISchDataBasicEntry _:
                    this.ExportEntry(argSerializer, argObject);
                    break;
                case Interfaces.Objects.ISchDataRectangularEntryContainer _:
                    this.ExportEntryContainer(argSerializer, argObject);
                    break;
                case Interfaces.Objects.ISchDataLabel label:
                    this.ExportLabel(argSerializer, label);
                    break;
                case Interfaces.Objects.ISchDataPolygon polygon:
                    this.ExportPolygon(argSerializer, polygon);
                    break;
                case Interfaces.Objects.ISchDataLine line:
                    this.ExportLine(argSerializer, line);
                    break;
                // Any other object gets only the data-object and graphical-object fields.
                default:
                    this.ExportGraphicalObject(argSerializer, argObject);
                    break;
            }
        }

        protected override void ImportObject(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            // Same cases in the same order as ExportObject, so a given object is read with the
            // record it was written with.
            switch (argObject)
            {
                case Interfaces.Objects.ISchDataComponent component:
                    this.ImportComponent(argSerializer, component);
                    break;
                case Interfaces.Objects.ISchDataPin pin:
                    this.ImportPin(argSerializer, pin);
                    break;
                case Objects.SchDataPort port:
                    this.ImportPort(argSerializer, port);
                    break;
                case Interfaces.Objects.ISchDataBasicEntry _:
                    this.ImportEntry(argSerializer, argObject);
                    break;
                case Interfaces.Objects.ISchDataRectangularEntryContainer _:
                    this.ImportEntryContainer(argSerializer, argObject);
                    break;
                case Interfaces.Objects.ISchDataLabel label:
                    this.ImportLabel(argSerializer, label);
                    break;
                case Interfaces.Objects.ISchDataPolygon polygon:
                    this.ImportPolygon(argSerializer, polygon);
                    break;
                case Interfaces.Objects.ISchDataLine line:
                    this.ImportLine(argSerializer, line);
                    break;
                default:
                    this.ImportGraphicalObject(argSerializer, argObject);
                    break;
            }
        }

        /// <summary>
        /// Writes what ImportDocument reads, in the same order: the font table first, then the
        /// settings. ReferenceZonesOn is stored negated, as the import reads it.
        /// </summary>
        private void ExportDocument(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            Interfaces.Objects.ISchDataDocument document = argObject as Interfaces.Objects.ISchDataDocument;
            if (document == null)
                return;
            // The font table goes first; ImportDocument reads it before any setting so that its
            // translator is in place for later font ids.
            this.ExportStyleAndFontTable(argSerializer, document);
            argSerializer.Export_Boolean(true, "UseMBCS");
            // IsBOC is taken from the serializer, not the document.
            argSerializer.Export_Boolean(argSerializer.GetIsBOC(), "IsBOC");
            argSerializer.Export_Boolean(document.GetHotSpotGridOn(), "HotSpotGridOn");
            argSerializer.Export_Coord(document.GetHotSpotGridSize(), "HotSpotGridSize");
            argSerializer.Export_Byte((byte)document.GetSheetStyle(), "SheetStyle");
            argSerializer.Export_FontID(document.GetSystemFont(), "SystemFont");
            argSerializer.Export_SheetDocumentBorderStyle(document.GetDocumentBorderStyle(), "DocumentBorderStyle");
            argSerializer.Export_SheetOrientation(document.GetWorkspaceOrientation(), "WorkspaceOrientation");
            argSerializer.Export_Boolean(document.GetBorderOn(), "BorderOn");
            argSerializer.Export_Boolean(document.GetTitleBlockOn(), "TitleBlockOn");
            argSerializer.Export_Color(document.GetColor(), "Color");
            argSerializer.Export_Color(document.GetAreaColor(), "AreaColor");
            argSerializer.Export_Boolean(document.GetSnapGridOn(), "SnapGridOn");
            argSerializer.Export_Coord(document.GetSnapGridSize(), "SnapGridSize");
            argSerializer.Export_Boolean(document.GetVisibleGridOn(), "VisibleGridOn");
            argSerializer.Export_Coord(document.GetVisibleGridSize(), "VisibleGridSize");
            argSerializer.Export_Coord(document.GetCustomX(), "CustomX");
            argSerializer.Export_Coord(document.GetCustomY(), "CustomY");
            argSerializer.Export_Boolean(document.GetUseCustomSheet(), "UseCustomSheet");
            argSerializer.Export_Boolean(document.GetShowHiddenPins(), "ShowHiddenPins");
            argSerializer.Export_Boolean(!document.GetReferenceZonesOn(), "ReferenceZonesOn");
            argSerializer.Export_LongInt(document.GetCustomXZones(), "CustomXZones");
            argSerializer.Export_LongInt(document.GetCustomYZones(), "CustomYZones");
            argSerializer.Export_Coord(document.GetCustomMarginWidth(), "CustomMarginWidth");
            argSerializer.Export_Boolean(document.GetShowTemplateGraphics(), "ShowTemplateGraphics");
            // Display_Unit and ReferenceZoneStyle are written as plain LongInt values of their
            // enums; the import reads them back through dedicated importers.
            argSerializer.Export_LongInt((int)document.GetDisplayUnit(), "Display_Unit");
            argSerializer.Export_LongInt((int)document.GetReferenceZoneStyle(), "ReferenceZoneStyle");
            argSerializer.Export_DynamicString(document.GetReleaseVaultGUID(), "ReleaseVaultGUID");
            argSerializer.Export_DynamicString(document.GetReleaseItemGUID(), "ReleaseItemGUID");
            argSerializer.Export_DynamicString(document.GetItemRevisionGUID(), "ItemRevisionGUID");
            argSerializer.Export_String(document.GetTemplateFileName(), "TemplateFileName");
            argSerializer.Export_String(document.GetTemplateVaultGUID(), "TemplateVaultGUID");
            argSerializer.Export_String(document.GetTemplateItemGUID(), "TemplateItemGUID");
            argSerializer.Export_String(document.GetTemplateRevisionGUID(), "TemplateRevisionGUID");
            argSerializer.Export_String(document.GetTemplateVaultHRID(), "TemplateVaultHRID");
            argSerializer.Export_String(document.GetTemplateRevisionHRID(), "TemplateRevisionHRID");
            argSerializer.Export_String(document.GetPropsVaultGUID(), "PropsVaultGUID");
            argSerializer.Export_String(document.GetPropsRevisionGUID(), "PropsRevisionGUID");
            argSerializer.Export_DynamicString(document.GetFileVersionInfo(), "FileVersionInfo");
        }

        /// <summary>
        /// A component is placed by its location; its pins are objects of their own that name it
        /// as owner, and so are its designator and comment, which become its fields again when they
        /// are read. The aliases are stored as AliasCount, then Alias0, Alias1..., a named display
        /// mode as DisplayModeName and its number. An old "library.DBLIB/table" library name is
        /// split into the library and the table when no table is stored.
        /// </summary>
        private void ExportComponent(RT_SchDataModel.ISchDataSerializer argSerializer, Interfaces.Objects.ISchDataGraphicalObject argObject)
        {
            // The graphical fields and the location are written for any graphical object; the
            // colour, library, display mode, alias and id keys follow only for an
            // Objects.SchDataComponent.
            this.ExportGraphicalObject(argSerializer, argObject);
            argSerializer.Export_Coord(argObject.GetLocation().X, "Location.X");
            argSerializer.Export_Coord(argObject.GetLocation().Y, "Location.Y");
            Objects.SchDataComponent component = argObject as Objects.SchDataComponent;
            if (component == null)
                return;
            argSerializer.Export_Color(component.GetColor(), "Color");
            argSerializer.Export_Color(component.GetAreaColor(), "AreaColor");
            argSerializer.Export_DynamicString(component.GetLibReference(), "LibReference");
            argSerializer.Export_DynamicString(component.GetComponentDescription(), "ComponentDescription");
            argSerializer.Export_LongInt(component.GetPartCount(), "PartCount");
            argSerializer.Export_LongInt(component.GetCurrentPartID(), "CurrentPartId");
            argSerializer.Export_Byte(component.GetDisplayModeCount(), "DisplayModeCount");
            argSerializer.Export_Byte(component.GetDisplayMode(), "DisplayMode");
            // Display mode names are written only for modes that have a custom name, each under
            // its index. Example: with three modes and a name only for mode 1, only
            // DisplayModeName1 is written.
            for (int mode = 0; mode < component.GetDisplayModeCount(); mode++)
            {
                string modeName = component.GetCustomDisplayModeName((byte)mode);
                if (modeName != null)
                    argSerializer.Export_DynamicString(modeName, "DisplayModeName" + mode);
            }
            argSerializer.Export_RotationBy90(component.GetOrientation(), "Orientation");
            argSerializer.Export_Boolean(component.GetIsMirrored(), "IsMirrored");
            argSerializer.Export_Boolean(component.GetShowHiddenPins(), "ShowHiddenPins");
            argSerializer.Export_Boolean(component.GetShowHiddenFields(), "ShowHiddenFields");
            argSerializer.Export_Boolean(component.GetDisplayFieldNames(), "DisplayFieldNames");
            argSerializer.Export_Boolean(component.GetDesignatorLocked(), "DesignatorLocked");
            argSerializer.Export_Boolean(component.GetPartIdLocked(), "PartIDLocked");
            argSerializer.Export_Boolean(component.GetPinsMoveable(), "PinsMoveable");
            argSerializer.Export_Boolean(component.GetOverideColors(), "OverideColors");
            argSerializer.Export_Color(component.GetPinColor(), "PinColor");
            argSerializer.Export_LongInt((int)component.GetComponentKind(), "ComponentKind");
            argSerializer.Export_DynamicString(component.GetDesignItemId(), "DesignItemId");
            argSerializer.Export_DynamicString(component.GetSourceLibraryName(), "SourceLibraryName");
            argSerializer.Export_DynamicString(component.GetLibraryPath(), "LibraryPath");
            argSerializer.Export_DynamicString(component.GetDatabaseTableName(), "DatabaseTableName");
            argSerializer.Export_Boolean(component.GetUseLibraryName(), "UseLibraryName");
            argSerializer.Export_Boolean(component.GetUseDBTableName(), "UseDBTableName");
            argSerializer.Export_DynamicString(component.GetVaultGUID(), "VaultGUID");
            argSerializer.Export_DynamicString(component.GetItemGUID(), "ItemGUID");
            argSerializer.Export_DynamicString(component.GetRevisionGUID(), "RevisionGUID");
            argSerializer.Export_DynamicString(component.GetSymbolVaultGUID(), "SymbolVaultGUID");
            argSerializer.Export_DynamicString(component.GetSymbolItemGUID(), "SymbolItemGUID");
            argSerializer.Export_DynamicString(component.GetSymbolRevisionGUID(), "SymbolRevisionGUID");
            argSerializer.Export_DynamicString(component.GetSymbolReference(), "SymbolReference");
            argSerializer.Export_DynamicString(component.GetGenericComponentTemplateGuid(), "GenericComponentTemplateGuid");
            argSerializer.Export_DynamicString(component.GetSheetPartFileName(), "SheetPartFileName");
            argSerializer.Export_DynamicString(component.GetTargetFileName(), "TargetFileName");
            // Aliases are written as AliasCount, then Alias0 to Alias(count - 1).
            RT_SchDataModel.ISchDataAliasList aliases = component.GetAliasList();
            argSerializer.Export_LongInt(aliases.GetCount(), "AliasCount");
            for (int i = 0; i < aliases.GetCount(); i++)
                argSerializer.Export_DynamicString(aliases.GetValue(i), "Alias" + i);
            argSerializer.Export_DynamicString(component.GetUniqueId(), "UniqueID");
        }

        /// <summary>
        /// Reads a component. After the fixed graphical and location keys, each value falls back to
        /// the component's current value, which the Read helpers take as their starting argument.
        /// </summary>
        private void ImportComponent(RT_SchDataModel.ISchDataSerializer argSerializer, Interfaces.Objects.ISchDataGraphicalObject argObject)
        {
            this.ImportGraphicalObject(argSerializer, argObject);
            this.ImportLocation(argSerializer, argObject);
            Objects.SchDataComponent component = argObject as Objects.SchDataComponent;
            if (component == null)
                return;
            component.SetColor(ReadColor(argSerializer, "Color", component.GetColor()));
            component.SetAreaColor(ReadColor(argSerializer, "AreaColor", component.GetAreaColor()));
            component.SetLibReference(ReadString(argSerializer, "LibReference", component.GetLibReference()));
            component.SetComponentDescription(ReadString(argSerializer, "ComponentDescription", component.GetComponentDescription()));
            component.SetPartCount(ReadLongInt(argSerializer, "PartCount", component.GetPartCount()));
            component.SetCurrentPartID(ReadLongInt(argSerializer, "CurrentPartId", component.GetCurrentPartID()));
            // DisplayModeCount is read before the name loop because it bounds that loop. Example:
            // a count of 3 tries DisplayModeName0, 1 and 2.
            byte DisplayModeCount = component.GetDisplayModeCount();
            argSerializer.Import_Byte(ref DisplayModeCount, "DisplayModeCount");
            component.SetDisplayModeCount(DisplayModeCount);
            byte DisplayMode = component.GetDisplayMode();
            argSerializer.Import_Byte(ref DisplayMode, "DisplayMode");
            component.SetDisplayMode(DisplayMode);
            for (int mode = 0; mode < DisplayModeCount; mode++)
            {
                // modeName starts null for each index, and a name is applied only when
                // Import_DynamicString reports that the key was found, so modes without a stored
                // name keep their current name.
                string modeName = null;
                if (argSerializer.Import_DynamicString(ref modeName, "DisplayModeName" + mode))
                    component.SetCustomDisplayModeName((byte)mode, modeName);
            }
            component.SetOrientation(ReadRotation(argSerializer, "Orientation", component.GetOrientation()));
            component.SetIsMirrored(ReadBoolean(argSerializer, "IsMirrored", component.GetIsMirrored()));
            component.SetShowHiddenPins(ReadBoolean(argSerializer, "ShowHiddenPins", component.GetShowHiddenPins()));
            component.SetShowHiddenFields(ReadBoolean(argSerializer, "ShowHiddenFields", component.GetShowHiddenFields()));
            component.SetDisplayFieldNames(ReadBoolean(argSerializer, "DisplayFieldNames", component.GetDisplayFieldNames()));
            component.SetDesignatorLocked(ReadBoolean(argSerializer, "DesignatorLocked", component.GetDesignatorLocked()));
            component.SetPartIdLocked(ReadBoolean(argSerializer, "PartIDLocked", component.GetPartIdLocked()));
            component.SetPinsMoveable(ReadBoolean(argSerializer, "PinsMoveable", component.GetPinsMoveable()));
            component.SetOverideColors(ReadBoolean(argSerializer, "OverideColors", component.GetOverideColors()));
            component.SetPinColor(ReadColor(argSerializer, "PinColor", component.GetPinColor()));
            // ComponentKind travels as a LongInt and is cast back to TComponentKind.
            component.SetComponentKind((RT_Workspace.TComponentKind)ReadLongInt(argSerializer, "ComponentKind", (int)component.GetComponentKind()));
            component.SetDesignItemId(ReadString(argSerializer, "DesignItemId", component.GetDesignItemId()));
            component.SetSourceLibraryName(ReadString(argSerializer, "SourceLibraryName", component.GetSourceLibraryName()));
            component.SetLibraryPath(ReadString(argSerializer, "LibraryPath", component.GetLibraryPath()));
            component.SetDatabaseTableName(ReadString(argSerializer, "DatabaseTableName", component.GetDatabaseTableName()));
            // An old "library.DBLIB/table" name is split only when the file gave no table name.
            // Example: SourceLibraryName "Parts.DBLIB/Resistors" with an empty DatabaseTableName
            // becomes library "Parts.DBLIB" and table "Resistors". A file that stores a table
            // keeps its library name as read.
            if (component.GetDatabaseTableName().Length == 0 && this.TryParseOldDBLibraryName(component.GetSourceLibraryName(), out string databaseLibraryName, out string databaseTableName))
            {
                component.SetSourceLibraryName(databaseLibraryName);
                component.SetDatabaseTableName(databaseTableName);
            }
            component.SetUseLibraryName(ReadBoolean(argSerializer, "UseLibraryName", component.GetUseLibraryName()));
            component.SetUseDBTableName(ReadBoolean(argSerializer, "UseDBTableName", component.GetUseDBTableName()));
            component.SetVaultGUID(ReadString(argSerializer, "VaultGUID", component.GetVaultGUID()));
            component.SetItemGUID(ReadString(argSerializer, "ItemGUID", component.GetItemGUID()));
            component.SetRevisionGUID(ReadString(argSerializer, "RevisionGUID", component.GetRevisionGUID()));
            component.SetSymbolVaultGUID(ReadString(argSerializer, "SymbolVaultGUID", component.GetSymbolVaultGUID()));
            component.SetSymbolItemGUID(ReadString(argSerializer, "SymbolItemGUID", component.GetSymbolItemGUID()));
            component.SetSymbolRevisionGUID(ReadString(argSerializer, "SymbolRevisionGUID", component.GetSymbolRevisionGUID()));
            component.SetSymbolReference(ReadString(argSerializer, "SymbolReference", component.GetSymbolReference()));
            component.SetGenericComponentTemplateGuid(ReadString(argSerializer, "GenericComponentTemplateGuid", component.GetGenericComponentTemplateGuid()));
            component.SetSheetPartFileName(ReadString(argSerializer, "SheetPartFileName", component.GetSheetPartFileName()));
            component.SetTargetFileName(ReadString(argSerializer, "TargetFileName", component.GetTargetFileName()));
            // A missing AliasCount reads as 0, so no alias keys are read. Each alias is appended
            // to the component's list with an empty string as fallback.
            int AliasCount = ReadLongInt(argSerializer, "AliasCount", 0);
            for (int i = 0; i < AliasCount; i++)
                component.GetAliasList().Add(ReadString(argSerializer, "Alias" + i, string.Empty));
            // The id is applied through UpdateUniqueId, with the current id as fallback when the
            // key is absent.
            component.UpdateUniqueId(ReadString(argSerializer, "UniqueID", component.GetUniqueId()));
        }

        /// <summary>
        /// The keys are the pin's field names; the swap ids and the propagation delay take the names
        /// the library's pin data gives them. The alternate functions are written only while
        /// custom names for multifunctional pins are on.
        /// </summary>
        private void ExportPin(RT_SchDataModel.ISchDataSerializer argSerializer, Interfaces.Objects.ISchDataGraphicalObject argObject)
        {
            // As with components, the graphical fields and location are written for any graphical
            // object and the pin keys only for an Objects.SchDataPin.
            this.ExportGraphicalObject(argSerializer, argObject);
            argSerializer.Export_Coord(argObject.GetLocation().X, "Location.X");
            argSerializer.Export_Coord(argObject.GetLocation().Y, "Location.Y");
            Objects.SchDataPin pin = argObject as Objects.SchDataPin;
            if (pin == null)
                return;
            argSerializer.Export_Color(pin.GetColor(), "Color");
            argSerializer.Export_DynamicString(pin.GetName(), "Name");
            argSerializer.Export_DynamicString(pin.GetDesignator(), "Designator");
            argSerializer.Export_DynamicString(pin.GetDescription(), "Description");
            argSerializer.Export_DynamicString(pin.GetDefaultValue(), "DefaultValue");
            argSerializer.Export_DynamicString(pin.GetHiddenNetName(), "HiddenNetName");
            argSerializer.Export_RotationBy90(pin.GetOrientation(), "Orientation");
            argSerializer.Export_Coord(pin.GetPinLength(), "PinLength");
            argSerializer.Export_Coord(pin.GetPinPackageLength(), "PinPackageLength");
            argSerializer.Export_LongInt((int)pin.GetElectrical(), "Electrical");
            argSerializer.Export_LongInt((int)pin.GetFormalType(), "FormalType");
            argSerializer.Export_Boolean(pin.GetIsHidden(), "IsHidden");
            argSerializer.Export_Boolean(pin.GetShowName(), "ShowName");
            argSerializer.Export_Boolean(pin.GetShowDesignator(), "ShowDesignator");
            argSerializer.Export_LongInt((int)pin.GetSymbolInner(), "SymbolInner");
            argSerializer.Export_LongInt((int)pin.GetSymbolOuter(), "SymbolOuter");
            argSerializer.Export_LongInt((int)pin.GetSymbolInnerEdge(), "SymbolInnerEdge");
            argSerializer.Export_LongInt((int)pin.GetSymbolOuterEdge(), "SymbolOuterEdge");
            argSerializer.Export_Size(pin.GetSymbolLineWidth(), "SymbolLineWidth");
            // The three swap ids use the keys SwapId, SwapIDPart and PairSwapID, which differ from
            // the getter names; ImportPin reads the same keys.
            argSerializer.Export_DynamicString(pin.GetSwapIdPin(), "SwapId");
            argSerializer.Export_DynamicString(pin.GetSwapIdPartAndPartPin(), "SwapIDPart");
            argSerializer.Export_DynamicString(pin.GetSwapIdPair(), "PairSwapID");
            argSerializer.Export_LongInt((int)pin.GetNamePositionMode(), "NamePositionMode");
            argSerializer.Export_LongInt((int)pin.GetNameCustomRotationAnchor(), "NamePosition.RotationAnchor");
            argSerializer.Export_RotationBy90(pin.GetNameCustomRotationRelative(), "NamePosition.RotationRelative");
            argSerializer.Export_Coord(pin.GetNameCustomPositionMargin(), "NamePosition.Margin");
            argSerializer.Export_Coord(pin.GetNameCustomPositionVerticalMargin(), "NamePosition.VerticalMargin");
            argSerializer.Export_LongInt((int)pin.GetNameFontMode(), "NameFontMode");
            argSerializer.Export_FontID(pin.GetNameCustomFontID(), "NameFont.FontID");
            argSerializer.Export_Color(pin.GetNameCustomColor(), "NameFont.Color");
            argSerializer.Export_LongInt((int)pin.GetDesignatorPositionMode(), "DesignatorPositionMode");
            argSerializer.Export_LongInt((int)pin.GetDesignatorCustomRotationAnchor(), "DesignatorPosition.RotationAnchor");
            argSerializer.Export_RotationBy90(pin.GetDesignatorCustomRotationRelative(), "DesignatorPosition.RotationRelative");
            argSerializer.Export_Coord(pin.GetDesignatorCustomPositionMargin(), "DesignatorPosition.Margin");
            argSerializer.Export_Coord(pin.GetDesignatorCustomPositionVerticalMargin(), "DesignatorPosition.VerticalMargin");
            argSerializer.Export_LongInt((int)pin.GetDesignatorFontMode(), "DesignatorFontMode");
            argSerializer.Export_FontID(pin.GetDesignatorCustomFontID(), "DesignatorFont.FontID");
            argSerializer.Export_Color(pin.GetDesignatorCustomColor(), "DesignatorFont.Color");
            // The propagation delay is stored as a string through StrUtils.DelayToString, not as a
            // number.
            argSerializer.Export_DynamicString(Serialization.Types.StrUtils.DelayToString(pin.GetPropagationDelay()), "PinPropagationDelay");
            argSerializer.Export_Boolean(pin.GetHidePinNameAsFunction(), "HidePinNameAsFunction");
            // The two alternate-function lists are written only while
            // IsCustomNamesForMultifunctionalPinsEnabled is true, each as a count key followed by
            // its entries.
            if (this.IsCustomNamesForMultifunctionalPinsEnabled())
            {
                this.ExportAlternatePinFunctions(pin.GetSelectedFunctions(), argSerializer, "PinSelectedFunctionsCount", "PinSelectedFunction");
                this.ExportAlternatePinFunctions(pin.GetDefinedFunctions(), argSerializer, "PinDefinedFunctionsCount", "PinDefinedFunction");
            }
            argSerializer.Export_DynamicString(pin.GetUniqueId(), "UniqueID");
        }

        /// <summary>
        /// Reads a pin with the current value of each field as fallback; the pin keys are read only
        /// for an Objects.SchDataPin.
        /// </summary>
        private void ImportPin(RT_SchDataModel.ISchDataSerializer argSerializer, Interfaces.Objects.ISchDataGraphicalObject argObject)
        {
            this.ImportGraphicalObject(argSerializer, argObject);
            this.ImportLocation(argSerializer, argObject);
            Objects.SchDataPin pin = argObject as Objects.SchDataPin;
            if (pin == null)
                return;
            pin.SetColor(ReadColor(argSerializer, "Color", pin.GetColor()));
            pin.SetName(ReadString(argSerializer, "Name", pin.GetName()));
            pin.SetDesignator(ReadString(argSerializer, "Designator", pin.GetDesignator()));
            pin.SetDescription(ReadString(argSerializer, "Description", pin.GetDescription()));
            pin.SetDefaultValue(ReadString(argSerializer, "DefaultValue", pin.GetDefaultValue()));
            pin.SetHiddenNetName(ReadString(argSerializer, "HiddenNetName", pin.GetHiddenNetName()));
            pin.SetOrientation(ReadRotation(argSerializer, "Orientation", pin.GetOrientation()));
            pin.SetPinLength(ReadCoord(argSerializer, "PinLength", pin.GetPinLength()));
            pin.SetPinPackageLength(ReadCoord(argSerializer, "PinPackageLength", pin.GetPinPackageLength()));
            pin.SetElectrical((Rt_Schematic.TPinElectrical)ReadLongInt(argSerializer, "Electrical", (int)pin.GetElectrical()));
            pin.SetFormalType((Rt_Schematic.TStdLogicState)ReadLongInt(argSerializer, "FormalType", (int)pin.GetFormalType()));
            pin.SetIsHidden(ReadBoolean(argSerializer, "IsHidden", pin.GetIsHidden()));
            pin.SetShowName(ReadBoolean(argSerializer, "ShowName", pin.GetShowName()));
            pin.SetShowDesignator(ReadBoolean(argSerializer, "ShowDesignator", pin.GetShowDesignator()));
            pin.SetSymbolInner((Rt_Schematic.TIeeeSymbol)ReadLongInt(argSerializer, "SymbolInner", (int)pin.GetSymbolInner()));
            pin.SetSymbolOuter((Rt_Schematic.TIeeeSymbol)ReadLongInt(argSerializer, "SymbolOuter", (int)pin.GetSymbolOuter()));
            pin.SetSymbolInnerEdge((Rt_Schematic.TIeeeSymbol)ReadLongInt(argSerializer, "SymbolInnerEdge", (int)pin.GetSymbolInnerEdge()));
            pin.SetSymbolOuterEdge((Rt_Schematic.TIeeeSymbol)ReadLongInt(argSerializer, "SymbolOuterEdge", (int)pin.GetSymbolOuterEdge()));
            // There is no Read helper for sizes, so the symbol line width goes through Import_Size
            // directly, starting at the pin's current width.
            Rt_Schematic.TSize SymbolLineWidth = pin.GetSymbolLineWidth();
            argSerializer.Import_Size(ref SymbolLineWidth, "SymbolLineWidth");
            pin.SetSymbolLineWidth(SymbolLineWidth);
            pin.SetSwapIdPin(ReadString(argSerializer, "SwapId", pin.GetSwapIdPin()));
            pin.SetSwapIdPartAndPartPin(ReadString(argSerializer, "SwapIDPart", pin.GetSwapIdPartAndPartPin()));
            pin.SetSwapIdPair(ReadString(argSerializer, "PairSwapID", pin.GetSwapIdPair()));
            pin.SetNamePositionMode((Rt_Schematic.TPinItemMode)ReadLongInt(argSerializer, "NamePositionMode", (int)pin.GetNamePositionMode()));
            pin.SetNameCustomRotationAnchor((Rt_Schematic.TPinTextRotationAnchor)ReadLongInt(argSerializer, "NamePosition.RotationAnchor", (int)pin.GetNameCustomRotationAnchor()));
            pin.SetNameCustomRotationRelative(ReadRotation(argSerializer, "NamePosition.RotationRelative", pin.GetNameCustomRotationRelative()));
            pin.SetNameCustomPositionMargin(ReadCoord(argSerializer, "NamePosition.Margin", pin.GetNameCustomPositionMargin()));
            pin.SetNameCustomPositionVerticalMargin(ReadCoord(argSerializer, "NamePosition.VerticalMargin", pin.GetNameCustomPositionVerticalMargin()));
            pin.SetNameFontMode((Rt_Schematic.TPinItemMode)ReadLongInt(argSerializer, "NameFontMode", (int)pin.GetNameFontMode()));
            pin.SetNameCustomFontID(ReadFontID(argSerializer, "NameFont.FontID", pin.GetNameCustomFontID()));
            pin.SetNameCustomColor(ReadColor(argSerializer, "NameFont.Color", pin.GetNameCustomColor()));
            pin.SetDesignatorPositionMode((Rt_Schematic.TPinItemMode)ReadLongInt(argSerializer, "DesignatorPositionMode", (int)pin.GetDesignatorPositionMode()));
            pin.SetDesignatorCustomRotationAnchor((Rt_Schematic.TPinTextRotationAnchor)ReadLongInt(argSerializer, "DesignatorPosition.RotationAnchor", (int)pin.GetDesignatorCustomRotationAnchor()));
            pin.SetDesignatorCustomRotationRelative(ReadRotation(argSerializer, "DesignatorPosition.RotationRelative", pin.GetDesignatorCustomRotationRelative()));
            pin.SetDesignatorCustomPositionMargin(ReadCoord(argSerializer, "DesignatorPosition.Margin", pin.GetDesignatorCustomPositionMargin()));
            pin.SetDesignatorCustomPositionVerticalMargin(ReadCoord(argSerializer, "DesignatorPosition.VerticalMargin", pin.GetDesignatorCustomPositionVerticalMargin()));
            pin.SetDesignatorFontMode((Rt_Schematic.TPinItemMode)ReadLongInt(argSerializer, "DesignatorFontMode", (int)pin.GetDesignatorFontMode()));
            pin.SetDesignatorCustomFontID(ReadFontID(argSerializer, "DesignatorFont.FontID", pin.GetDesignatorCustomFontID()));
            pin.SetDesignatorCustomColor(ReadColor(argSerializer, "DesignatorFont.Color", pin.GetDesignatorCustomColor()));
            // The delay string is parsed as a float in the invariant culture. A missing key leaves
            // the empty string, which does not parse, so the pin keeps its current delay.
            if (double.TryParse(ReadString(argSerializer, "PinPropagationDelay", string.Empty), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double PropagationDelay))
                pin.SetPropagationDelay(PropagationDelay);
            pin.SetHidePinNameAsFunction(ReadBoolean(argSerializer, "HidePinNameAsFunction", pin.GetHidePinNameAsFunction()));
            // The alternate-function lists are always attempted on import, even though the export
            // writes them only when the feature check passes.
            this.ImportAlternatePinFunctions(pin.GetSelectedFunctions(), argSerializer, "PinSelectedFunctionsCount", "PinSelectedFunction");
            this.ImportAlternatePinFunctions(pin.GetDefinedFunctions(), argSerializer, "PinDefinedFunctionsCount", "PinDefinedFunction");
            pin.UpdateUniqueId(ReadString(argSerializer, "UniqueID", pin.GetUniqueId()));
        }

        /// <summary>
        /// The keys are those a port is set from by parameters. A global port also stores its
        /// default cross-reference flag.
        /// </summary>
        private void ExportPort(RT_SchDataModel.ISchDataSerializer argSerializer, Objects.SchDataPort port)
        {
            // No type check is needed because the caller matched the concrete port class. Enums
            // are written as LongInt values, and the default cross-sheet flag is written after
            // UniqueID.
            this.ExportGraphicalObject(argSerializer, port);
            argSerializer.Export_Coord(port.GetLocation().X, "Location.X");
            argSerializer.Export_Coord(port.GetLocation().Y, "Location.Y");
            argSerializer.Export_Color(port.GetColor(), "Color");
            argSerializer.Export_Color(port.GetAreaColor(), "AreaColor");
            argSerializer.Export_DynamicString(port.GetName(), "Name");
            argSerializer.Export_DynamicString(port.GetHarnessType(), "HarnessType");
            argSerializer.Export_LongInt((int)port.GetStyle(), "Style");
            argSerializer.Export_LongInt((int)port.GetIOType(), "IOType");
            argSerializer.Export_LongInt((int)port.GetAlignment(), "Alignment");
            argSerializer.Export_Coord(port.GetWidth(), "Width");
            argSerializer.Export_Coord(port.GetHeight(), "Height");
            argSerializer.Export_Color(port.GetTextColor(), "TextColor");
            argSerializer.Export_FontID(port.GetFontID(), "FontID");
            argSerializer.Export_Size(port.GetBorderWidth(), "BorderWidth");
            argSerializer.Export_Boolean(port.GetAutoSize(), "AutoSize");
            argSerializer.Export_DynamicString(port.GetUniqueId(), "UniqueID");
            this.ExportDefaultCrossSheetHidden(port, argSerializer);
        }

        /// <summary>
        /// Reads a port with each value falling back to the port's current one; the location goes
        /// through ImportLocation.
        /// </summary>
        private void ImportPort(RT_SchDataModel.ISchDataSerializer argSerializer, Objects.SchDataPort port)
        {
            this.ImportGraphicalObject(argSerializer, port);
            this.ImportLocation(argSerializer, port);
            port.SetColor(ReadColor(argSerializer, "Color", port.GetColor()));
            port.SetAreaColor(ReadColor(argSerializer, "AreaColor", port.GetAreaColor()));
            port.SetName(ReadString(argSerializer, "Name", port.GetName()));
            port.SetHarnessType(ReadString(argSerializer, "HarnessType", port.GetHarnessType()));
            port.SetStyle((Rt_Schematic.TPortArrowStyle)ReadLongInt(argSerializer, "Style", (int)port.GetStyle()));
            port.SetIOType((Rt_Schematic.TPortIO)ReadLongInt(argSerializer, "IOType", (int)port.GetIOType()));
            port.SetAlignment((Rt_Schematic.THorizontalAlign)ReadLongInt(argSerializer, "Alignment", (int)port.GetAlignment()));
            port.SetWidth(ReadCoord(argSerializer, "Width", port.GetWidth()));
            port.SetHeight(ReadCoord(argSerializer, "Height", port.GetHeight()));
            port.SetTextColor(ReadColor(argSerializer, "TextColor", port.GetTextColor()));
            port.SetFontID(ReadFontID(argSerializer, "FontID", port.GetFontID()));
            // The border width uses Import_Size directly, starting at the current width.
            Rt_Schematic.TSize BorderWidth = port.GetBorderWidth();
            argSerializer.Import_Size(ref BorderWidth, "BorderWidth");
            port.SetBorderWidth(BorderWidth);
            port.SetAutoSize(ReadBoolean(argSerializer, "AutoSize", port.GetAutoSize()));
            port.UpdateUniqueId(ReadString(argSerializer, "UniqueID", port.GetUniqueId()));
            this.ImportDefaultCrossSheetHidden(port, argSerializer);
        }

        /// <summary>
        /// Sheet and harness entries: the entry fields, then a sheet entry's arrow, IO type and
        /// style, then a global entry's default cross-reference flag.
        /// </summary>
        private void ExportEntry(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            // The entry fields are written first, then a sheet entry's arrow, IO type and style as
            // LongInt values, then the default cross-sheet flag for any entry.
            this.ExportBasicEntryObject(argSerializer, argObject);
            if (argObject is Objects.SchDataSheetEntry sheetEntry)
            {
                argSerializer.Export_LongInt((int)sheetEntry.GetArrowKind(), "ArrowKind");
                argSerializer.Export_LongInt((int)sheetEntry.GetIOType(), "IOType");
                argSerializer.Export_LongInt((int)sheetEntry.GetStyle(), "Style");
            }
            this.ExportDefaultCrossSheetHidden(argObject, argSerializer);
        }

        /// <summary>
        /// Reads the keys in the same sequence as ExportEntry; the sheet-entry keys are read only
        /// for an Objects.SchDataSheetEntry.
        /// </summary>
        private void ImportEntry(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            this.ImportBasicEntryObject(argSerializer, argObject);
            if (argObject is Objects.SchDataSheetEntry sheetEntry)
            {
                sheetEntry.SetArrowKind((Rt_Schematic.TArrowKind)ReadLongInt(argSerializer, "ArrowKind", (int)sheetEntry.GetArrowKind()));
                sheetEntry.SetIOType((Rt_Schematic.TPortIO)ReadLongInt(argSerializer, "IOType", (int)sheetEntry.GetIOType()));
                sheetEntry.SetStyle((Rt_Schematic.TPortArrowStyle)ReadLongInt(argSerializer, "Style", (int)sheetEntry.GetStyle()));
            }
            this.ImportDefaultCrossSheetHidden(argObject, argSerializer);
        }

        /// <summary>
        /// Sheet symbols and harness connectors: the rectangle, then a sheet symbol's own fields. Its
        /// name and file name are objects of their own that name it as owner.
        /// </summary>
        private void ExportEntryContainer(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            // UniqueID is written for every container, sheet symbol or not, after the rectangle
            // and any sheet-symbol fields.
            this.ExportRectangularEntryContainer(argSerializer, argObject);
            if (argObject is Objects.SchDataSheetSymbol sheetSymbol)
            {
                argSerializer.Export_LongInt((int)sheetSymbol.GetSymbolType(), "SymbolType");
                argSerializer.Export_Boolean(sheetSymbol.GetIsSolid(), "IsSolid");
                argSerializer.Export_Boolean(sheetSymbol.GetShowHiddenFields(), "ShowHiddenFields");
                argSerializer.Export_DynamicString(sheetSymbol.GetDesignItemId(), "DesignItemId");
                argSerializer.Export_DynamicString(sheetSymbol.GetSourceLibraryName(), "SourceLibraryName");
                argSerializer.Export_DynamicString(sheetSymbol.GetVaultGUID(), "VaultGUID");
                argSerializer.Export_DynamicString(sheetSymbol.GetItemGUID(), "ItemGUID");
                argSerializer.Export_DynamicString(sheetSymbol.GetRevisionGUID(), "RevisionGUID");
            }
            argSerializer.Export_DynamicString(argObject.GetUniqueId(), "UniqueID");
        }

        private void ImportEntryContainer(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            // The sheet-symbol keys are read only for an Objects.SchDataSheetSymbol. UniqueID is
            // read for every container, but it is applied only when the object is an
            // Objects.SchDataObject.
            this.ImportRectangularEntryContainer(argSerializer, argObject);
            if (argObject is Objects.SchDataSheetSymbol sheetSymbol)
            {
                sheetSymbol.SetSymbolType((Rt_Schematic.TSheetSymbolType)ReadLongInt(argSerializer, "SymbolType", (int)sheetSymbol.GetSymbolType()));
                sheetSymbol.SetIsSolid(ReadBoolean(argSerializer, "IsSolid", sheetSymbol.GetIsSolid()));
                sheetSymbol.SetShowHiddenFields(ReadBoolean(argSerializer, "ShowHiddenFields", sheetSymbol.GetShowHiddenFields()));
                sheetSymbol.SetDesignItemId(ReadString(argSerializer, "DesignItemId", sheetSymbol.GetDesignItemId()));
                sheetSymbol.SetSourceLibraryName(ReadString(argSerializer, "SourceLibraryName", sheetSymbol.GetSourceLibraryName()));
                sheetSymbol.SetVaultGUID(ReadString(argSerializer, "VaultGUID", sheetSymbol.GetVaultGUID()));
                sheetSymbol.SetItemGUID(ReadString(argSerializer, "ItemGUID", sheetSymbol.GetItemGUID()));
                sheetSymbol.SetRevisionGUID(ReadString(argSerializer, "RevisionGUID", sheetSymbol.GetRevisionGUID()));
            }
            (argObject as Objects.SchDataObject)?.UpdateUniqueId(ReadString(argSerializer, "UniqueID", argObject.GetUniqueId()));
        }

        /// <summary>
        /// Labels and what is built on them: a complex text adds its visibility and anchors, a
        /// parameter (a designator or comment too) its name, kind and synchronisation, a power port
        /// its style, and a global one its default cross-reference flag.
        /// </summary>
        private void ExportLabel(RT_SchDataModel.ISchDataSerializer argSerializer, Interfaces.Objects.ISchDataLabel argObject)
        {
            // The graphical fields are written even when the object is not an
            // Objects.SchDataLabel; the label keys need the cast.
            this.ExportGraphicalObject(argSerializer, argObject);
            Objects.SchDataLabel label = argObject as Objects.SchDataLabel;
            if (label == null)
                return;
            argSerializer.Export_Coord(label.GetLocation().X, "Location.X");
            argSerializer.Export_Coord(label.GetLocation().Y, "Location.Y");
            argSerializer.Export_Color(label.GetColor(), "Color");
            argSerializer.Export_FontID(label.GetFontID(), "FontID");
            argSerializer.Export_RotationBy90(label.GetOrientation(), "Orientation");
            argSerializer.Export_LongInt((int)label.GetJustification(), "Justification");
            argSerializer.Export_DynamicString(label.GetText(), "Text");
            argSerializer.Export_Boolean(label.GetIsMirrored(), "IsMirrored");
            argSerializer.Export_DynamicString(label.GetUrl(), "Url");
            argSerializer.Export_Color(label.GetAreaColor(), "AreaColor");
            // The three subclass blocks are separate checks, so an object that is more than one of
            // these classes writes each matching block in turn. ImportLabel checks in the same
            // order.
            if (label is Objects.SchDataComplexText complexText)
            {
                argSerializer.Export_Boolean(complexText.GetIsHidden(), "IsHidden");
                argSerializer.Export_Boolean(complexText.GetAutoposition(), "Autoposition");
                argSerializer.Export_LongInt((int)complexText.GetTextHorzAnchor(), "TextHorzAnchor");
                argSerializer.Export_LongInt((int)complexText.GetTextVertAnchor(), "TextVertAnchor");
            }
            if (label is Objects.SchDataParameter parameter)
            {
                argSerializer.Export_DynamicString(parameter.GetName(), "Name");
                argSerializer.Export_LongInt((int)parameter.GetParamType(), "ParamType");
                argSerializer.Export_Boolean(parameter.GetShowName(), "ShowName");
                argSerializer.Export_LongInt((int)parameter.GetReadOnlyState(), "ReadOnlyState");
                argSerializer.Export_Boolean(parameter.GetAllowLibrarySynchronize(), "AllowLibrarySynchronize");
                argSerializer.Export_Boolean(parameter.GetAllowDatabaseSynchronize(), "AllowDatabaseSynchronize");
                argSerializer.Export_DynamicString(parameter.GetDescription(), "Description");
                argSerializer.Export_Boolean(parameter.GetIsConfigurable(), "IsConfigurable");
                argSerializer.Export_Boolean(parameter.GetIsRule(), "IsRule");
            }
            if (label is Objects.SchDataPower power)
            {
                argSerializer.Export_LongInt((int)power.GetStyle(), "Style");
                argSerializer.Export_Boolean(power.GetShowNetName(), "ShowNetName");
                argSerializer.Export_Boolean(power.GetIsCrossSheetConnector(), "IsCrossSheetConnector");
            }
            argSerializer.Export_DynamicString(label.GetUniqueId(), "UniqueID");
            this.ExportDefaultCrossSheetHidden(label, argSerializer);
        }

        /// <summary>
        /// Reads a label. Colour, font, orientation, justification and text fall back to fixed
        /// values (0, font id 1, no rotation, 0, empty); the later keys fall back to the label's
        /// current values.
        /// </summary>
        private void ImportLabel(RT_SchDataModel.ISchDataSerializer argSerializer, Interfaces.Objects.ISchDataLabel argObject)
        {
            this.ImportGraphicalObject(argSerializer, argObject);
            Objects.SchDataLabel label = argObject as Objects.SchDataLabel;
            if (label == null)
                return;
            // The location is read only after the label cast succeeds, matching ExportLabel, which
            // writes it only for an Objects.SchDataLabel.
            this.ImportLocation(argSerializer, label);
            uint Color = 0u;
            argSerializer.Import_Color(ref Color, "Color");
            label.SetColor(Color);
            int FontID = 1;
            argSerializer.Import_FontID(ref FontID, "FontID");
            label.SetFontID(FontID);
            Rt_Schematic.TRotationBy90 Orientation = Rt_Schematic.TRotationBy90.sr0;
            argSerializer.Import_RotationBy90(ref Orientation, "Orientation");
            label.SetOrientation(Orientation);
            int Justification = 0;
            argSerializer.Import_LongInt(ref Justification, "Justification");
            // Justification travels as a LongInt and is cast back to TTextJustification.
            label.SetJustification((Rt_Schematic.TTextJustification)Justification);
            string Text = string.Empty;
            argSerializer.Import_DynamicString(ref Text, "Text");
            label.SetText(Text);
            label.SetIsMirrored(ReadBoolean(argSerializer, "IsMirrored", label.GetIsMirrored()));
            label.SetUrl(ReadString(argSerializer, "Url", label.GetUrl()));
            label.SetAreaColor(ReadColor(argSerializer, "AreaColor", label.GetAreaColor()));
            if (label is Objects.SchDataComplexText complexText)
            {
                complexText.SetIsHidden(ReadBoolean(argSerializer, "IsHidden", complexText.GetIsHidden()));
                complexText.SetAutoposition(ReadBoolean(argSerializer, "Autoposition", complexText.GetAutoposition()));
                complexText.SetTextHorzAnchor((Rt_Schematic.TTextHorzAnchor)ReadLongInt(argSerializer, "TextHorzAnchor", (int)complexText.GetTextHorzAnchor()));
                complexText.SetTextVertAnchor((Rt_Schematic.TTextVertAnchor)ReadLongInt(argSerializer, "TextVertAnchor", (int)complexText.GetTextVertAnchor()));
            }
            if (label is Objects.SchDataParameter parameter)
            {
                parameter.SetName(ReadString(argSerializer, "Name", parameter.GetName()));
                parameter.SetParamType((Rt_Schematic.TParameterType)ReadLongInt(argSerializer, "ParamType", (int)parameter.GetParamType()));
                parameter.SetShowName(ReadBoolean(argSerializer, "ShowName", parameter.GetShowName()));
                parameter.SetReadOnlyState((Rt_Schematic.TParameter_ReadOnlyState)ReadLongInt(argSerializer, "ReadOnlyState", (int)parameter.GetReadOnlyState()));
                parameter.SetAllowLibrarySynchronize(ReadBoolean(argSerializer, "AllowLibrarySynchronize", parameter.GetAllowLibrarySynchronize()));
                parameter.SetAllowDatabaseSynchronize(ReadBoolean(argSerializer, "AllowDatabaseSynchronize", parameter.GetAllowDatabaseSynchronize()));
                parameter.SetDescription(ReadString(argSerializer, "Description", parameter.GetDescription()));
                parameter.SetIsConfigurable(ReadBoolean(argSerializer, "IsConfigurable", parameter.GetIsConfigurable()));
                parameter.SetIsRule(ReadBoolean(argSerializer, "IsRule", parameter.GetIsRule()));
            }
            if (label is Objects.SchDataPower power)
            {
                power.SetStyle((Rt_Schematic.TPowerObjectStyle)ReadLongInt(argSerializer, "Style", (int)power.GetStyle()));
                power.SetShowNetName(ReadBoolean(argSerializer, "ShowNetName", power.GetShowNetName()));
                power.SetIsCrossSheetConnector(ReadBoolean(argSerializer, "IsCrossSheetConnector", power.GetIsCrossSheetConnector()));
            }
            // UniqueID and then the default cross-sheet flag are read last, in the order
            // ExportLabel writes them.
            label.UpdateUniqueId(ReadString(argSerializer, "UniqueID", label.GetUniqueId()));
            this.ImportDefaultCrossSheetHidden(label, argSerializer);
        }

        /// <summary>
        /// A wire is written as a polygon. If the wire does not implement ISchDataPolygon the cast
        /// gives null and ExportPolygon writes nothing.
        /// </summary>
        private void ExportWire(RT_SchDataModel.ISchDataSerializer argSerializer, Interfaces.Objects.ISchDataWire argObject)
        {
            this.ExportPolygon(argSerializer, argObject as Interfaces.Objects.ISchDataPolygon ?? (object)argObject as Interfaces.Objects.ISchDataPolygon);
        }

        /// <summary>
        /// Reads a wire as a polygon; a null cast makes ImportPolygon return without reading.
        /// </summary>
        private void ImportWire(RT_SchDataModel.ISchDataSerializer argSerializer, Interfaces.Objects.ISchDataWire argObject)
        {
            this.ImportPolygon(argSerializer, (object)argObject as Interfaces.Objects.ISchDataPolygon);
        }

        /// <summary>
        /// Vertices are stored as LocationCount, then X1, Y1, X2, Y2... A line style beyond the
        /// plain range goes in LineStyleExt as well.
        /// </summary>
        private void ExportPolygon(RT_SchDataModel.ISchDataSerializer argSerializer, Interfaces.Objects.ISchDataPolygon argObject)
        {
            // A null polygon writes nothing at all, not even the data-object fields.
            if (argObject == null)
                return;
            this.ExportGraphicalObject(argSerializer, argObject);
            // Objects that are not Objects.SchDataGraphicalObject get colour 0 in the file.
            argSerializer.Export_Color((argObject as Objects.SchDataGraphicalObject)?.GetColor() ?? 0u, "Color");
            argSerializer.Export_Size(argObject.GetLineWidth(), "LineWidth");
            // The style is written twice, as LineStyle and as LineStyleExt; ImportLineStyleExt
            // keeps the larger of the two.
            argSerializer.Export_Byte((byte)argObject.GetLineStyle(), "LineStyle");
            this.ExportLineStyleExt(argSerializer, argObject.GetLineStyle());
            RT_SchDataModel.ISchDataVertices vertices = argObject.GetVertices();
            argSerializer.Export_LongInt(vertices.Count(), "LocationCount");
            // Vertex keys are numbered from 1. Example: three vertices give LocationCount 3 and
            // the keys X1, Y1, X2, Y2, X3, Y3.
            for (int i = 1; i <= vertices.Count(); i++)
            {
                argSerializer.Export_Coord(vertices.GetLocation(i).X, "X" + i);
                argSerializer.Export_Coord(vertices.GetLocation(i).Y, "Y" + i);
            }
        }

        /// <summary>
        /// Reads a polygon. The colour applies only to an Objects.SchDataGraphicalObject and the
        /// line width only to an Objects.SchDataPolygon, but both keys are read either way.
        /// </summary>
        private void ImportPolygon(RT_SchDataModel.ISchDataSerializer argSerializer, Interfaces.Objects.ISchDataPolygon argObject)
        {
            if (argObject == null)
                return;
            this.ImportGraphicalObject(argSerializer, argObject);
            uint Color = 0u;
            argSerializer.Import_Color(ref Color, "Color");
            (argObject as Objects.SchDataGraphicalObject)?.SetColor(Color);
            Rt_Schematic.TSize LineWidth = Rt_Schematic.TSize.sizXSmall;
            argSerializer.Import_Size(ref LineWidth, "LineWidth");
            (argObject as Objects.SchDataPolygon)?.SetLineWidth(LineWidth);
            byte LineStyle = 0;
            argSerializer.Import_Byte(ref LineStyle, "LineStyle");
            // The plain LineStyle byte is cast first and then possibly raised by LineStyleExt
            // before it is stored.
            Rt_Schematic.TLineStyle lineStyle = (Rt_Schematic.TLineStyle)LineStyle;
            this.ImportLineStyleExt(argSerializer, ref lineStyle);
            argObject.SetLineStyle(lineStyle);
            // A missing LocationCount stays 0, which leaves the polygon with no vertices after the
            // Clear below.
            int LocationCount = 0;
            argSerializer.Import_LongInt(ref LocationCount, "LocationCount");
            RT_SchDataModel.ISchDataVertices vertices = argObject.GetVertices();
            // The existing vertices are cleared first, so the file's list replaces them instead of
            // being appended.
            vertices.Clear();
            for (int i = 1; i <= LocationCount; i++)
            {
                rt_basic.TLocation location;
                location.X = 0;
                location.Y = 0;
                argSerializer.Import_Coord(ref location.X, "X" + i);
                argSerializer.Import_Coord(ref location.Y, "Y" + i);
                vertices.Add(location);
            }
        }

        /// <summary>
        /// Writes a line as the graphical fields plus two points, Location and Corner.
        /// </summary>
        private void ExportLine(RT_SchDataModel.ISchDataSerializer argSerializer, Interfaces.Objects.ISchDataLine argObject)
        {
            this.ExportGraphicalObject(argSerializer, argObject);
            argSerializer.Export_Coord(argObject.GetLocation().X, "Location.X");
            argSerializer.Export_Coord(argObject.GetLocation().Y, "Location.Y");
            argSerializer.Export_Coord(argObject.GetCorner().X, "Corner.X");
            argSerializer.Export_Coord(argObject.GetCorner().Y, "Corner.Y");
        }

        /// <summary>
        /// Reads a line. Both corner keys are read in all cases, but the corner is applied only to
        /// an Objects.SchDataLine, and the location only to an Objects.SchDataGraphicalObject.
        /// </summary>
        private void ImportLine(RT_SchDataModel.ISchDataSerializer argSerializer, Interfaces.Objects.ISchDataLine argObject)
        {
            this.ImportGraphicalObject(argSerializer, argObject);
            this.ImportLocation(argSerializer, argObject);
            rt_basic.TLocation Corner;
            Corner.X = 0;
            Corner.Y = 0;
            argSerializer.Import_Coord(ref Corner.X, "Corner.X");
            argSerializer.Import_Coord(ref Corner.Y, "Corner.Y");
            (argObject as Objects.SchDataLine)?.SetCorner(Corner);
        }

        /// <summary>
        /// Both location keys are read even when the object is not an
        /// Objects.SchDataGraphicalObject, and missing keys give 0. The location is applied only
        /// after the cast.
        /// </summary>
        private void ImportLocation(RT_SchDataModel.ISchDataSerializer argSerializer, RT_SchDataModel.ISchDataObject argObject)
        {
            rt_basic.TLocation Location;
            Location.X = 0;
            Location.Y = 0;
            argSerializer.Import_Coord(ref Location.X, "Location.X");
            argSerializer.Import_Coord(ref Location.Y, "Location.Y");
            (argObject as Objects.SchDataGraphicalObject)?.SetLocation(Location);
        }

        /// <summary>
        /// Each Read helper passes its argument into the serializer by ref and returns what is left
        /// in it. Callers pass the field's current value, so that value comes back when the
        /// serializer leaves the argument untouched.
        /// </summary>
        private static string ReadString(RT_SchDataModel.ISchDataSerializer argSerializer, string argName, string argValue)
        {
            argSerializer.Import_DynamicString(ref argValue, argName);
            return argValue;
        }

        private static bool ReadBoolean(RT_SchDataModel.ISchDataSerializer argSerializer, string argName, bool argValue)
        {
            argSerializer.Import_Boolean(ref argValue, argName);
            return argValue;
        }

        /// <summary>
        /// Enum fields are stored as LongInt values and read through this helper, then cast back by
        /// the caller.
        /// </summary>
        private static int ReadLongInt(RT_SchDataModel.ISchDataSerializer argSerializer, string argName, int argValue)
        {
            argSerializer.Import_LongInt(ref argValue, argName);
            return argValue;
        }

        private static int ReadCoord(RT_SchDataModel.ISchDataSerializer argSerializer, string argName, int argValue)
        {
            argSerializer.Import_Coord(ref argValue, argName);
            return argValue;
        }

        private static uint ReadColor(RT_SchDataModel.ISchDataSerializer argSerializer, string argName, uint argValue)
        {
            argSerializer.Import_Color(ref argValue, argName);
            return argValue;
        }

        private static int ReadFontID(RT_SchDataModel.ISchDataSerializer argSerializer, string argName, int argValue)
        {
            argSerializer.Import_FontID(ref argValue, argName);
            return argValue;
        }

        /// <summary>
        /// Rotations fall back to the passed value in the same way as the other Read helpers.
        /// </summary>
        private static Rt_Schematic.TRotationBy90 ReadRotation(RT_SchDataModel.ISchDataSerializer argSerializer, string argName, Rt_Schematic.TRotationBy90 argValue)
        {
            argSerializer.Import_RotationBy90(ref argValue, argName);
            return argValue;
        }
    }
}
