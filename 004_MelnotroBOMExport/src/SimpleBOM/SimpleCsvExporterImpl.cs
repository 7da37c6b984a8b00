/*
 * Writes the bill of materials as CSV: a quoted title block, a quoted column header row, then one
 * line per schema component with every field in double quotes. Quantity is written unescaped as a
 * number, and every other field goes through EscapeQuotes. The header and the data share one
 * writer, and the output path is returned after both are written.
 */
using System.IO;
using System.Threading.Tasks;
using Melnotro.BOM;
using Melnotro.BOM.Schema;

namespace Melnotro.BOM.Export.SimpleBOM
{
    internal sealed class SimpleCsvExporterImpl : BomExporterAsyncImpl
    {
        public override async Task<string[]> ExportAsync()
        {
            // StreamWriter is created without an encoding, so its default UTF-8 is used.
            using (var stream = FileUtils.CreateWithDirectories(Configuration.OutputFile))
            using (var writer = new StreamWriter(stream))
            {
                await WriteHeader(writer, Manager.Schema).ConfigureAwait(false);
                await WriteData(writer, Manager.Schema).ConfigureAwait(false);
                return new[] { Configuration.OutputFile };
            }
        }

        public override bool SupportsTemplate
        {
            get { return false; }
        }

        private async Task WriteHeader(TextWriter writer, IBomSchema schema)
        {
            var header = "\"Bill of Material for " + schema.DocumentFileName + "\"\r\n"
                + "\"On " + schema.CreatedAt.ToShortDateString() + " at " + schema.CreatedAt.ToLongTimeString() + "\"\r\n"
                + "\r\n"
                + "\"Comment\",\"Pattern\",\"Quantity\",\"Components\",\"Description\"\r\n"
                + "\r\n";
            // The header ends in an empty line, and WriteLineAsync appends another line break, so
            // two blank lines separate the column row from the data.
            await writer.WriteLineAsync(header).ConfigureAwait(false);
        }

        private async Task WriteData(TextWriter writer, IBomSchema schema)
        {
            foreach (var component in schema.Components)
            {
                // Quotes inside a value are doubled so each field stays intact.
                // Group designators are written as a single value.
                await writer.WriteLineAsync(string.Format("\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\"",
                    EscapeQuotes(component.Parameters.StrValue["Comment"]),
                    EscapeQuotes(component.Parameters.StrValue["Footprint"]),
                    component.Quantity,
                    EscapeQuotes(component.Parameters.StrValue["Designator"]),
                    EscapeQuotes(component.Parameters.StrValue["Description"]))).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Doubles each embedded quote, e.g. 10"x5 becomes 10""x5. A null value is returned as
        /// null, and string.Format then writes it as an empty field between the quotes.
        /// </summary>
        private static string EscapeQuotes(string value)
        {
            return value == null ? null : value.Replace("\"", "\"\"");
        }
    }
}
