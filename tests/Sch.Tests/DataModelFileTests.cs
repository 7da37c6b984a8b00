using System.IO;
using Autofac;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.FileFormats;
using Melnotro.Sch.DataModel.ImportExport.Types;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Serialization;
using rt_basic;
using RT_SchDataModel;
using Rt_Schematic;
using Xunit;

namespace Sch.Tests
{
    public class DataModelFileTests
    {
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
            wire.GetVertices().Add(new TLocation { X = 10, Y = 20 });
            wire.GetVertices().Add(new TLocation { X = 90, Y = 20 });
            sheet.Add(wire);
            string path = TempFile("sheet.SchDoc");

            Assert.True(SchDataModel.Instance.ExportObject(sheet, path, TSerializerType.eBinary, TFileFormatVersion.eV5, null, out string error), error);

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
                reader.StartStream(string.Empty, "FileHeader");
                reader.Import_Instruction(ref code, "RECORD");
                reader.Import_String(ref header, "HEADER");
                reader.Import_LongInt(ref weight, "Weight");
                Assert.Equal(("Cylelor for Windows - Schematic Capture Binary File Version 5.0", 2), (header, weight));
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
            // The wire lies on the sheet itself, so it has no owner slot.
            Assert.Equal(-1, loadedWire.GetOwnerIndexForSave());
            Assert.Equal(2, loadedWire.GetVertices().Count());
            Assert.Equal(90, loadedWire.GetVertices().GetLocation(2).X);
        }

        [Fact]
        public void LibrarySavedInTheV5FormatLoadsBackItsComponentAndPin()
        {
            // The exporter asks the container the data model sets up for the schematic features.
            DXP.GlobalVars.Client ??= Interop.HostObject.Create<RT_ClientServerInterface.IClient>();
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

            Assert.True(SchDataModel.Instance.ImportComponent(path, "res_0805", TSerializerType.eBinary, TFileFormatVersion.eV5, null, out var loaded, out error), error);
            Assert.Equal("RES_0805", loaded.GetLibReference());
            var loadedPin = Assert.IsType<SchDataPin>(Assert.Single(((SchDataComponent)loaded).GetObjects<ISchDataObject>()));
            Assert.Equal((30, 40), (loadedPin.GetLocation().X, loadedPin.GetLocation().Y));
            Assert.NotNull(Melnotro.Sch.DataModel.Utils.SaveLoadUtilsBase.LoadComponent(path, "RES_0805", TSerializerType.eBinary, TFileFormatVersion.eFileFormatVersion_Melnotro5));
            Assert.False(SchDataModel.Instance.ImportComponent(path, "CAP_0805", TSerializerType.eBinary, TFileFormatVersion.eV5, null, out loaded, out error));
        }

        [Fact]
        public void FileKindIsDetectedFromTheHeader()
        {
            string asciiSheet = TempFile("sheet.asc");
            using (var writer = SchDataModel.Instance.GetSerializer(TSerializerType.eASCII1, asciiSheet, SchDataSerializer.ModeCreate) as SchDataSerializer)
            {
                writer.StartStream(string.Empty, "FileHeader");
                writer.Export_Instruction(0, "RECORD");
                writer.Export_String("Cylelor for Windows - Schematic Capture Ascii File Version 5.0", "HEADER");
                writer.Export_LongInt(4, "MinorVersion");
            }
            string binaryLibrary = TempFile("library.lib");
            using (var writer = new SchDataSerializerBinary(binaryLibrary, SchDataSerializer.ModeCreate))
            {
                writer.Export_String("Schematic Library Editor Binary File Version 2.0", "HEADER");
            }
            string binarySheet = TempFile("sheet.sch");
            File.WriteAllText(binarySheet, "Advanced Schematic Binary File Version 1.2 \x1A\0\0");
            string other = TempFile("notes.txt");
            File.WriteAllText(other, "Schematic notes\r\nsecond line");

            Assert.Equal(TFileKind.eCylelorSchematicAsciiV50, FileFormatUtils.GetFileKindFromFileName(asciiSheet));
            Assert.Equal(TFileKind.eCylelorLibraryBinaryV40, FileFormatUtils.GetFileKindFromFileName(binaryLibrary));
            Assert.Equal(TFileKind.eCylelorSchematicBinaryV40, FileFormatUtils.GetFileKindFromFileName(binarySheet));
            Assert.Equal(TFileKind.eCylelorUnknown, FileFormatUtils.GetFileKindFromFileName(other));
            Assert.Equal(TFileKind.eCylelorUnknown, FileFormatUtils.GetFileKindFromFileName(TempFile("missing.sch")));
        }

        [Fact]
        public void ExportingAnObjectWithoutAnExporterFailsWithAMessage()
        {
            var wire = new SchDataWire(null, TObjectId.eWire);

            Assert.False(SchDataModel.Instance.ExportObject(wire, TempFile("wire.SchDoc"), TSerializerType.eBinary, TFileFormatVersion.eV5, null, out string error));
            Assert.Contains("not supported", error);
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
                Assert.False(reader.StreamExists(string.Empty, "Storage"));
                Assert.Throws<IOException>(() => reader.StartStream(string.Empty, "Storage"));
                reader.StartStream(string.Empty, "FileHeader");
                byte code = 9;
                reader.Import_Instruction(ref code, "RECORD");
                int weight = 0, missing = -1;
                Assert.True(reader.Import_LongInt(ref weight, "WEIGHT"));
                Assert.False(reader.Import_LongInt(ref missing, "MinorVersion"));
                Assert.Equal((0, 7, -1), (code, weight, missing));
            }
        }

        [Fact]
        public void PartNamesAreLettersForDotNamingAndNumbersOtherwise()
        {
            var dotNaming = new SchDataComponentInfo(0);
            var numericNaming = new SchDataComponentInfo(1);

            Assert.Equal(("A", "Z", "AA"), (dotNaming.GetPartName(1), dotNaming.GetPartName(26), dotNaming.GetPartName(27)));
            Assert.Equal("3", numericNaming.GetPartName(3));
        }
    }
}
