/*
 * Tests the KiCad importer in two stages: loading files into the importer's own models, and
 * importing loaded models into host documents. Each test writes its inputs under a fresh temporary
 * folder, loads them through ImporterController_KiCad and inspects the project's documents; import
 * tests also answer the host's PCB or SCH server calls in code. For schematics, SchObject records
 * every object the server makes with its kind and children, and Added reads them back by container
 * and kind. Host coordinates are checked at 10000 units per mil, and schematic Y is flipped
 * against the page height.
 */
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
using Sch = Rt_Schematic;

namespace Importers.Tests
{
    /// <summary>
    /// xUnit makes a new instance per test, so each test gets its own folder and recording lists,
    /// and Dispose runs after each one.
    /// </summary>
    public class KiCadImporterTests : IDisposable
    {
        /// <summary>
        /// Named with a new GUID so separate runs don't share a folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "kicad-" + Guid.NewGuid().ToString("N"));

        public KiCadImporterTests()
        {
            Directory.CreateDirectory(dir);
            DXP.GlobalVars.Client = HostObject.Create<IClient>();
            // Application data is answered with this folder, so anything the importer writes there
            // is deleted with it in Dispose.
            HostObject.Answer(DXP.GlobalVars.ClientApi, "SpecialFolder_MelnotroApplicationData", dir);
        }

        public void Dispose()
        {
            // Clears the globals the tests set, then removes the folder with everything written
            // into it.
            DXP.GlobalVars.Client = null;
            SCH.GlobalVars.SchServer = null;
            Directory.Delete(dir, true);
        }

        private string Write(string name, string text)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Loads the files with default options and returns the controller, whose project holds the
        /// loaded documents.
        /// </summary>
        private static ImporterController_KiCad Load(params string[] files)
        {
            var controller = new ImporterController_KiCad(new ImporterOptions());
            controller.LoadDocuments(files.ToList(), null, null, null);
            return controller;
        }

        /// <summary>
        /// The controller's ProjectManager is cast to the concrete ProjectManager to reach its
        /// project.
        /// </summary>
        private static Project ProjectOf(ImporterController_KiCad controller) => ((ProjectManager)controller.ProjectManager).Project;

        /// <summary>
        /// A KiCad 6 schematic shared by two tests: one portrait A4 sheet with a resistor, a wire,
        /// a junction, a label and two sheets that both point at the same sub-sheet file.
        /// </summary>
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
            Directory.CreateDirectory(Path.Combine(dir, "sheets"));
            // The sub-sheet sits in a subfolder, so its relative reference is found from the top
            // file's folder.
            Write(Path.Combine("sheets", "sub.kicad_sch"), @"(kicad_sch (version 20211123) (paper ""A5"")
  (symbol (lib_id ""Device:R"") (at 10 10 0) (unit 1) (uuid c2) (property ""Reference"" ""R2"" (id 0) (at 0 0 0))))");
            // Replace rewrites both sheets' file references, so both point into the subfolder.
            var controller = Load(Write("top.kicad_sch", SchematicV6.Replace("\"sub.kicad_sch\"", "\"sheets/sub.kicad_sch\"")));

            var doc = ProjectOf(controller).Documents.OfType<SchV6Document>().Single();
            Assert.True(doc.CanImport());
            SchSheet top = doc.Schematic.MainSheet;
            // Two sheets, not three: the sub-sheet referenced twice is loaded once.
            Assert.Equal(2, doc.Schematic.Sheets.Count);
            // Components are listed top sheet first, then the sub-sheet's.
            Assert.Equal(new[] { "R1", "R2" }, doc.Schematic.AllComponents.Cast<SchCmpInstance>().Select(c => c.ReferenceField.Value));
            // "portrait" swaps the A4 sides, so the width is less than the height.
            Assert.True(top.Size.Width < top.Size.Height);
            Assert.Equal("Demo", top.Title);
            Assert.Equal(new[] { "first" }, top.Comment);

            var r1 = Assert.Single(top.Components.Cast<SchCmpInstance>());
            Assert.Equal("R", r1.Symbol.Name);
            // Placed at angle 90 with "mirror y", the resistor comes out mirrored with a rotation
            // of 270.
            Assert.True(r1.Mirror);
            Assert.Equal(270, r1.Rotation);
            Assert.Equal("10k", r1.ValueField.Value);
            Assert.Equal("1", r1.Pins.Single().Number);

