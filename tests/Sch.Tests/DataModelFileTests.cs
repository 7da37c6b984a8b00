/*
 * Round-trips schematic data through the file formats. Tests save sheets, a library and raw
 * serializer streams to temp files, read them back down to record and stream level, and compare
 * the loaded objects with the originals. Some tests use raw data objects with the data model
 * singleton. Others switch the IoC container to SchDesign's, or build one through ModelContext,
 * before saving engine objects. SVG export through the painter, header-based file kind detection,
 * failing exports, serializer key lookup and part naming are covered too.
 */
using System.IO;
using System.Linq;
using Autofac;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.FileFormats;
using Melnotro.Sch.DataModel.ImportExport.Types;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Serialization;
using Melnotro.Sch.DataModel.Utils;
using rt_basic;
using RT_SchDataModel;
using Rt_Schematic;
using Xunit;

namespace Sch.Tests
{
    public class DataModelFileTests
    {
        /// <summary>
        /// Names are fixed, so each run overwrites the previous run's file in the system temp
        /// folder.
        /// </summary>
        private static string TempFile(string name) => Path.Combine(Path.GetTempPath(), "sch-tests-" + name);

        [Fact]
        public void SheetSavedInTheV5FormatLoadsBack()
        {
            var sheet = new SchDataSheet(null, TObjectId.eSheet);
            sheet.SetSnapGridSize(25);
            sheet.SetTitleBlockOn(true);
            sheet.SetReferenceZonesOn(false);
            sheet.SetTemplateFileName("A4.SchDot");
            var wire = new SchDataWire(null, TObjectId.eWire);
            wire.SetColor(128);
            wire.SetGraphicallyLocked(true);
            wire.GetVertices().Add(new TLocation { X = 10, Y = 20 });
            wire.GetVertices().Add(new TLocation { X = 90, Y = 20 });
            sheet.Add(wire);
            string path = TempFile("sheet.SchDoc");

            // The export's error text doubles as the assertion message when saving fails.
            Assert.True(SchDataModel.Instance.ExportObject(sheet, path, TSerializerType.eBinary, TFileFormatVersion.eV5, null, out string error), error);

            // The binary form is a compound file with one stream for each section.
            using (var storage = OpenMcdf.RootStorage.OpenRead(path))
            {
                // Exactly these three streams exist, compared in sorted order.
                Assert.Equal(new[] { "Additional", "FileHeader", "Storage" }, storage.EnumerateEntries().Select(entry => entry.Name).OrderBy(name => name));
                Assert.True(storage.OpenStream("FileHeader").Length > 0);
            }
            // The current format reads the records of this V5 file.
            FileFormatBase format = SchDataModel.Instance.GetFileFormat(TFileFormatVersion.eFileFormatCurrent);
            var loadedSheet = new SchDataSheet(null, TObjectId.eSheet);
            var loadedWire = new SchDataWire(null, TObjectId.eWire);
            byte code = 0;
            string header = string.Empty;
            int weight = 0;
            using (var reader = (SchDataSerializer)SchDataModel.Instance.GetSerializer(TSerializerType.eBinary, path, 0))
            {
                Assert.True(reader.StreamExists(string.Empty, "Storage"));
                Assert.True(reader.StreamExists(string.Empty, "Additional"));
                // The header stream opens with a RECORD instruction, then HEADER and Weight.
                // Weight is 2, one for each record that follows: the sheet and the wire.
                reader.StartStream(string.Empty, "FileHeader");
                reader.Import_Instruction(ref code, "RECORD");
                reader.Import_String(ref header, "HEADER");
                reader.Import_LongInt(ref weight, "Weight");
                Assert.Equal(("Cylelor for Windows - Schematic Capture Binary File Version 5.0", 2), (header, weight));
                // Records come back in save order, sheet first, then wire. A further read returns
                // false once none remain.
                Assert.True(reader.Import_Instruction(ref code, "RECORD"));
                Assert.Equal(31, code);
                format.ImportFromFile(reader, loadedSheet);
                Assert.True(reader.Import_Instruction(ref code, "RECORD"));
                Assert.Equal(27, code);
                format.ImportFromFile(reader, loadedWire);
                Assert.False(reader.Import_Instruction(ref code, "RECORD"));
            }

            Assert.Equal(25, loadedSheet.GetSnapGridSize());
            Assert.True(loadedSheet.GetTitleBlockOn());
            Assert.False(loadedSheet.GetReferenceZonesOn());
            Assert.Equal("A4.SchDot", loadedSheet.GetTemplateFileName());
            Assert.Equal(128u, loadedWire.GetColor());
            Assert.True(loadedWire.GetGraphicallyLocked());
            // The wire lies on the sheet itself, so it has no owner slot.
            Assert.Equal(-1, loadedWire.GetOwnerIndexForSave());
            Assert.Equal(2, loadedWire.GetVertices().Count());
            // Vertices are numbered from 1, so vertex 2 is the second one added, (90, 20).
            Assert.Equal(90, loadedWire.GetVertices().GetLocation(2).X);
        }

