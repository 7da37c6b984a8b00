/*
 * Round-trips harness files through HarnessSaveLoadUtils and FileFormatUtils. A diagram holding
 * one two-vertex wire is saved as ASCII, recognised by its header and loaded back with the same
 * wire. The same kind of diagram is exported as SVG, and the test checks that the SVG embeds a
 * PNG. Files with no harness header, and paths that do not exist, give no serializer. Every file
 * goes under the temp folder with a "harness-tests-" prefix.
 */
using System.IO;
using Melnotro.Har.Base;
using Melnotro.Sch.DataModel.EngineObjects.Harness;
using Melnotro.Sch.DataModel.FileFormats;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Objects.Harness;
using rt_basic;
using RT_SchDataModel;
using Rt_Schematic;
using Xunit;

namespace Harness.Tests
{
    public class HarnessSaveLoadTests
    {
        private static string TempFile(string name) => Path.Combine(Path.GetTempPath(), "harness-tests-" + name);

        [Fact]
        public void WiringDiagramSavedAsAsciiLoadsBackWithItsWire()
        {
            var diagram = SchHarnessWiringDiagram.Create(new SchDataHarnessWiringDiagram(null, TObjectId.eHarnessWiringDiagram));
            var wire = new SchDataWire(null, TObjectId.eWire);
            // A horizontal wire from (10, 20) to (90, 20).
            wire.GetVertices().Add(new TLocation { X = 10, Y = 20 });
            wire.GetVertices().Add(new TLocation { X = 90, Y = 20 });
            diagram.DataObject.Add(wire);
            string path = TempFile("diagram-ascii.WirDoc");

            Assert.True(HarnessSaveLoadUtils.Instance.SaveHarnessWiringDiagram(diagram, path, TSerializerType.eASCII1, TFileFormatVersion.eTFF_Version_5, false));
            // The document's load picks the serializer from the file's header, as FileLoad does.
            Assert.True(FileFormatUtils.GetHarnessSerializerFromFileName(path, out _, out TSerializerType serializer));
            Assert.Equal(TSerializerType.eASCII1, serializer);

            var loaded = SchHarnessWiringDiagram.Create(new SchDataHarnessWiringDiagram(null, TObjectId.eHarnessWiringDiagram));
            Assert.True(HarnessSaveLoadUtils.Instance.LoadHarnessWiringDiagram(loaded, path, serializer, TFileFormatVersion.eTFF_Version_5, false));

            // The loaded diagram holds one object, and vertex 2 has X 90, so vertices are counted
            // from 1 and the second point survives the round trip.
            Assert.Equal(1, loaded.DataObject.Count());
            var loadedWire = (SchDataWire)loaded.DataObject.GetAt(0);
            Assert.Equal(90, loadedWire.GetVertices().GetLocation(2).X);
        }

        [Fact]
        public void SvgExportWritesTheDiagramAsAnSvgFile()
        {
            var diagram = SchHarnessWiringDiagram.Create(new SchDataHarnessWiringDiagram(null, TObjectId.eHarnessWiringDiagram));
            var wire = new SchDataWire(null, TObjectId.eWire);
            wire.GetVertices().Add(new TLocation { X = 1000000, Y = 2000000 });
            wire.GetVertices().Add(new TLocation { X = 9000000, Y = 2000000 });
            diagram.DataObject.Add(wire);
            string path = TempFile("diagram.svg");
            // Deleted first, so the checks below only pass on a file this export wrote.
            File.Delete(path);
            // The painter takes its fonts and preferences from the host's schematic server.
            SCH.GlobalVars.SchServer = Interop.HostObject.Create<ISch_ServerInterface>(typeof(SCHInterfaces.IPreferences));

            Assert.True(HarnessSaveLoadUtils.Instance.Save_HarnessWiringDiagram_Svg(path, diagram));

            string svg = File.ReadAllText(path);
            Assert.StartsWith("<svg", svg);
            // The drawing is carried inside the SVG as a base64 PNG data URI.
            Assert.Contains("data:image/png;base64,", svg);
        }

        [Fact]
        public void AFileWithoutAHarnessHeaderHasNoHarnessSerializer()
        {
            string path = TempFile("plain.txt");
            File.WriteAllText(path, "not a harness document");

            Assert.False(FileFormatUtils.GetHarnessSerializerFromFileName(path, out _, out _));
            // A path with no file behind it also returns false.
            Assert.False(FileFormatUtils.GetHarnessSerializerFromFileName(TempFile("missing.WirDoc"), out _, out _));
        }
    }
}