            var wire = Assert.Single(top.Items.OfType<SchLine>());
            Assert.Equal(SchLine.WireType.WIRE, wire.Type);
            // 100.33 mm becomes 100.33 / 25.4 * 1000 = 3950 mils.
            Assert.Equal(3950, wire.Points[0].X);
            var label = top.Items.OfType<SchText>().Single();
            Assert.Equal(SchText.TextType.Label, label.Type);
            // "justify left bottom" sets both alignments of the label.
            Assert.Equal(SchTextBase.HorizontalAlign.Left, label.HorizAlign);
            Assert.Equal(SchTextBase.VerticalAlign.Bottom, label.VertAlign);
            Assert.Equal("IN", top.SubSheets[0].SheetEntries.Single().Value);
            // The sheet pin's "input" becomes the entry's Input shape.
            Assert.Equal(PinShape.Input, top.SubSheets[0].SheetEntries.Single().Shape);

            LibSymbol symbol = Assert.Single(doc.Symbols);
            Assert.Equal("Device:R", symbol.Name);
            // "(pin_numbers hide)" turns off the symbol's pin numbers.
            Assert.False(symbol.ShowPinNumber);
            var pin = Assert.Single(symbol.Drawings.OfType<SymPin>());
            Assert.Same(symbol, pin.Owner);
            Assert.Equal(SymPin.PinType.Passive, pin.Type);
            // Angle 270 gives a pin pointing down, and its 1.27 mm length is 50 mils.
            Assert.Equal(SchTextBase.Orientation.Down, pin.Orientation);
            Assert.Equal(50, pin.Length);
            // The pin comes from "R_1_1" and so belongs to unit 1, while the rectangle from
            // "R_0_1" gets unit 0.
            Assert.Equal(1, pin.UnitNumber);
            Assert.Equal(0, symbol.Drawings.OfType<SymRectangle>().Single().UnitNumber);
        }

        [Fact]
        public void TruncatedSchematicFailsCleanlyWithTheErrorLogged()
        {
            // Cutting the text in half leaves its parentheses unbalanced.
            var controller = Load(Write("cut.kicad_sch", SchematicV6.Substring(0, SchematicV6.Length / 2)));

            var doc = ProjectOf(controller).Documents.OfType<SchV6Document>().Single();
            // The failure leaves an empty schematic and a logged parse error, and LoadDocuments
            // itself does not throw.
            Assert.Null(doc.Schematic.MainSheet);
            Assert.Empty(doc.Schematic.Sheets);
            Assert.Contains(doc.LogReport.Sections.SelectMany(s => s.Errors), e => e.Contains("Unexpected end of file"));
        }

        [Fact]
        public void FileOfAnotherFormatIsRejectedBeforeParsing()
        {
            // A KiCad 5 header in a .kicad_sch file is still loaded as a version 6 document, whose
            // check finds no kicad_sch node.
            var controller = Load(Write("old.kicad_sch", "EESchema Schematic File Version 4\n"));

            var doc = ProjectOf(controller).Documents.OfType<SchV6Document>().Single();
            Assert.Empty(doc.Schematic.Sheets);
            Assert.Contains(doc.LogReport.Sections.SelectMany(s => s.Errors), e => e.Contains("'kicad_sch' node not found"));
        }

        [Fact]
        public void SchematicV5IsReadLineByLine()
        {
            // A KiCad 5 schematic with a library list, an A4 description, one resistor, one wire
            // and one global label.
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
            // Each "LIBS:" line adds a library name.
            Assert.Equal(new[] { "power" }, sheet.LibNames);
            var r5 = sheet.Components.Cast<SchCmpInstance>().Single();
            Assert.Equal("R5", r5.Reference);
            Assert.Equal("4k7", r5.Value);
            // The reference field's "V" orientation reads as Up.
            Assert.Equal(SchTextBase.Orientation.Up, r5.ReferenceField.Orient);
            // The matrix "0 -1 -1 0" gives a rotation of 90 without mirror.
            Assert.Equal(90, r5.Rotation);
            Assert.False(r5.Mirror);
            Assert.Equal(2500, sheet.Items.OfType<SchWire>().Single().End.Y);
            var label = sheet.Items.OfType<SchText>().Single();
            Assert.Equal(SchText.TextType.GlobalLabel, label.Type);
            // The global label's "Input" shape is kept.
            Assert.Equal(PinShape.Input, label.Shape);
            Assert.Equal("IN", label.Value);
            // With no symbol cache beside it, the schematic has no symbols.
            Assert.Null(doc.Symbols);
        }