        /// <summary>The sheet's components with their comment and pins, its ports, net labels and wires, one a line.</summary>
        private static string Describe(SchSheet sheet) => string.Join("\n",
            new SchIterator(sheet, TLookupDepth.eSingleLevel, new TObjectSet(TObjectId.eComponent, TObjectId.ePort, TObjectId.eNetLabel, TObjectId.eWire)).Select(item => item switch
            {
                SchComponent component => $"{component.GetState_Designator().GetState_Text()} {component.GetState_LibReference()} {component.GetState_Comment().GetState_Text()}" +
                    string.Concat(new SchIterator(component, TLookupDepth.eSingleLevel, TObjectId.ePin).Cast<SchPin>().Select(pin =>
                        $" [{pin.GetState_Designator()} {pin.GetState_Name()} {pin.GetState_PinLength()} {pin.GetState_Orientation()} {pin.GetState_Electrical()} {pin.GetState_Location().X},{pin.GetState_Location().Y}]")),
                SchPort port => $"port {port.GetState_Name()} {port.GetState_IOType()} {port.GetState_Width()} font {port.GetState_FontId()}",
                SchWire wire => $"wire {wire.GetState_Vertex(1).X},{wire.GetState_Vertex(1).Y} {wire.GetState_Vertex(2).X},{wire.GetState_Vertex(2).Y}",
                _ => $"label {item.GetState_Text()}",
            }));

        [Theory]
        [InlineData(TSerializerType.eBinary)]
        [InlineData(TSerializerType.eASCII1)]
        public void SheetSavedInEitherV5FormKeepsItsDesignatorsLibraryReferencesPinsAndPort(TSerializerType form)
        {
            // SchDesign's container is set before its engine objects are built and saved.
            IoCProvider.SetContainer(SchDesign.Container);
            var sheet = SchDesign.TwoResistorSheet();
            string path = TempFile("resistors-" + form + ".SchDoc");

            // The same form and format version are used for both save and load.
            Assert.True(SaveLoadUtilsBase.SaveSheetFile(sheet, path, form, TFileFormatVersion.eFileFormatVersion_Melnotro5, false));
            var loaded = SchDesign.Create<SchSheet>(TObjectId.eSheet);
            Assert.True(SaveLoadUtilsBase.LoadSheetFile(loaded, path, form, TFileFormatVersion.eFileFormatVersion_Melnotro5, false));

            // These checks keep Describe from being empty, so the equality below cannot pass
            // trivially.
            Assert.Contains("R1 RES 1k [1 A1 1000000 ", Describe(sheet));
            Assert.Contains("port OUT " + TPortIO.ePortOutput + " 3000000", Describe(sheet));
            Assert.Equal(Describe(sheet), Describe(loaded));
        }

