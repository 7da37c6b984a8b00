/*
 * Round-trip and format tests for the callstack exporters and importers: zipped file, Base64 text
 * block, exception report, PerfView XML and plain text report. Report builds one shared sample of
 * two stacks on thread 7 plus report-level parameters, and each test exports that sample. Most
 * tests then either import the output back and compare it with IsEqualTo, or parse the output and
 * check exact lines, attributes and times. Stack builds each callstack frame by frame and keeps
 * the stack's module list in step with the frames.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Melnotro.Performance;
using Melnotro.Performance.ExportImport;
using Melnotro.Performance.StackWalk;
using Xunit;

namespace Performance.Tests
{
    public class CallstackReportTests
    {
        /// <summary>
        /// Module with PDB data and base 0x10000, so frame 0x10100 lies 0x100 into it; the PerfView
        /// test checks that the PDB GUID is written for this module.
        /// </summary>
        private static readonly ModuleInfo App = new ModuleInfo(0x10000, 0x5000, @"C:\Program\App.exe")
        {
            PdbInfo = new PdbInfo(Guid.NewGuid(), 3, "App.pdb"),
        };

        /// <summary>
        /// Module without PDB data, used to check that no PDBGuid attribute is written; frame
        /// 0x70200 lies 0x200 past its base 0x70000.
        /// </summary>
        private static readonly ModuleInfo Kernel = new ModuleInfo(0x70000, 0x9000, @"C:\Windows\kernel32.dll");

        /// <summary>
        /// Builds a callstack from (ip, name, module) tuples in the order given, top frame first,
        /// as the PerfView caller chain test relies on.
        /// </summary>
        private static Callstack Stack(int threadId, long timestamp, params (long ip, string name, ModuleInfo module)[] frames)
        {
            var stack = new Callstack(threadId, timestamp);
            foreach (var (ip, name, module) in frames)
            {
                stack.Frames.Add(new CallstackFrame(ip, false) { Name = name, ModuleInfo = module });
                // A module is listed once per stack even when several frames fall in it, so the
                // second stack lists App and Kernel once each.
                if (!stack.Modules.Contains(module))
                {
                    stack.Modules.Add(module);
                }
            }
            return stack;
        }

        /// <summary>
        /// Two stacks with 15000 time units between them; the second adds a Layout frame above the
        /// first stack's frames and carries a Comment parameter. Report parameters mix string,
        /// integer and double values so each exporter's handling of every type is checked.
        /// </summary>
        private static (ICallstackList, IParameters) Report()
        {
            var callstacks = new CallstackList();
            var first = Stack(7, 1000, (0x10100, "App.exe!Paint", App), (0x70200, "kernel32.dll!BaseThreadInitThunk", Kernel));
            first.Parameters.SetIntegerValue("CallstackIndex", 1);
            callstacks.AddCallstack(first);
            var second = Stack(7, 16000, (0x10180, "App.exe!Layout", App), (0x10100, "App.exe!Paint", App), (0x70200, "kernel32.dll!BaseThreadInitThunk", Kernel));
            second.Parameters.SetIntegerValue("CallstackIndex", 2);
            second.Parameters.SetStringValue("Comment", "Message processing is too long.");
            callstacks.AddCallstack(second);

            var parameters = new Parameters();
            parameters.SetStringValue("ComputerName", "BENCH");
            parameters.SetIntegerValue("TotalPhysicalMemory", 17179869184);
            parameters.SetDoubleValue("Load", 0.5);
            return (callstacks, parameters);
        }

        [Fact]
        public void ZippedReportFileImportsBackEqual()
        {
            var (callstacks, parameters) = Report();
            // A unique temp name with the zip extension keeps parallel runs apart; the finally
            // block removes the file even when an assertion fails.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + Consts.MelnotroCallstackFileZipExtension);
            try
            {
                new ZipMelnotroCallstackExporter().ExportToFile(path, callstacks, parameters);
                new ZipMelnotroCallstackImporter().ImportFromFile(path, out var imported, out var importedParameters);

                Assert.True(callstacks.IsEqualTo(imported));
                Assert.True(parameters.IsEqualTo(importedParameters));
                // Index 1 is the second stack, the only one with a Comment, so the per-stack
                // parameters must survive the zip as well.
                Assert.Equal("Message processing is too long.", imported[1].Parameters.GetStringValue("Comment"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ZipWithOtherContentIsRejected()
        {
            using (var stream = new MemoryStream())
            {
                using (var zip = new Ionic.Zip.ZipFile())
                {
                    zip.AddEntry("Other.txt", "text");
                    zip.Save(stream);
                }
                // Saving leaves the stream at its end, so it is rewound before the importer reads
                // it. An archive holding only an unrelated entry must be refused with a plain
                // Exception and this message.
                stream.Position = 0;
                var error = Assert.Throws<Exception>(() => new ZipMelnotroCallstackImporter().ImportFromStream(stream, out _, out _));
                Assert.Equal("Wrong zip archive content.", error.Message);
            }
        }

        [Fact]
        public void Base64BlockIsFoundBetweenMarkersInText()
        {
            var (callstacks, parameters) = Report();
            var block = new Base64MelnotroCallstackExporter().ExportToText(callstacks, parameters);
            // Each line of the block is at most 80 characters once a trailing carriage return is
            // trimmed, so CRLF line ends do not count.
            Assert.All(block.Split('\n'), line => Assert.True(line.TrimEnd('\r').Length <= 80));

            // The block is embedded between other mail text to check that the importer finds it by
            // its markers and ignores the text around it.
            var mail = "Hello,\r\nthe report follows.\r\n" + block + "\r\nRegards";
            Assert.True(Base64MelnotroCallstackImporter.IsBase64Callstack(mail));
            new Base64MelnotroCallstackImporter().ImportFromText(mail, out var imported, out var importedParameters);

            Assert.True(callstacks.IsEqualTo(imported));
            Assert.True(parameters.IsEqualTo(importedParameters));
        }

        [Fact]
        public void TextWithoutBothMarkersHoldsNoBlock()
        {
            var importer = new Base64MelnotroCallstackImporter();
            Assert.False(Base64MelnotroCallstackImporter.IsBase64Callstack("no report here"));
            // A prefix marker with no suffix is not enough to count as a block.
            Assert.False(Base64MelnotroCallstackImporter.IsBase64Callstack(Consts.CallstackBase64Prefix + "\r\nAAAA"));
            // A suffix placed before the prefix does not count either; the markers must come in
            // order.
            Assert.False(Base64MelnotroCallstackImporter.IsBase64Callstack(Consts.CallstackBase64Suffix + "\r\n" + Consts.CallstackBase64Prefix));
            Assert.Throws<InvalidDataException>(() => importer.ImportFromText("no report here", out _, out _));
            // Text without a block throws InvalidDataException, while an empty string throws
            // ArgumentNullException instead.
            Assert.Throws<ArgumentNullException>(() => importer.ImportFromText("", out _, out _));
        }

        [Fact]
        public void ExceptionReportShowsFirstStackAndCarriesAllInItsBlock()
        {
            var (callstacks, _) = Report();
            // Parameters may be null for this exporter.
            var text = new ExceptionReportCallstackExporter().ExportToText(callstacks, null);

            var lines = text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            Assert.Equal("Callstack v2", lines[0]);
            // Each line is the frame address, its offset from the module base and the module file
            // name, in 16 hex digits: 0x10100 - 0x10000 gives +100 in App.exe. Only the first
            // stack is shown, and a lone dot ends it.
            Assert.Equal("0000000000010100 +0000000000000100 App.exe", lines[1]);
            Assert.Equal("0000000000070200 +0000000000000200 kernel32.dll", lines[2]);
            Assert.Equal(".", lines[3]);
            // The same text holds a Base64 block that carries all stacks, so importing it restores
            // both stacks, not just the one shown.
            new Base64MelnotroCallstackImporter().ImportFromText(text, out var imported, out _);
            Assert.True(callstacks.IsEqualTo(imported));
            // An empty list gives an empty string rather than a header with no stacks.
            Assert.Equal(string.Empty, new ExceptionReportCallstackExporter().ExportToText(new CallstackList(), null));
        }

        [Fact]
        public void PerfViewXmlSharesFramesAndChainsStacksToTheirCallers()
        {
            var (callstacks, parameters) = Report();
            var bytes = new PerfviewCallstackExporter().ExportToBytes(callstacks, parameters);

            var source = XDocument.Load(new MemoryStream(bytes)).Root.Element("StackSource");
            var modules = source.Element("Modules").Elements("Module").ToList();
            Assert.Equal(new[] { "C:\\Program\\App.exe", "C:\\Windows\\kernel32.dll" }, modules.Select(m => m.Value));
            // BaseAddr is written in hex without a prefix: 0x10000 becomes "10000".
            Assert.Equal("10000", (string)modules[0].Attribute("BaseAddr"));
            // The PDB GUID is written as 32 uppercase hex digits with no dashes.
            Assert.Equal(App.PdbInfo.PdbGuid.ToString("N").ToUpper(), (string)modules[0].Attribute("PDBGuid"));
            Assert.Null(modules[1].Attribute("PDBGuid"));

            var frames = source.Element("Frames").Elements("Frame").ToDictionary(f => (string)f.Attribute("ID"), f => f.Value);
            // Five frame entries across the two stacks collapse to three distinct frames, because
            // Paint and BaseThreadInitThunk are written once and shared.
            Assert.Equal(3, frames.Count);
            var stacks = source.Element("Stacks").Elements("Stack").ToDictionary(s => (string)s.Attribute("ID"));
            var samples = source.Element("Samples").Elements("Sample").ToList();
            // Times are measured from the first stack: 1000 gives 0.000 and 16000 gives 1.500, so
            // a gap of 15000 units reads as 1.5.
            Assert.Equal(new[] { "0.000", "1.500" }, samples.Select(s => (string)s.Attribute("Time")));

            var names = new System.Collections.Generic.List<string>();
            // Walks from the second sample's stack up through CallerID links until -1, collecting
            // each frame's name. This recovers the stack top frame first.
            for (var id = (string)samples[1].Attribute("StackID"); id != "-1"; id = (string)stacks[id].Attribute("CallerID"))
            {
                names.Add(frames[(string)stacks[id].Attribute("FrameID")]);
            }
            Assert.Equal(new[] { "App.exe!Layout", "App.exe!Paint", "kernel32.dll!BaseThreadInitThunk" }, names);

            new PerfviewCallstackImporter().ImportFromBytes(bytes, out _, out var importedParameters);
            Assert.Equal("BENCH", importedParameters.GetStringValue("ComputerName"));
            Assert.Equal(17179869184, importedParameters.GetIntegerValue("TotalPhysicalMemory"));
        }

        [Fact]
        public void PerfViewSampleTimesKeepAPointWhereTheCultureUsesAComma()
        {
            // de-DE formats decimals with a comma, so this checks that sample times are written
            // with a point whatever the thread culture.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var (callstacks, parameters) = Report();
                var samples = XDocument.Load(new MemoryStream(new PerfviewCallstackExporter().ExportToBytes(callstacks, parameters)))
                    .Descendants("Sample");
                Assert.Equal(new[] { "0.000", "1.500" }, samples.Select(s => (string)s.Attribute("Time")));
            }
            finally
            {
                // The culture is restored so later tests on this thread are not affected.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TextReportListsKnownParametersModulesAndStacksByTime()
        {
            var (callstacks, parameters) = Report();
            var text = new TextReportCallstackExporter().ExportToText(callstacks, parameters);
            var lines = text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            Assert.Equal("Computer name         : BENCH", lines[0]);
            // 17179869184 bytes is 16 × 1024³, shown as 16.00 GB.
            Assert.Equal("Total physical memory : 16.00 GB", lines[1]);
            Assert.Equal("Callstacks captured   : 2", lines[2]);
            // Only known parameters are listed; the double Load value gets no line.
            Assert.DoesNotContain(lines, l => l.StartsWith("Load "));
            // Carriage returns are stripped so the check holds whatever the newline style. The
            // second stack is listed by its index with thread and capture time relative to the
            // first stack.
            Assert.Contains("\nCallstack 2 for thread Id7, capture time 1.500", text.Replace("\r", ""));
            Assert.Contains("1 App.exe!Layout", lines);
        }
    }
}