        [Fact]
        public void SymbolLibraryV5IsReadIntoSymbols()
        {
            // One two-unit symbol with a footprint filter, a filled polygon and two pins.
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
            // The DEF line's unit count of 2 is kept.
            Assert.Equal(2, symbol.UnitCount);
            Assert.Equal("U", symbol.RefDes.Value);
            Assert.Equal(new[] { "SOIC*" }, symbol.Footprints);
            var polygon = symbol.Drawings.OfType<SymPolygon>().Single();
            Assert.Equal(4, polygon.Vertex.Count);
            // The trailing "f" of the polygon fills it with the background colour.
            Assert.Equal(FillType.BackgroundColor, polygon.Fill);
            var output = symbol.Drawings.OfType<SymPin>().Single(p => p.PinNumber == "1");
            Assert.Equal(SymPin.PinType.Output, output.Type);
            // "O I" on the OUT pin gives an output type with an inverted shape, "L" points it
            // left, and its unit field of 2 places it in the second unit.
            Assert.Equal(SymPin.PinGraphicShape.Inverted, output.Shape);
            Assert.Equal(SchTextBase.Orientation.Left, output.Orientation);
            Assert.Equal(2, output.UnitNumber);
        }

        /// <summary>
        /// A KiCad 6 footprint with two texts, a line, an arc and two pads: six primitives in all.
        /// </summary>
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
            // The file sits in a ".pretty" folder, the folder form of a KiCad footprint library.
            var controller = Load(Write(Path.Combine("lib.pretty", "R_0603.kicad_mod"), FootprintV6));

            var library = ProjectOf(controller).Documents.OfType<PCBLibraryDocument>().Single();
            var footprint = (PCBComponent)library.Container.Primitives.Single();
            Assert.Equal("R_0603", footprint.Footprint);
            Assert.Equal("Resistor 0603", footprint.Description);
            Assert.Equal(6, footprint.Primitives.Count);
            // The "hide" flag on the value text makes it hidden.
            Assert.True(footprint.Primitives.OfType<PCBText>().Single(t => t.Kind == "value").Hidden);

            var pads = footprint.Primitives.OfType<PCBSymbolPad>().ToList();
            // Pad layers are kept as written and in order.
            Assert.Equal(new[] { "F.Cu", "F.Paste", "F.Mask" }, pads[0].Layers);
            Assert.Equal("roundrect", pads[0].Shape);
            Assert.Equal(0.6, pads[1].Drill);
            // The third number of the pad's "at" is its rotation.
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
            // The older "module" form gives an arc by its centre at "start", its first point at
            // "end" and a swept angle.
            var controller = Load(Write(Path.Combine("old.pretty", "X.kicad_mod"),
                "(module X (layer F.Cu) (tedit 0) (fp_arc (start 0 0) (end 2 0) (angle -90) (layer F.SilkS) (width 0.1)))"));

            var footprint = (PCBComponent)ProjectOf(controller).Documents.OfType<PCBLibraryDocument>().Single().Container.Primitives.Single();
            var arc = (Arc)((PCBLine)footprint.Primitives.Single()).Vertices.Single();
            // From centre (0,0) and first point (2,0) the radius is 2; sweeping -90 degrees ends
            // at (0,-2), in the Minus direction.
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
            // Each object the importer adds to the component is captured in order.
            HostObject.Answer(component, "AddPCBObject", args => { added.Add((IPCB_Primitive)args[0]); return null; });
            var library = HostObject.Create<IPCB_Library>();
            HostObject.Answer(library, "CreateNewComponent", component);
            // The unique name is the requested name itself, so no component is renamed.
            HostObject.Answer(library, "GetUniqueCompName", args => args[0]);
            var server = HostObject.Create<IPCB_ServerInterface>();
            HostObject.Answer(server, "GetPCBLibraryByPath", library);
            // Track, arc and text ids get objects of those kinds; any other id gets a pad.
            HostObject.Answer(server, "PCBObjectFactory", args =>
                (TObjectId)args[0] == TObjectId.eTrackObject ? (object)HostObject.Create<IPCB_Track>()
                : (TObjectId)args[0] == TObjectId.eArcObject ? HostObject.Create<IPCB_Arc>()
                : (TObjectId)args[0] == TObjectId.eTextObject ? HostObject.Create<IPCB_Text>()
                : HostObject.Create<IPCB_Pad>());
            HostObject.Answer(DXP.GlobalVars.Client, "GetServerModuleByName", server);
            string saved = null;
            var document = HostObject.Create<IServerDocument>();
            // The name passed to SetFileName is captured as the saved path.
            HostObject.Answer(document, "SetFileName", args => saved = (string)args[0]);
            HostObject.Answer(document, "DoFileSave", true);
            HostObject.Answer(DXP.GlobalVars.Client, "OpenNewDocument", document);