        [Fact]
        public void SkippedRecordsKeepTheirSlotSoLaterOwnersStayRight()
        {
            IoCProvider.SetContainer(SchDesign.Container);
            var sheet = SchDesign.TwoResistorSheet();
            string path = TempFile("resistors-richtext.SchDoc");
            Assert.True(SaveLoadUtilsBase.SaveSheetFile(sheet, path, TSerializerType.eASCII1, TFileFormatVersion.eFileFormatVersion_Melnotro5, false));

            // A rich-text record (code 240), which the loader skips, right after the sheet's own
            // record: the writer counted its slot, so every owner index from 1 on is one higher.
            var lines = File.ReadAllLines(path).ToList();
            lines.Insert(2, "|RECORD=240|OwnerIndex=-1");
            // The header's Weight is raised by one to count the inserted record.
            lines[0] = System.Text.RegularExpressions.Regex.Replace(lines[0], @"\|Weight=(\d+)", m => "|Weight=" + (int.Parse(m.Groups[1].Value) + 1));
            // Only owner indexes of 1 and up are raised, for example OwnerIndex=1 becomes 2; 0 and
            // -1 are left alone. Lines are rejoined with CRLF.
            File.WriteAllText(path, string.Join("\r\n", lines.Select(line => System.Text.RegularExpressions.Regex.Replace(line, @"\|OwnerIndex=([1-9]\d*)", m => "|OwnerIndex=" + (int.Parse(m.Groups[1].Value) + 1)))) + "\r\n");
            var loaded = SchDesign.Create<SchSheet>(TObjectId.eSheet);
            Assert.True(SaveLoadUtilsBase.LoadSheetFile(loaded, path, TSerializerType.eASCII1, TFileFormatVersion.eFileFormatVersion_Melnotro5, false));

            // An identical result shows the loader counted the skipped record's slot when
            // resolving owners.
            Assert.Equal(Describe(sheet), Describe(loaded));
        }

        [Fact]
        public void SvgExportOfASheetDrawsItsWiresAndComponentsPins()
        {
            IoCProvider.SetContainer(SchDesign.Container);
            var sheet = SchDesign.TwoResistorSheet();
            // The background is white so drawn pixels stand out.
            sheet.SetState_AreaColor(0xFFFFFF);
            var wire = new SchIterator(sheet, TLookupDepth.eSingleLevel, TObjectId.eWire).Cast<SchWire>().First();
            // This value is expected to show in the bitmap as Color.Blue.
            wire.SetState_Color(0xFF0000);
            // The data model's painter; the host's preferences and wire manager stand in.
            var painter = (Melnotro.Sch.Painter.SchPainter)PainterFactory.Instance.GetPainter();
            painter.Context.Preferences = Interop.HostObject.Create<SCHInterfaces.IPreferences>();
            painter.Context.WireManager = Interop.HostObject.Create<SCHInterfaces.IWirerManager>();
            painter.Context.Settings.Optimized = true; // no text: fonts need WPF
            string path = TempFile("resistors.svg");

            // 250 by 200 pixels over (-500, -500)-(2000, 1500) mils: 10 mils a pixel.
            painter.SetVirtualRectOnRect(new TRect { Right = 250, Bottom = 200 }, -5000000, 15000000, 20000000, -5000000);
            painter.Export_ToSvg(sheet, path);

            string svg = File.ReadAllText(path);
            // The bitmap is embedded as base64, so the text between "base64," and the next quote
            // is the PNG.
            string png = svg.Substring(svg.IndexOf("base64,") + 7).Split('"')[0];
            using (var bitmap = new System.Drawing.Bitmap(new MemoryStream(System.Convert.FromBase64String(png))))
            {
                int wireColor = System.Drawing.Color.Blue.ToArgb();
                // The wire from R1-1 to R2-1 runs at y 0 from x 100 to 1100 mils: row 150, columns 60 to 160.
                Assert.All(new[] { 65, 80, 120, 155 }, x => Assert.Equal(wireColor, bitmap.GetPixel(x, 150).ToArgb()));
                // Row 120 is y 300 mils, away from the wire.
                Assert.NotEqual(wireColor, bitmap.GetPixel(100, 120).ToArgb());
                // R1's free pin 2 runs at y 1000 from x 0 to 100 mils.
                Assert.NotEqual(bitmap.GetPixel(55, 70).ToArgb(), bitmap.GetPixel(55, 50).ToArgb());
            }
        }

