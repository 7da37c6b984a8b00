/*
 * Checks the text formats "CSV", "SimpleBOM" and "SimpleCSV". Export writes to a fresh folder,
 * asserts that exactly that one file was reported, and returns the file's text.
 */
using System.IO;
using Melnotro.BOM;
using Melnotro.BOM.Export;
using Xunit;

namespace Bom.Tests
{
    public class TextExportTests
    {
        private static string Export(IBomManager manager, string format)
        {
            // The format name prefixes the random folder, so files from different formats are easy
            // to tell apart.
            var file = Path.Combine(Path.GetTempPath(), "BomTests", format + Path.GetRandomFileName(), "out.txt");
            var written = manager.Export(format, new BomExportConfiguration { OutputFile = file });
            Assert.Equal(new[] { file }, written);
            return File.ReadAllText(file);
        }

        [Fact]
        public void CsvExportQuotesEachValueOfTheVisibleColumnsUnderTheirAliases()
        {
            var manager = BomBuilder.Active(new[] { "Designator=R1", "Comment=10\"k" }, new[] { "Designator=R2", "Comment=1k, 1%" });
            manager.Options.VisibleOrder.Add(System.Tuple.Create("Designator", 80));
            manager.Options.VisibleOrder.Add(System.Tuple.Create("Comment", 80));
            manager.Options.ColumnsAliases.Add("Comment", "Value");

            // The header is unquoted and followed by a blank line. Values are quoted, with inner
            // quotes doubled. The two replacements turn both LF and CRLF endings into CRLF, so
            // "\r\n" becomes "\r\r\n" and then "\r\n" again.
            Assert.Equal("Designator,Value\r\n\r\n\"R1\",\"10\"\"k\"\r\n\"R2\",\"1k, 1%\"\r\n", Export(manager, "CSV").Replace("\n", "\r\n").Replace("\r\r", "\r"));
        }

        [Fact]
        public void SimpleBomLinesUpColumnsAndSkipsRowsWithoutDesignator()
        {
            // The second row has an empty designator, so it must be left out of the output.
            var manager = BomBuilder.Manager(
                new[] { "Designator=R1", "Comment=10k", "Footprint=0603", "Description=Resistor" },
                new[] { "Designator=", "Comment=Glue" });

            var lines = Export(manager, "SimpleBOM").Replace("\r", "").Split('\n');

            Assert.Equal("Bill of Material for Board.PrjPcb", lines[0]);
            Assert.Equal(" 10k                 0603             1    R1                           Resistor", lines[6]);
            // The blank line right after R1 shows that the Glue row was skipped.
            Assert.Equal("", lines[7]);
        }

        [Fact]
        public void SimpleCsvWritesOneQuotedLinePerComponent()
        {
            var manager = BomBuilder.Manager(new[] { "Designator=C1", "Comment=1u", "Footprint=0402", "Description=Cap" }, new[] { "Designator=J1", "Comment=2\"", "Footprint=Hdr", "Description=Pin" });

            var lines = Export(manager, "SimpleCSV").Replace("\r", "").Split('\n');

            // Footprint is headed "Pattern" in this format.
            Assert.Equal("\"Comment\",\"Pattern\",\"Quantity\",\"Components\",\"Description\"", lines[3]);
            Assert.Equal("\"1u\",\"0402\",\"1\",\"C1\",\"Cap\"", lines[6]);
            // The value 2" is written with its quote doubled inside the surrounding quotes.
            Assert.Equal("\"2\"\"\",\"Hdr\",\"1\",\"J1\",\"Pin\"", lines[7]);
        }
    }
}
