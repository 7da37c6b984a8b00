/*
 * Extends the library importer so that it also writes a schematic's sheets. Run builds the library
 * through the base Run first, so that components placed later can be loaded from that file by
 * path, and then writes one host document per sheet. ImportSheet sets pageHeight before any item
 * is converted, and the overridden At reads it to flip every point. The sheet's items are added
 * first, then the sheet symbols for its sub-sheets. Items with no host counterpart are logged and
 * skipped.
 */
using System;
using System.IO;
using KiCadLib.SCH;
using PCB;
using Rt_Schematic;
using SDKImporter.Utils;
using TLocation = rt_basic.TLocation;
using TObjectId = Rt_Schematic.TObjectId;

namespace SDKImporter.KiCad.SCH
{
    /// <summary>
    /// Imports a schematic: its symbols into a library of its own name, then each sheet into a
    /// host sheet, the root under the document's name and a sub-sheet under its file's name.
    /// Components are placed from that library (power symbols become power ports), and sheet
    /// symbols name the sub-sheets' host files. KiCad's y down becomes the host's y up on the page.
    /// </summary>
    internal class SchematicImporter : SchLibraryImporter
    {
        /// <summary>
        /// Height in mils of the sheet being imported. ImportSheet sets it for each sheet and At
        /// reads it, so it must be set before any item of that sheet is converted.
        /// </summary>
        private double pageHeight;

        public SchematicImporter(Project project, SchDocument document, ImporterOptions options)
            : base(project, document, options)
        {
        }

        private new SchDocument Document => (SchDocument)base.Document;

        public override void Run(IHandler_Status importStatus)
        {
            // base.Run returns early when Symbols is null and makes no library, but the sheets are
            // imported anyway.
            base.Run(importStatus);
            foreach (SchSheet sheet in Document.Schematic.Sheets)
            {
                // The main sheet takes the document's output name and every other sheet its
                // UniqueName, each in its own .SchDoc file.
                string name = sheet == Document.Schematic.MainSheet ? Document.DstFileName : sheet.UniqueName;
                // Progress counts the sheet's items; the sheet symbols for its sub-sheets add no
                // steps.
                ImportDocument("SCH", GetDestFileName(name, ".SchDoc"), sheet.Items.Count, document => ImportSheet(document, sheet));
            }
        }

        protected override TLocation At(Pt point)
        {
            // Flips y about the page height before scaling: on an 1100-mil page, y 100 becomes
            // 1000. With height 0, y 100 becomes −100.
            return base.At(new Pt(point.X, pageHeight - point.Y));
        }

        private void ImportSheet(ISch_Document document, SchSheet sheet)
        {
            // A sheet without a size keeps the host's default sheet and pageHeight 0, so y is only
            // negated.
            pageHeight = sheet.Size?.Height ?? 0;
            if (sheet.Size != null)
            {
                // The custom page size is in host coordinates, the same as every point.
                document.SetState_UseCustomSheet(true);
                document.SetState_CustomX(ToCoord(sheet.Size.Width));
                document.SetState_CustomY(ToCoord(sheet.Size.Height));
            }

            foreach (SchItemBase item in sheet.Items)
            {
                ISch_GraphicalObject made = ImportItem(item);
                if (made == null)
                {
                    Document.LogWarning(item.GetType().Name + " was not imported.");
                }
                else
                {
                    document.AddSchObject(made);
                }
                Handler_StatusHelper.PercentIncSafe(Status, 1);
            }

            // One sheet symbol is added for each sub-sheet reference, even when several references
            // name the same file.
            foreach (SchSheetSpec spec in sheet.SubSheets)
            {
                document.AddSchObject(ImportSheetSymbol(spec));
            }
        }