        [Fact]
        public void LibrarySavedInTheV5FormatLoadsBackItsComponentAndPin()
        {
            // The exporter asks the container the data model sets up for the schematic features.
            DXP.GlobalVars.Client ??= Interop.HostObject.Create<RT_ClientServerInterface.IClient>();
            // ModelContext registers into a fresh builder, and the built container replaces the
            // current one.
            var builder = new ContainerBuilder();
            ModelContext.Init(builder);
            IoCProvider.SetContainer(builder.Build());
            var library = new SchDataLibrary(null, TObjectId.eLibrary);
            var component = new SchDataComponent(null, TObjectId.eComponent);
            component.SetLibReference("RES_0805");
            var pin = new SchDataPin(null, TObjectId.ePin);
            pin.SetLocation(new TLocation { X = 30, Y = 40 });
            component.Add(pin);
            library.AddComponent(component);
            string path = TempFile("library.SchLib");

            Assert.True(SchDataModel.Instance.ExportObject(library, path, TSerializerType.eBinary, TFileFormatVersion.eV5, null, out string error), error);

            // Asking for "res_0805" finds RES_0805, so the name lookup ignores case.
            Assert.True(SchDataModel.Instance.ImportComponent(path, "res_0805", TSerializerType.eBinary, TFileFormatVersion.eV5, null, out var loaded, out error), error);
            Assert.Equal("RES_0805", loaded.GetLibReference());
            // The loaded component's only child object is the saved pin, at the same location.
            var loadedPin = Assert.IsType<SchDataPin>(Assert.Single(((SchDataComponent)loaded).GetObjects<ISchDataObject>()));
            Assert.Equal((30, 40), (loadedPin.GetLocation().X, loadedPin.GetLocation().Y));
            // The utility loader also finds the component, this time by its exact name.
            Assert.NotNull(Melnotro.Sch.DataModel.Utils.SaveLoadUtilsBase.LoadComponent(path, "RES_0805", TSerializerType.eBinary, TFileFormatVersion.eFileFormatVersion_Melnotro5));
            // A name not in the library makes the import return false.
            Assert.False(SchDataModel.Instance.ImportComponent(path, "CAP_0805", TSerializerType.eBinary, TFileFormatVersion.eV5, null, out loaded, out error));
        }

        [Fact]
        public void FileKindIsDetectedFromTheHeader()
        {
            string asciiSheet = TempFile("sheet.asc");
            // An ASCII file whose first record carries the ASCII sheet header string.
            using (var writer = SchDataModel.Instance.GetSerializer(TSerializerType.eASCII1, asciiSheet, SchDataSerializer.ModeCreate) as SchDataSerializer)
            {
                writer.StartStream(string.Empty, "FileHeader");
                writer.Export_Instruction(0, "RECORD");
                writer.Export_String("Cylelor for Windows - Schematic Capture Ascii File Version 5.0", "HEADER");
                writer.Export_LongInt(4, "MinorVersion");
            }
            string binaryLibrary = TempFile("library.lib");
            // A binary file holding only a library header string.
            using (var writer = new SchDataSerializerBinary(binaryLibrary, SchDataSerializer.ModeCreate))
            {
                writer.Export_String("Schematic Library Editor Binary File Version 2.0", "HEADER");
            }
            string binarySheet = TempFile("sheet.sch");
            // A sheet header written as raw text, ending in the bytes shown.
            File.WriteAllText(binarySheet, "Advanced Schematic Binary File Version 1.2 \x1A\0\0");
            string other = TempFile("notes.txt");
            // Text that merely begins with a schematic word, with CRLF or with a leading LF, is
            // not a known kind.
            File.WriteAllText(other, "Schematic notes\r\nsecond line");
            string unixText = TempFile("unix.txt");
            File.WriteAllText(unixText, "\nSchematic notes\nsecond line");

            Assert.Equal(TFileKind.eCylelorSchematicAsciiV50, FileFormatUtils.GetFileKindFromFileName(asciiSheet));
            Assert.Equal(TFileKind.eCylelorLibraryBinaryV40, FileFormatUtils.GetFileKindFromFileName(binaryLibrary));
            Assert.Equal(TFileKind.eCylelorSchematicBinaryV40, FileFormatUtils.GetFileKindFromFileName(binarySheet));
            Assert.Equal(TFileKind.eCylelorUnknown, FileFormatUtils.GetFileKindFromFileName(other));
            Assert.Equal(TFileKind.eCylelorUnknown, FileFormatUtils.GetFileKindFromFileName(unixText));
            // A missing file yields the unknown kind instead of throwing.
            Assert.Equal(TFileKind.eCylelorUnknown, FileFormatUtils.GetFileKindFromFileName(TempFile("missing.sch")));
        }

