/*
 * Tests the report helpers. They extract the report template from a zip archive into a folder
 * named per report, fill the header signatures with board and analyzer data, read the analyzer
 * version from an extensions registry file, and cut a marked section out of report text. Each test
 * works in a unique temp folder that Dispose removes. The registry tests write a file one folder
 * above the analyzer assembly and delete it in finally, so no run leaves it behind for the next.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Interop;
using PDNAnalyzer;
using PDNAnalyzer.Source_Code.Report;
using PDNAnalyzer.Source_Code.Report.Parts;
using PDNAnalyzer.Source_Code.Report.ReportDataUnits;
using RT_PCB;
using Xunit;

namespace Simulation.Tests
{
    public class PdnaReportTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own GUID-named folder and
        /// repeated runs never see each other's extracted reports.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "pdna-report-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Builds an in-memory zip with one Template/report.html entry holding html. The archive
        /// writes its central directory when it is disposed, which is why ToArray runs after the
        /// inner using has closed it.
        /// </summary>
        private static byte[] Template(string html)
        {
            using (var stream = new MemoryStream())
            {
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Create))
                using (var writer = new StreamWriter(archive.CreateEntry("Template/report.html").Open(), Encoding.UTF8))
                {
                    writer.Write(html);
                }
                return stream.ToArray();
            }
        }

        [Fact]
        public void HeaderIsFilledInTheReportExtractedFromTheTemplateArchive()
        {
            string html = "<h1>" + SimulationReportPartHeader.InReportSignatureTitle + "</h1><p>"
                + SimulationReportPartHeader.InReportSignaturePDNAnalyzerVersion + "</p><p>"
                + SimulationReportPartHeader.InReportSignaturePCBDesignName + "</p>";
            string name = "Rails_1";
            // The second extraction with the same name finds Rails_1 already taken. It renames the
            // report to Rails_1_(0) through the ref parameter and still writes report.html there.
            string first = ReportUtils.ExtractTemplateArchive(folder, ref name, Template(html));
            string secondName = "Rails_1";
            string second = ReportUtils.ExtractTemplateArchive(folder, ref secondName, Template(html));
            Assert.Equal(Path.Combine(folder, "Rails_1") + "/report.html", first.Replace('\\', '/'));
            Assert.Equal("Rails_1_(0)", secondName);
            Assert.True(File.Exists(second));

            // The version comes from the extensions registry one folder above the analyzer's assembly.
            string dll = typeof(SimulatorManager).Assembly.Location;
            // Cutting the file name off keeps the trailing separator, so for example bin\A.dll
            // becomes bin\ and then bin\..\ExtensionsRegistry.xml.
            string registry = dll.Substring(0, dll.Length - Path.GetFileName(dll).Length) + "..\\ExtensionsRegistry.xml";
            File.WriteAllText(registry, "<Extensions><Item HRID=\"PDN Analyzer\"><Version>3.2.1</Version></Item></Extensions>");
            var board = HostObject.Create<IPCB_Board>();
            HostObject.Answer(board, "GetState_FileName", Path.Combine(folder, "Main.PcbDoc"));
            // Every iterator the board creates returns null from FirstPCBObject, so any walk over
            // board objects during Insert sees an empty board.
            HostObject.Answer(board, "BoardIterator_Create", args =>
            {
                var empty = HostObject.Create<IPCB_BoardIterator>();
                HostObject.Answer(empty, "FirstPCBObject", none => null);
                return empty;
            });
            string report = File.ReadAllText(first);
            try
            {
                SimulationReportPartHeader.Insert(new SimulatorManager(board), Path.Combine(folder, "Rails.pdna"), ref report);
            }
            finally
            {
                File.Delete(registry);
            }
            // The title becomes the board file name without its extension, and the version is
            // taken from the registry item whose HRID matches. The design name is the full file
            // name.
            Assert.Equal("<h1>Main</h1><p>3.2.1</p><p>Main.PcbDoc</p>", report);
        }

        [Fact]
        public void VersionFallsBackToTheAssemblyWhenTheRegistryLacksTheAnalyzer()
        {
            string dll = typeof(SimulatorManager).Assembly.Location;
            string registry = dll.Substring(0, dll.Length - Path.GetFileName(dll).Length) + "..\\ExtensionsRegistry.xml";
            File.WriteAllText(registry, "<Extensions><Item HRID=\"Other\"><Version>3.2.1</Version></Item></Extensions>");
            try
            {
                // The registry holds only an item with another HRID, so the Ex lookup must give
                // the same result as GetPDNAnalyzerVersion.
                Assert.Equal(DataUnitReportHeader.GetPDNAnalyzerVersion(null), DataUnitReportHeader.GetPDNAnalyzerVersionEx(null));
            }
            finally
            {
                File.Delete(registry);
                // Also deletes a _tmpcopy beside the registry, so a copy left by the lookup does
                // not outlive the test.
                File.Delete(registry + "_tmpcopy");
            }
        }

        [Fact]
        public void SignedPartIsCutOutAndAMissingEndFails()
        {
            string text = "a<!--start-->row<!--end-->z";
            int index;
            // For a<!--start-->row<!--end-->z, the part is returned with both markers and removed
            // from text, leaving az. index is 1, the position right after a where the part began.
            Assert.Equal("<!--start-->row<!--end-->", ReportUtils.ExtractSignedPart(ref text, "<!--start-->", "<!--end-->", out index));
            Assert.Equal("az", text);
            Assert.Equal(1, index);
            // Once no start marker remains the call returns null. With the final flag true, a
            // start marker without an end throws instead.
            Assert.Null(ReportUtils.ExtractSignedPart(ref text, "<!--start-->", "<!--end-->", out index, true));
            text = "<!--start-->row";
            Assert.Throws<Exception>(() => ReportUtils.ExtractSignedPart(ref text, "<!--start-->", "<!--end-->", out index, true));
        }

        public void Dispose()
        {
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