        private ISch_GraphicalObject ImportItem(SchItemBase item)
        {
            switch (item)
            {
                case SchCmpInstance component:
                    return ImportComponent(component);
                // A wire named "Entry" becomes a bus entry from its start to its end. This case
                // must precede the general wire case, which would otherwise take it.
                case SchWire entry when entry.Name == "Entry":
                    var busEntry = Create<ISch_BusEntry>(TObjectId.eSchBusEntry);
                    busEntry.SetState_Location(At(entry.Start));
                    busEntry.SetState_Corner(At(entry.End));
                    return busEntry;
                case SchWire wire:
                    // A wire segment becomes a two-point wire, a bus or, for any other type, a
                    // polyline.
                    return Polygon(wire.Type == "Wire" ? TObjectId.eSchWire : wire.Type == "Bus" ? TObjectId.eSchBus : TObjectId.eSchPolyline, new[] { wire.Start, wire.End });
                case SchLine line when line.Points != null:
                    // Multi-point lines map to the same three kinds by WireType; a line without
                    // points falls to the default and is not imported.
                    return Polygon(line.Type == SchLine.WireType.WIRE ? TObjectId.eSchWire : line.Type == SchLine.WireType.BUS ? TObjectId.eSchBus : TObjectId.eSchPolyline, line.Points);
                case SchJunction junction:
                    var hostJunction = Create<ISch_Junction>(TObjectId.eSchJunction);
                    hostJunction.SetState_Location(At(junction.Pos));
                    return hostJunction;
                case SchNoConnect noConnect:
                    var noErc = Create<ISch_NoERC>(TObjectId.eSchNoERC);
                    noErc.SetState_Location(At(noConnect.Pos));
                    return noErc;
                // Global and hierarchical labels become ports, so this case must precede the
                // general text case.
                case SchText text when text.Type == SchText.TextType.GlobalLabel || text.Type == SchText.TextType.HierLabel:
                    var port = Create<ISch_Port>(TObjectId.eSchPort);
                    port.SetState_Name(text.Value);
                    port.SetState_IOType(PortIO(text.Shape));
                    // Even (horizontal) orientations take the horizontal style and odd ones the
                    // vertical style.
                    port.SetState_Style((int)text.Orient % 2 == 0 ? TPortArrowStyle.PAS_None : TPortArrowStyle.PAS_NoneVertical);
                    port.SetState_Location(At(text.Pos));
                    return port;
                case SchText text:
                    // A plain label becomes a net label; any other text becomes a free label.
                    var label = Create<ISch_Label>(text.Type == SchText.TextType.Label ? TObjectId.eSchNetLabel : TObjectId.eSchLabel);
                    label.SetState_Text(text.Value);
                    label.SetState_Orientation((TRotationBy90)text.Orient);
                    label.SetState_Location(At(text.Pos));
                    return label;
                default:
                    return null;
            }
        }

        /// <summary>
        /// A symbol is found by its name, or by the name a version 5 symbol cache gives it
        /// ("Device_C" for "Device:C"). A mirror about x is the host's mirror and a half turn.
        /// </summary>
        private ISch_GraphicalObject ImportComponent(SchCmpInstance instance)
        {
            string fullName = instance.Symbol?.FullName ?? string.Empty;
            // When Symbols is null, no symbol matches and symbol stays null.
            LibSymbol symbol = Document.Symbols?.Find(s => s.Name == fullName || s.Name == fullName.Replace(':', '_'));
            // The value is taken from the Value property, then from the value field, and is empty
            // when both are missing.
            string value = instance.Value ?? instance.ValueField?.Value ?? string.Empty;
            // Rotation 270 mirrored gives (3 + 2) % 4 = 1, and rotation −90 gives ((−1 % 4) + 4) %
            // 4 = 3, so turn always lies in 0 to 3.
            int turn = ((instance.Rotation / 90 + (instance.Mirror ? 2 : 0)) % 4 + 4) % 4;

            // Only with this option set; without it, power symbols are placed as ordinary
            // components.
            if (symbol != null && symbol.PowerSymbol && Options.RecognizePowerPorts)
            {
                // A ground points down, any other supply up.
                bool ground = value.IndexOf("GND", StringComparison.OrdinalIgnoreCase) >= 0;
                var power = Create<ISch_PowerObject>(TObjectId.eSchPowerObject);
                power.SetState_Text(value);
                // A ground gets GndPower and any other supply Bar. The test is case-insensitive,
                // so "agnd" also counts as ground.
                power.SetState_Style(ground ? TPowerObjectStyle.GndPower : TPowerObjectStyle.Bar);
                // A ground adds 3 quarter turns to the symbol's turn and any other supply adds 1,
                // so an unrotated ground gets 3 and an unrotated supply 1.
                power.SetState_Orientation((TRotationBy90)((turn + (ground ? 3 : 1)) % 4));
                power.SetState_Location(At(instance.Position));
                return power;
            }

            // Loads from the library file written by Run, using the matched symbol's name or, when
            // none matched, the instance's full name.
            ISch_Component component = SchServer.LoadComponent(RT_Library.TLibIdentifierKind.eLibIdentifierKind_FullPath, LibraryFileName, symbol?.Name ?? fullName);
            if (component == null)
            {
                // A symbol missing from the library is still placed as an empty component named by
                // its full name, so its designator and value are kept.
                Document.LogWarning(string.Format("Symbol {0} of {1} is not in {2}: placed without its graphics.", fullName, instance.Reference ?? instance.ReferenceField?.Value, LibraryFileName));
                component = Create<ISch_Component>(TObjectId.eSchComponent);
                component.SetState_DesignItemId(fullName);
            }
            component.GetState_SchDesignator().SetState_Text(instance.Reference ?? instance.ReferenceField?.Value ?? string.Empty);
            component.GetState_SchComment().SetState_Text(value);
            // A unit number of 0 or less leaves the component's current part as it is.
            if (instance.UnitNumber > 0)
            {
                component.SetState_CurrentPartID(instance.UnitNumber);
            }
            component.SetState_Orientation((TRotationBy90)turn);
            // The mirror flag is passed through unchanged; the half turn it needs is already
            // included in turn.
            component.SetState_IsMirrored(instance.Mirror);
            component.SetState_Location(At(instance.Position));
            return component;
        }