        [Fact]
        public void ExportingAnObjectWithoutAnExporterFailsWithAMessage()
        {
            var wire = new SchDataWire(null, TObjectId.eWire);

            // A bare wire has no exporter, so the export returns false with a message saying it is
            // not supported.
            Assert.False(SchDataModel.Instance.ExportObject(wire, TempFile("wire.SchDoc"), TSerializerType.eBinary, TFileFormatVersion.eV5, null, out string error));
            Assert.Contains("not supported", error);
            // Asking for a format version that has none throws ApplicationException.
            Assert.Throws<System.ApplicationException>(() => SchDataModel.Instance.GetFileFormat(TFileFormatVersion.eV4));
        }

        [Fact]
        public void ReadingAMissingStreamFailsAndAMissingKeyKeepsTheDefault()
        {
            string path = TempFile("keys.asc");
            using (var writer = new SchDataSerializer(TSerializerType.eASCII1, path, SchDataSerializer.ModeCreate))
            {
                writer.StartStream(string.Empty, "FileHeader");
                writer.Export_Instruction(0, "RECORD");
                writer.Export_LongInt(7, "Weight");
            }

            using (var reader = new SchDataSerializer(TSerializerType.eASCII1, path, 0))
            {
                // A missing stream is reported false by StreamExists, and opening it throws
                // IOException.
                Assert.False(reader.StreamExists(string.Empty, "Storage"));
                Assert.Throws<IOException>(() => reader.StartStream(string.Empty, "Storage"));
                reader.StartStream(string.Empty, "FileHeader");
                // Code starts at 9, so reading 0 proves the instruction was taken from the file.
                byte code = 9;
                reader.Import_Instruction(ref code, "RECORD");
                int weight = 0, missing = -1;
                // "WEIGHT" finds the key saved as "Weight", so key lookup ignores case.
                Assert.True(reader.Import_LongInt(ref weight, "WEIGHT"));
                // An absent key returns false and leaves the variable at its prior value, -1.
                Assert.False(reader.Import_LongInt(ref missing, "MinorVersion"));
                Assert.Equal((0, 7, -1), (code, weight, missing));
            }
        }

        [Fact]
        public void PartNamesAreLettersForDotNamingAndNumbersOtherwise()
        {
            // Argument 0 names parts by letters and 1 by numbers.
            var dotNaming = new SchDataComponentInfo(0);
            var numericNaming = new SchDataComponentInfo(1);

            // Letters count like spreadsheet columns: 1 is A, 26 is Z and 27 rolls over to AA.
            Assert.Equal(("A", "Z", "AA"), (dotNaming.GetPartName(1), dotNaming.GetPartName(26), dotNaming.GetPartName(27)));
            Assert.Equal("3", numericNaming.GetPartName(3));
        }
    }
}
