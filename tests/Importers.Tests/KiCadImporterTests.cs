using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Interop;
using KiCadLib.PCB;
using KiCadLib.SCH;
using RT_ClientServerInterface;
using RT_PCB;
using SDKImporter.KiCad;
using Xunit;

namespace Importers.Tests
{
    public class KiCadImporterTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "kicad-" + Guid.NewGuid().ToString("N"));

        public KiCadImporterTests()
        {
            Directory.CreateDirectory(dir);
            DXP.GlobalVars.Client = HostObject.Create<IClient>();
            HostObject.Answer(DXP.GlobalVars.ClientApi, "SpecialFolder_MelnotroApplicationData", dir);
        }

        public void Dispose()
        {
            DXP.GlobalVars.Client = null;
            Directory.Delete(dir, true);
        }

        private string Write(string name, string text)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        private static ImporterController_KiCad Load(params string[] files)
        {
            var controller = new ImporterController_KiCad(new ImporterOptions());
            controller.LoadDocuments(files.ToList(), null, null, null);
            return controller;
        }

        private static Project ProjectOf(ImporterController_KiCad controller) => ((ProjectManager)controller.ProjectManager).Project;

        private const string SchematicV6 = @"(kicad_sch (version 20211123) (generator eeschema)
  (paper ""A4"" portrait)
  (title_block (title ""Demo"") (rev ""B"") (comment 1 ""first""))
  (lib_symbols
    (symbol ""Device:R"" (pin_numbers hide) (in_bom yes) (on_board yes)
      (property ""Reference"" ""R"" (id 0) (at 2.032 0 90) (effects (font (size 1.27 1.27))))
      (symbol ""R_0_1"" (rectangle (start -1.016 -2.54) (end 1.016 2.54) (stroke (width 0.254)) (fill (type none))))
      (symbol ""R_1_1"" (pin passive line (at 0 3.81 270) (length 1.27)
        (name ""~"" (effects (font (size 1.27 1.27)))) (number ""1"" (effects (font (size 1.27 1.27))))))))
  (junction (at 100.33 50.8) (diameter 0) (color 0 0 0 0))
  (wire (pts (xy 100.33 50.8) (xy 110.49 50.8)) (stroke (width 0) (type default) (color 0 0 0 0)) (uuid w1))
  (label ""NET1"" (at 105 50.8 0) (effects (font (size 1.27 1.27)) (justify left bottom)) (uuid l1))
  (symbol (lib_id ""Device:R"") (at 100.33 45.72 90) (mirror y) (unit 1) (in_bom yes) (on_board yes) (uuid c1)
    (property ""Reference"" ""R1"" (id 0) (at 0 0 0))
    (property ""Value"" ""10k"" (id 1) (at 0 0 0))
    (pin ""1"" (uuid p1)))
  (sheet (at 120 40) (size 20 10) (uuid s1)
    (property ""Sheet name"" ""Sub"" (id 0) (at 120 39 0))
    (property ""Sheet file"" ""sub.kicad_sch"" (id 1) (at 120 51 0))
    (pin ""IN"" input (at 120 45 180) (effects (font (size 1.27 1.27)))))
  (sheet (at 150 40) (size 20 10) (uuid s2)
    (property ""Sheet name"" ""Sub2"" (id 0) (at 150 39 0))
    (property ""Sheet file"" ""sub.kicad_sch"" (id 1) (at 150 51 0)))
)";

        [Fact]
        public void SchematicV6IsLoadedWithItsSymbolsAndSubSheetOnce()
        {
            Write("sub.kicad_sch", @"(kicad_sch (version 20211123) (paper ""A5"")
  (symbol (lib_id ""Device:R"") (at 10 10 0) (unit 1) (uuid c2) (property ""Reference"" ""R2"" (id 0) (at 0 0 0))))");
            var controller = Load(Write("top.kicad_sch", SchematicV6));

            var doc = ProjectOf(controller).Documents.OfType<SchV6Document>().Single();
            Assert.True(doc.CanImport());
            SchSheet top = doc.Schematic.MainSheet;
            Assert.Equal(2, doc.Schematic.Sheets.Count);
            Assert.Equal(new[] { "R1", "R2" }, doc.Schematic.AllComponents.Cast<SchCmpInstance>().Select(c => c.ReferenceField.Value));
            Assert.True(top.Size.Width < top.Size.Height);
            Assert.Equal("Demo", top.Title);
            Assert.Equal(new[] { "first" }, top.Comment);

            var r1 = Assert.Single(top.Components.Cast<SchCmpInstance>());
            Assert.Equal("R", r1.Symbol.Name);
            Assert.True(r1.Mirror);
            Assert.Equal(270, r1.Rotation);
            Assert.Equal("10k", r1.ValueField.Value);
            Assert.Equal("1", r1.Pins.Single().Number);

            var wire = Assert.Single(top.Items.OfType<SchLine>());
            Assert.Equal(SchLine.WireType.WIRE, wire.Type);
            Assert.Equal(3950, wire.Points[0].X);
            var label = top.Items.OfType<SchText>().Single();
            Assert.Equal(SchText.TextType.Label, label.Type);
            Assert.Equal(SchTextBase.HorizontalAlign.Left, label.HorizAlign);
            Assert.Equal(SchTextBase.VerticalAlign.Bottom, label.VertAlign);
            Assert.Equal("IN", top.SubSheets[0].SheetEntries.Single().Value);
            Assert.Equal(PinShape.Input, top.SubSheets[0].SheetEntries.Single().Shape);

            LibSymbol symbol = Assert.Single(doc.Symbols);
            Assert.Equal("Device:R", symbol.Name);
            Assert.False(symbol.ShowPinNumber);
            var pin = Assert.Single(symbol.Drawings.OfType<SymPin>());
            Assert.Same(symbol, pin.Owner);
            Assert.Equal(SymPin.PinType.Passive, pin.Type);
            Assert.Equal(SchTextBase.Orientation.Down, pin.Orientation);
            Assert.Equal(50, pin.Length);
            Assert.Equal(1, pin.UnitNumber);
            Assert.Equal(0, symbol.Drawings.OfType<SymRectangle>().Single().UnitNumber);
        }

        [Fact]
        public void TruncatedSchematicFailsCleanlyWithTheErrorLogged()
        {
            var controller = Load(Write("cut.kicad_sch", SchematicV6.Substring(0, SchematicV6.Length / 2)));

            var doc = ProjectOf(controller).Documents.OfType<SchV6Document>().Single();
            Assert.Null(doc.Schematic.MainSheet);
            Assert.Empty(doc.Schematic.Sheets);
            Assert.Contains(doc.LogReport.Sections.SelectMany(s => s.Errors), e => e.Contains("Unexpected end of file"));
        }

        [Fact]
        public void FileOfAnotherFormatIsRejectedBeforeParsing()
        {
            var controller = Load(Write("old.kicad_sch", "EESchema Schematic File Version 4\n"));

            var doc = ProjectOf(controller).Documents.OfType<SchV6Document>().Single();
            Assert.Empty(doc.Schematic.Sheets);
            Assert.Contains(doc.LogReport.Sections.SelectMany(s => s.Errors), e => e.Contains("'kicad_sch' node not found"));
        }

        [Fact]
        public void SchematicV5IsReadLineByLine()
        {
            var controller = Load(Write("old.sch", @"EESchema Schematic File Version 4
LIBS:power
EELAYER 30 0
EELAYER END
$Descr A4 11693 8268
encoding utf-8
Sheet 1 1
Title ""Old""
Date """"
Rev ""A""
Comp """"
Comment1 ""c1""
$EndDescr
$Comp
L Device:R R5
U 1 1 5F00AA00
P 3000 2000
F 0 ""R5"" V 3070 2000 50  0000 C CNN
F 1 ""4k7"" V 2930 2000 50  0000 C CNN
	1    3000 2000
	0    -1   -1   0
$EndComp
Wire Wire Line
	3000 2150 3000 2500
Text GLabel 3000 2500 3    50   Input ~ 0
IN
$EndSCHEMATC
"));

            var doc = ProjectOf(controller).Documents.OfType<SchV5Document>().Single();
            SchSheet sheet = doc.Schematic.MainSheet;
            Assert.Equal("A4", sheet.Size.Name);
            Assert.Equal(new[] { "power" }, sheet.LibNames);
            var r5 = sheet.Components.Cast<SchCmpInstance>().Single();
            Assert.Equal("R5", r5.Reference);
            Assert.Equal("4k7", r5.Value);
            Assert.Equal(SchTextBase.Orientation.Up, r5.ReferenceField.Orient);
            Assert.Equal(90, r5.Rotation);
            Assert.False(r5.Mirror);
            Assert.Equal(2500, sheet.Items.OfType<SchWire>().Single().End.Y);
            var label = sheet.Items.OfType<SchText>().Single();
            Assert.Equal(SchText.TextType.GlobalLabel, label.Type);
            Assert.Equal(PinShape.Input, label.Shape);
            Assert.Equal("IN", label.Value);
            // With no symbol cache beside it, the schematic has no symbols.
            Assert.Null(doc.Symbols);
        }

        [Fact]
        public void SymbolLibraryV5IsReadIntoSymbols()
        {
            var controller = Load(Write("parts.lib", @"EESchema-LIBRARY Version 2.4
#encoding utf-8
DEF OPAMP U 0 40 Y Y 2 F N
F0 ""U"" 0 200 50 H V L CNN
F1 ""OPAMP"" 0 -200 50 H V L CNN
$FPLIST
 SOIC*
$ENDFPLIST
DRAW
P 4 1 1 10 -200 200 200 0 -200 -200 -200 200 f
X + 3 -300 100 100 R 50 50 1 1 I
X OUT 1 300 0 100 L 50 50 2 1 O I
ENDDRAW
ENDDEF
"));

            var doc = ProjectOf(controller).Documents.OfType<SchLibV5Document>().Single();
            LibSymbol symbol = Assert.Single(doc.Symbols);
            Assert.Equal("OPAMP", symbol.Name);
            Assert.Equal(2, symbol.UnitCount);
            Assert.Equal("U", symbol.RefDes.Value);
            Assert.Equal(new[] { "SOIC*" }, symbol.Footprints);
            var polygon = symbol.Drawings.OfType<SymPolygon>().Single();
            Assert.Equal(4, polygon.Vertex.Count);
            Assert.Equal(FillType.BackgroundColor, polygon.Fill);
            var output = symbol.Drawings.OfType<SymPin>().Single(p => p.PinNumber == "1");
            Assert.Equal(SymPin.PinType.Output, output.Type);
            Assert.Equal(SymPin.PinGraphicShape.Inverted, output.Shape);
            Assert.Equal(SchTextBase.Orientation.Left, output.Orientation);
            Assert.Equal(2, output.UnitNumber);
        }

        private const string FootprintV6 = @"(footprint ""R_0603"" (version 20211014) (generator pcbnew) (layer ""F.Cu"")
  (descr ""Resistor 0603"") (tags ""resistor"") (attr smd)
  (fp_text reference ""REF**"" (at 0 -1.43) (layer ""F.SilkS"") (effects (font (size 1 1) (thickness 0.15))))
  (fp_text value ""R_0603"" (at 0 1.43) (layer ""F.Fab"") hide (effects (font (size 1 1) (thickness 0.15))))
  (fp_line (start -0.8 -0.4) (end 0.8 -0.4) (layer ""F.Fab"") (width 0.1))
  (fp_arc (start 1 0) (mid 0 1) (end -1 0) (layer ""F.SilkS"") (width 0.12))
  (pad ""1"" smd roundrect (at -0.8 0) (size 0.8 0.95) (layers ""F.Cu"" ""F.Paste"" ""F.Mask""))
  (pad ""2"" thru_hole circle (at 0.8 0 90) (size 1.2 1.2) (drill 0.6) (layers *.Cu *.Mask))
)";

        [Fact]
        public void FootprintIsParsedIntoAComponentOfTheLibrary()
        {
            Directory.CreateDirectory(Path.Combine(dir, "lib.pretty"));
            var controller = Load(Write(Path.Combine("lib.pretty", "R_0603.kicad_mod"), FootprintV6));

            var library = ProjectOf(controller).Documents.OfType<PCBLibraryDocument>().Single();
            var footprint = (PCBComponent)library.Container.Primitives.Single();
            Assert.Equal("R_0603", footprint.Footprint);
            Assert.Equal("Resistor 0603", footprint.Description);
            Assert.Equal(6, footprint.Primitives.Count);
            Assert.True(footprint.Primitives.OfType<PCBText>().Single(t => t.Kind == "value").Hidden);

            var pads = footprint.Primitives.OfType<PCBSymbolPad>().ToList();
            Assert.Equal(new[] { "F.Cu", "F.Paste", "F.Mask" }, pads[0].Layers);
            Assert.Equal("roundrect", pads[0].Shape);
            Assert.Equal(0.6, pads[1].Drill);
            Assert.Equal(90, pads[1].Rotation);

            // The arc from (1,0) through (0,1) to (-1,0) has its centre at the origin.
            var arc = (Arc)footprint.Primitives.OfType<PCBLine>().Select(l => l.Vertices[0]).OfType<Arc>().Single();
            Assert.Equal(0, arc.PhysicalCenter.X, 6);
            Assert.Equal(0, arc.PhysicalCenter.Y, 6);
            Assert.Equal(1, arc.R, 6);
            Assert.Equal(-1, arc.End.X, 6);
            Assert.Equal(ArcDirection.Plus, arc.Direction);
        }

        [Fact]
        public void FootprintV5ArcIsGivenByCentreAndAngle()
        {
            Directory.CreateDirectory(Path.Combine(dir, "old.pretty"));
            var controller = Load(Write(Path.Combine("old.pretty", "X.kicad_mod"),
                "(module X (layer F.Cu) (tedit 0) (fp_arc (start 0 0) (end 2 0) (angle -90) (layer F.SilkS) (width 0.1)))"));

            var footprint = (PCBComponent)ProjectOf(controller).Documents.OfType<PCBLibraryDocument>().Single().Container.Primitives.Single();
            var arc = (Arc)((PCBLine)footprint.Primitives.Single()).Vertices.Single();
            Assert.Equal(2, arc.R, 6);
            Assert.Equal(0, arc.End.X, 6);
            Assert.Equal(-2, arc.End.Y, 6);
            Assert.Equal(ArcDirection.Minus, arc.Direction);
        }

        [Fact]
        public void FootprintLibraryIsImportedIntoAHostLibrary()
        {
            Directory.CreateDirectory(Path.Combine(dir, "lib.pretty"));
            var controller = Load(Write(Path.Combine("lib.pretty", "R_0603.kicad_mod"), FootprintV6));

            var added = new List<IPCB_Primitive>();
            var component = HostObject.Create<IPCB_LibComponent>();
            HostObject.Answer(component, "GetState_ObjectID", TObjectId.eNoObject);
            HostObject.Answer(component, "GetState_ViewableObjectID", TViewableObjectID.eViewableObject_LibraryComponentBody);
            HostObject.Answer(component, "AddPCBObject", args => { added.Add((IPCB_Primitive)args[0]); return null; });
            var library = HostObject.Create<IPCB_Library>();
            HostObject.Answer(library, "CreateNewComponent", component);
            HostObject.Answer(library, "GetUniqueCompName", args => args[0]);
            var server = HostObject.Create<IPCB_ServerInterface>();
            HostObject.Answer(server, "GetPCBLibraryByPath", library);
            HostObject.Answer(server, "PCBObjectFactory", args =>
                (TObjectId)args[0] == TObjectId.eTrackObject ? (object)HostObject.Create<IPCB_Track>()
                : (TObjectId)args[0] == TObjectId.eArcObject ? HostObject.Create<IPCB_Arc>()
                : (TObjectId)args[0] == TObjectId.eTextObject ? HostObject.Create<IPCB_Text>()
                : HostObject.Create<IPCB_Pad>());
            HostObject.Answer(DXP.GlobalVars.Client, "GetServerModuleByName", server);
            string saved = null;
            var document = HostObject.Create<IServerDocument>();
            HostObject.Answer(document, "SetFileName", args => saved = (string)args[0]);
            HostObject.Answer(document, "DoFileSave", true);
            HostObject.Answer(DXP.GlobalVars.Client, "OpenNewDocument", document);

            controller.ImportLoaded(Path.Combine(dir, "out"), null, null);

            Assert.Equal("R_0603", component.GetState_Pattern());
            Assert.Equal(Path.Combine(dir, "out", "lib.PcbLib"), saved);
            Assert.Equal(6, added.Count);
            var pad = added.OfType<IPCB_Pad>().First();
            Assert.Equal("1", pad.GetState_Name());
            Assert.Equal(-314961, pad.GetState_XLocation());
            Assert.Equal((uint)TV6_Layer.eTopLayer, pad.GetState_V7Layer().ID);
            var track = added.OfType<IPCB_Track>().Single();
            Assert.Equal(157480, track.GetState_Y1());
            Assert.Equal(".Designator", added.OfType<IPCB_Text>().First().GetState_Text());
        }

        [Fact]
        public void OptionsAreSavedAndReadBack()
        {
            var options = new ImporterOptions();
            options.RecognizePowerPorts = false;
            options.FontName = "Arial";
            options.BoardLayerMap["User.1"] = new PCB.V7_Layer(TV6_Layer.eV6_Mechanical2);
            options.SavePreferences();

            var read = new ImporterOptions();
            Assert.False(read.RecognizePowerPorts);
            Assert.Equal("Arial", read.FontName);
            Assert.Equal((uint)TV6_Layer.eV6_Mechanical2, read.BoardLayerMap["User.1"].ID);
        }
    }
}