        /// <summary>
        /// A sheet symbol's location is its top left corner; an entry lies on one side, at a
        /// distance from the top (left and right) or from the left (top and bottom).
        /// </summary>
        private ISch_SheetSymbol ImportSheetSymbol(SchSheetSpec spec)
        {
            var symbol = Create<ISch_SheetSymbol>(TObjectId.eSchSheetSymbol);
            symbol.SetState_Location(At(spec.Position));
            symbol.SetState_XSize(ToCoord(spec.Size.X));
            symbol.SetState_YSize(ToCoord(spec.Size.Y));
            symbol.GetState_SchSheetName().SetState_Text(spec.Name?.Value ?? string.Empty);
            // Drops any folder and extension and appends .SchDoc, so "sub/power.sch" gives
            // "power.SchDoc".
            symbol.GetState_SchSheetFileName().SetState_Text(Path.GetFileNameWithoutExtension(spec.Filename?.Value ?? string.Empty) + ".SchDoc");
            foreach (SchSheetEntry entry in spec.SheetEntries)
            {
                // Orientations 1 and 3 are the top and bottom sides and 0 and 2 the right and
                // left, matching the side table below.
                bool onTopOrBottom = (int)entry.Orient % 2 == 1;
                var hostEntry = Create<ISch_SheetEntry>(TObjectId.eSchSheetEntry);
                hostEntry.SetState_Name(entry.Value);
                hostEntry.SetState_IOType(PortIO(entry.Shape));
                hostEntry.SetState_Side(new[] { TLeftRightSide.eRight, TLeftRightSide.eTop, TLeftRightSide.eLeft, TLeftRightSide.eBottom }[(int)entry.Orient]);
                // Measured in unflipped mils from the symbol's position: an entry at y 350 on a
                // symbol at y 300 lies 50 mils down, which is 500,000 host units.
                hostEntry.SetState_DistanceFromTop(ToCoord(onTopOrBottom ? entry.Pos.X - spec.Position.X : entry.Pos.Y - spec.Position.Y));
                symbol.AddSchObject(hostEntry);
            }
            return symbol;
        }

        private static TPortIO PortIO(PinShape shape)
        {
            switch (shape)
            {
                case PinShape.Input: return TPortIO.P_Input;
                case PinShape.Output: return TPortIO.P_Output;
                case PinShape.Bidirectional:
                case PinShape.TriState: return TPortIO.P_Bidirectional;
                // Any other shape, passive and unspecified included, becomes unspecified.
                default: return TPortIO.P_Unspecified;
            }
        }
    }
}