            controller.ImportLoaded(Path.Combine(dir, "out"), null, null);

            Assert.Equal("R_0603", component.GetState_Pattern());
            // The library file is named after the ".pretty" folder, "lib", with the PcbLib
            // extension.
            Assert.Equal(Path.Combine(dir, "out", "lib.PcbLib"), saved);
            Assert.Equal(6, added.Count);
            var pad = added.OfType<IPCB_Pad>().First();
            Assert.Equal("1", pad.GetState_Name());
            // Pad 1 at -0.8 mm is -31.496 mils, which at 10000 units per mil rounds to -314961.
            Assert.Equal(-314961, pad.GetState_XLocation());
            // "F.Cu" maps to the host's top layer.
            Assert.Equal((uint)TV6_Layer.eTopLayer, pad.GetState_V7Layer().ID);
            var track = added.OfType<IPCB_Track>().Single();
            // The line's start at y -0.4 mm becomes +157480, so the Y sign flips between the two
            // formats.
            Assert.Equal(157480, track.GetState_Y1());
            // "REF**" is imported as the ".Designator" special string.
            Assert.Equal(".Designator", added.OfType<IPCB_Text>().First().GetState_Text());
        }

        // The schematic server's objects, each with its kind and what is added to it; documents by file name.
        private readonly List<(Sch.TObjectId Kind, object Made)> schObjects = new List<(Sch.TObjectId, object)>();
        /// <summary>
        /// Children of each object made, keyed by that object.
        /// </summary>
        private readonly Dictionary<object, List<object>> added = new Dictionary<object, List<object>>();
        /// <summary>
        /// Documents the server opened, keyed by file name; a later request for the same name
        /// replaces the entry.
        /// </summary>
        private readonly Dictionary<string, Sch.ISch_Document> schDocuments = new Dictionary<string, Sch.ISch_Document>();
        /// <summary>
        /// Each object on which AddPart was called, once per call.
        /// </summary>
        private readonly List<object> partsAdded = new List<object>();

        /// <summary>
        /// Every object made implements all of these, so one object can answer as whatever kind the
        /// importer asks for.
        /// </summary>
        private static readonly Type[] SchKinds = { typeof(Sch.ISch_Component), typeof(Sch.ISch_Pin), typeof(Sch.ISch_Rectangle), typeof(Sch.ISch_Wire),
            typeof(Sch.ISch_NetLabel), typeof(Sch.ISch_Port), typeof(Sch.ISch_PowerObject), typeof(Sch.ISch_Junction), typeof(Sch.ISch_SheetSymbol), typeof(Sch.ISch_SheetEntry) };

        private object SchObject(Sch.TObjectId kind)
        {
            // The object also implements ISch_Document, so it can stand as a sheet or library; the
            // kind asked for is kept only in schObjects.
            object made = HostObject.Create(typeof(Sch.ISch_Document), SchKinds);
            var children = added[made] = new List<object>();
            var vertices = new Dictionary<int, rt_basic.TLocation>();
            HostObject.Answer(made, "AddSchObject", a => { children.Add(a[0]); return null; });
            HostObject.Answer(made, "AddPart", a => { partsAdded.Add(made); return null; });
            // Vertices are kept by index and read back from the same dictionary; reading an index
            // never set throws KeyNotFoundException.
            HostObject.Answer(made, "SetState_Vertex", a => vertices[(int)a[0]] = (rt_basic.TLocation)a[1]);
            HostObject.Answer(made, "GetState_Vertex", a => vertices[(int)a[0]]);
            schObjects.Add((kind, made));
            return made;
        }

        /// <summary>
        /// Returns a container's children that were made with the given kind, in the order added;
        /// the (kind, object) pair must match, so an object counts only under the kind it was made
        /// for.
        /// </summary>
        private List<T> Added<T>(object container, Sch.TObjectId kind) => added[container].Where(o => schObjects.Contains((kind, o))).Cast<T>().ToList();

        /// <summary>Loads the files and imports them with the pins' own types; the server loads a component from a library it made.</summary>
        private void ImportSch(params string[] files)
        {
            var server = HostObject.Create<Sch.ISch_ServerInterface>();
            HostObject.Answer(server, "SchObjectFactory", args => SchObject((Sch.TObjectId)args[0]));
            // Each request makes a new sheet object and files it under the path's file name.
            HostObject.Answer(server, "GetSchDocumentByPath", args => schDocuments[Path.GetFileName((string)args[0])] = (Sch.ISch_Document)SchObject(Sch.TObjectId.eSheet));
            HostObject.Answer(server, "LoadComponent", args =>
            {
                // A component loads only when the library named by the second argument was made
                // earlier in this import and holds a component with the design item id given as
                // the third; otherwise the answer is null.
                if (!schDocuments.TryGetValue(Path.GetFileName((string)args[1]), out var library)
                    || !Added<Sch.ISch_Component>(library, Sch.TObjectId.eSchComponent).Any(c => c.GetState_DesignItemId() == (string)args[2])) return null;
                var component = (Sch.ISch_Component)SchObject(Sch.TObjectId.eSchComponent);
                component.SetState_DesignItemId((string)args[2]);
                return component;
            });
            // Set as the global schematic server; Dispose clears it.
            SCH.GlobalVars.SchServer = server;
            var document = HostObject.Create<IServerDocument>();
            HostObject.Answer(document, "DoFileSave", true);
            HostObject.Answer(DXP.GlobalVars.Client, "OpenNewDocument", document);

            var controller = Load(files);
            ((ProjectManager)controller.ProjectManager).Options.ForcePassivePinTypes = false;
            // ForcePassivePinTypes was switched off just before this call, so pins keep the
            // electrical types they were read with.
            controller.ImportLoaded(Path.Combine(dir, "out"), null, null);
        }

        /// <summary>
        /// Converts mils to host units at 10000 per mil.
        /// </summary>
        private static rt_basic.TLocation Mils(int x, int y) => new rt_basic.TLocation { X = x * 10000, Y = y * 10000 };

        [Fact]
        public void SymbolLibraryV5IsImportedIntoAHostLibrary()
        {
            // Two symbols: LM358 with two units and a pin shared by both, and a one-unit capacitor
            // drawn with lines.
            ImportSch(Write("parts.lib", @"EESchema-LIBRARY Version 2.4
DEF LM358 U 0 20 Y Y 2 F N
F0 ""U"" 0 200 50 H V L CNN
F1 ""LM358"" 0 -200 50 H V L CNN
DRAW
P 4 1 1 10 -200 200 200 0 -200 -200 -200 200 f
P 4 2 1 10 -200 200 200 0 -200 -200 -200 200 f
X V- 4 -100 -300 150 U 50 50 0 1 W
X + 3 -300 100 100 R 50 50 1 1 I
X - 2 -300 -100 100 R 50 50 1 1 I
X ~ 1 300 0 100 L 50 50 1 1 O
X + 5 -300 100 100 R 50 50 2 1 I
X - 6 -300 -100 100 R 50 50 2 1 I
X ~ 7 300 0 100 L 50 50 2 1 O
ENDDRAW
ENDDEF
DEF C C 0 10 N Y 1 F N
F0 ""C"" 25 100 50 H V L CNN
F1 ""C"" 25 -100 50 H V L CNN
DRAW
P 2 0 1 20 -80 -30 80 -30 N
P 2 0 1 20 -80 30 80 30 N
X ~ 1 0 150 110 D 50 50 1 1 P
X ~ 2 0 -150 110 U 50 50 1 1 P
ENDDRAW
ENDDEF
"));

            // Symbols go into a library named after the .lib file with the SchLib extension, in
            // file order.
            var components = Added<Sch.ISch_Component>(schDocuments["parts.SchLib"], Sch.TObjectId.eSchComponent);
            Assert.Equal(new[] { "LM358", "C" }, components.Select(c => c.GetState_DesignItemId()));
            var lm358 = components[0];
            // The reference "U" becomes the designator "U?".
            Assert.Equal("U?", lm358.GetState_SchDesignator().GetState_Text());
            Assert.Equal("LM358", lm358.GetState_SchComment().GetState_Text());
            // partsAdded holds the two-unit LM358 exactly once.
            Assert.Single(partsAdded, lm358);
            var pins = Added<Sch.ISch_Pin>(lm358, Sch.TObjectId.eSchPin);
            Assert.Equal(7, pins.Count);
            var plus = pins.Single(p => p.GetState_Designator() == "3");
            Assert.Equal("+", plus.GetState_Name());
            Assert.Equal(Sch.TPinElectrical.eElectricInput, plus.GetState_Electrical());
            // The 100 mil pin length is 1000000 host units.
            Assert.Equal(1000000, plus.GetState_PinLength());
            // Connected at (-300, 100), pointing right at the body: the host's pin starts at the body and points left.
            Assert.Equal(Mils(-200, 100), plus.GetState_Location());
            Assert.Equal(Sch.TRotationBy90.eRotate180, plus.GetState_Orientation());
            // V-, declared with unit 0, gets part id 0; the other pins keep their unit numbers.
            Assert.Equal(new[] { 0, 1, 1, 1, 2, 2, 2 }, pins.Select(p => p.GetState_OwnerPartId()));
            // The "W" type on V- becomes power.
            Assert.Equal(Sch.TPinElectrical.eElectricPower, pins[0].GetState_Electrical());
            // A pin named "~" gets an empty name.
            Assert.Equal("", pins.Single(p => p.GetState_Designator() == "7").GetState_Name());
            var bodies = Added<Sch.ISch_Polygon>(lm358, Sch.TObjectId.eSchPolygon);
            Assert.Equal(new[] { 1, 2 }, bodies.Select(b => b.GetState_OwnerPartId()));
            Assert.True(bodies[0].GetState_IsSolid());
            // Vertices are numbered from 1, so index 2 is the polygon's second point (200, 0);
            // library coordinates keep their sign.
            Assert.Equal(Mils(200, 0), bodies[0].GetState_Vertex(2));

            var capacitor = components[1];
            // AddPart is never called for the one-unit capacitor.
            Assert.Empty(partsAdded.Where(p => p.Equals(capacitor)));
            // The "N" for pin numbers in the capacitor's DEF line hides every pin designator.
            Assert.All(Added<Sch.ISch_Pin>(capacitor, Sch.TObjectId.eSchPin), p => Assert.False(p.GetState_ShowDesignator()));
            // Its two "N"-filled lines become polylines rather than polygons.
            Assert.Equal(2, Added<Sch.ISch_Polygon>(capacitor, Sch.TObjectId.eSchPolyline).Count);
        }

        [Fact]
        public void SchematicV5WithoutItsSymbolCacheIsImportedIntoAHostSheet()
        {
            // A KiCad 5 schematic with one capacitor, two wires and a label, and no cache library
            // beside it.
            ImportSch(Write("old.sch", @"EESchema Schematic File Version 4
EELAYER 30 0
EELAYER END
$Descr A4 11693 8268
encoding utf-8
Sheet 1 1
Title """"
Date """"
Rev """"
Comp """"
$EndDescr
$Comp
L Device:C C9
U 1 1 5F00AA01
P 4000 3000
F 0 ""C9"" H 4115 3046 50  0000 L CNN
F 1 ""22p"" H 4115 2955 50  0000 L CNN
	1    4000 3000
	1    0    0    -1
$EndComp
Wire Wire Line
	4000 2850 4000 2600
Wire Wire Line
	4000 3150 4000 3400
Text Label 4000 2600 0    50   ~ 0
VIN
$EndSCHEMATC
"));

            // Only the sheet is made; with no symbols, no library document is requested.
            Assert.Equal(new[] { "old.SchDoc" }, schDocuments.Keys);
            var sheet = schDocuments["old.SchDoc"];
            // The A4 height of 8268 mils becomes 82680000 host units.
            Assert.Equal(82680000, sheet.GetState_CustomY());
            // Without the cache the component holds its designator and value but no graphics.
            var c9 = Added<Sch.ISch_Component>(sheet, Sch.TObjectId.eSchComponent).Single();
            Assert.Equal("Device:C", c9.GetState_DesignItemId());
            Assert.Equal("C9", c9.GetState_SchDesignator().GetState_Text());
            Assert.Equal("22p", c9.GetState_SchComment().GetState_Text());
            // Y is flipped against the page height: 3000 becomes 8268 - 3000 = 5268 mils.
            Assert.Equal(Mils(4000, 8268 - 3000), c9.GetState_Location());
            var wires = Added<Sch.ISch_Wire>(sheet, Sch.TObjectId.eSchWire);
            Assert.Equal(2, wires.Count);
            // Vertex 2 is the first wire's second point, (4000, 2600), flipped the same way.
            Assert.Equal(Mils(4000, 8268 - 2600), wires[0].GetState_Vertex(2));
            Assert.Equal("VIN", Added<Sch.ISch_NetLabel>(sheet, Sch.TObjectId.eSchNetLabel).Single().GetState_Text());
        }

        [Fact]
        public void SchematicV6IsImportedIntoALibraryOfItsSymbolsAndItsSheets()
        {
            // The sub-sheet holds one hierarchical input label and is written before the import,
            // so the top sheet's reference finds it.
            Write("sub.kicad_sch", @"(kicad_sch (version 20211123) (paper ""A5"")
  (hierarchical_label ""IN"" (shape input) (at 10 10 0) (effects (font (size 1.27 1.27)))))");
            // The top sheet embeds two library symbols, one a power symbol, and places two
            // capacitors, a ground, two wires, a junction, a label and a sheet.
            ImportSch(Write("top.kicad_sch", @"(kicad_sch (version 20211123) (generator eeschema)
  (paper ""A4"")
  (lib_symbols
    (symbol ""Device:C"" (pin_numbers hide) (in_bom yes) (on_board yes)
      (property ""Reference"" ""C"" (id 0) (at 0.635 2.54 0))
      (property ""Value"" ""C"" (id 1) (at 0.635 -2.54 0))
      (symbol ""C_0_1"" (polyline (pts (xy -2.032 -0.762) (xy 2.032 -0.762)) (stroke (width 0.508)) (fill (type none))))
      (symbol ""C_1_1""
        (pin passive line (at 0 3.81 270) (length 2.794) (name ""~"") (number ""1""))
        (pin passive line (at 0 -3.81 90) (length 2.794) (name ""~"") (number ""2""))))
    (symbol ""power:GND"" (power) (in_bom yes) (on_board yes)
      (property ""Reference"" ""#PWR"" (id 0) (at 0 -6.35 0))
      (property ""Value"" ""GND"" (id 1) (at 0 -3.81 0))
      (symbol ""GND_1_1"" (pin power_in line (at 0 0 270) (length 0) (name ""GND"") (number ""1"")))))
  (junction (at 100.33 50.8) (diameter 0) (color 0 0 0 0))
  (wire (pts (xy 100.33 49.53) (xy 100.33 50.8)) (stroke (width 0) (type default)) (uuid w1))
  (wire (pts (xy 100.33 50.8) (xy 120.65 50.8)) (stroke (width 0) (type default)) (uuid w2))
  (label ""VOUT"" (at 110 50.8 0) (effects (font (size 1.27 1.27)) (justify left bottom)) (uuid l1))
  (symbol (lib_id ""Device:C"") (at 100.33 45.72 0) (unit 1) (uuid c4)
    (property ""Reference"" ""C4"" (id 0) (at 0 0 0)) (property ""Value"" ""100n"" (id 1) (at 0 0 0)))
  (symbol (lib_id ""Device:C"") (at 120.65 54.61 90) (unit 1) (uuid c5)
    (property ""Reference"" ""C5"" (id 0) (at 0 0 0)) (property ""Value"" ""1u"" (id 1) (at 0 0 0)))
  (symbol (lib_id ""power:GND"") (at 100.33 60.96 0) (unit 1) (uuid g1)
    (property ""Reference"" ""#PWR01"" (id 0) (at 0 0 0)) (property ""Value"" ""GND"" (id 1) (at 0 0 0)))
  (sheet (at 130 40) (size 20 10) (uuid s1)
    (property ""Sheet name"" ""Sub"" (id 0) (at 130 39 0))
    (property ""Sheet file"" ""sub.kicad_sch"" (id 1) (at 130 51 0))
    (pin ""IN"" input (at 130 45 180) (effects (font (size 1.27 1.27)))))
)"));

            // The embedded symbols go into a library named after the top file.
            var library = Added<Sch.ISch_Component>(schDocuments["top.SchLib"], Sch.TObjectId.eSchComponent);
            Assert.Equal(new[] { "Device:C", "power:GND" }, library.Select(c => c.GetState_DesignItemId()));
            Assert.Equal(2, Added<Sch.ISch_Pin>(library[0], Sch.TObjectId.eSchPin).Count);

            var top = schDocuments["top.SchDoc"];
            var capacitors = Added<Sch.ISch_Component>(top, Sch.TObjectId.eSchComponent);
            Assert.Equal(new[] { "C4", "C5" }, capacitors.Select(c => c.GetState_SchDesignator().GetState_Text()));
            Assert.Equal(new[] { "100n", "1u" }, capacitors.Select(c => c.GetState_SchComment().GetState_Text()));
            Assert.All(capacitors, c => Assert.Equal("Device:C", c.GetState_DesignItemId()));
            // C4 at (100.33, 45.72) mm is (3950, 1800) mils, with Y flipped against the A4 height
            // of 8268.
            Assert.Equal(Mils(3950, 8268 - 1800), capacitors[0].GetState_Location());
            // KiCad angle 90 becomes a 90 degree rotation.
            Assert.Equal(Sch.TRotationBy90.eRotate90, capacitors[1].GetState_Orientation());
            var ground = Added<Sch.ISch_PowerObject>(top, Sch.TObjectId.eSchPowerObject).Single();
            Assert.Equal("GND", ground.GetState_Text());
            // The power:GND symbol becomes a ground-style power object, not a component.
            Assert.Equal(Sch.TPowerObjectStyle.GndPower, ground.GetState_Style());
            Assert.Equal(2, Added<Sch.ISch_Wire>(top, Sch.TObjectId.eSchWire).Count);
            Assert.Single(Added<Sch.ISch_Junction>(top, Sch.TObjectId.eSchJunction));
            Assert.Equal("VOUT", Added<Sch.ISch_NetLabel>(top, Sch.TObjectId.eSchNetLabel).Single().GetState_Text());

            var sheetSymbol = Added<Sch.ISch_SheetSymbol>(top, Sch.TObjectId.eSchSheetSymbol).Single();
            // The sheet file reference is renamed to the SchDoc the sub-sheet is imported as.
            Assert.Equal("sub.SchDoc", sheetSymbol.GetState_SchSheetFileName().GetState_Text());
            var entry = Added<Sch.ISch_SheetEntry>(sheetSymbol, Sch.TObjectId.eSchSheetEntry).Single();
            Assert.Equal("IN", entry.GetState_Name());
            Assert.Equal(Sch.TPortIO.P_Input, entry.GetState_IOType());
            // The sheet's top at 40 mm rounds to 1575 mils and the pin at 45 mm to 1772, so the
            // entry sits 197 mils down.
            Assert.Equal((1772 - 1575) * 10000, entry.GetState_DistanceFromTop());
            var port = Added<Sch.ISch_Port>(schDocuments["sub.SchDoc"], Sch.TObjectId.eSchPort).Single();
            Assert.Equal("IN", port.GetState_Name());
            // The sub-sheet's hierarchical label becomes an input port there.
            Assert.Equal(Sch.TPortIO.P_Input, port.GetState_IOType());
        }

        [Fact]
        public void AFileThatIsMissingIsRefusedWithAMessage()
        {
            // Standard error is redirected to capture the message and restored in finally even if
            // an assertion fails.
            var error = Console.Error;
            var message = new StringWriter();
            Console.SetError(message);
            try
            {
                var controller = Load(Path.Combine(dir, "gone.kicad_sch"));
                // The missing file adds no document.
                Assert.Empty(ProjectOf(controller).Documents);
            }
            finally
            {
                Console.SetError(error);
            }
            // The message written to standard error names the missing file.
            Assert.Contains("gone.kicad_sch", message.ToString());
        }

        [Fact]
        public void OptionsAreSavedAndReadBack()
        {
            // Non-default values, including a layer mapping, are saved and then read by a fresh
            // instance.
            var options = new ImporterOptions();
            options.RecognizePowerPorts = false;
            options.FontName = "Arial";
            options.BoardLayerMap["User.1"] = new PCB.V7_Layer(TV6_Layer.eV6_Mechanical2);
            options.SavePreferences();

            var read = new ImporterOptions();
            // Constructing ImporterOptions loads the saved preferences.
            Assert.False(read.RecognizePowerPorts);
            Assert.Equal("Arial", read.FontName);
            Assert.Equal((uint)TV6_Layer.eV6_Mechanical2, read.BoardLayerMap["User.1"].ID);
        }
    }
}
