/*
 * Writes the BOM as delimited text. ExportAsync builds a BomGrid from the manager and deletes any
 * existing output file. It then writes one header line of column captions and one line per
 * component through a single StreamWriter. Subclasses choose the divider and may override
 * EscapeValue, which runs on each data value before the value is wrapped in double quotes.
 */
namespace Melnotro.BOM.Export.Exporters
{
    using System;
    using System.IO;
    using System.Text;
    using System.Threading.Tasks;

    internal class BaseTextExporterImpl : BomExporterAsyncImpl
    {
        private readonly string parameterDivider;

        protected BaseTextExporterImpl(string parameterDivider)
        {
            this.parameterDivider = parameterDivider;
        }

        public override async Task<string[]> ExportAsync()
        {
            var grid = new BomGrid(Manager);
            string outputFile = Configuration.OutputFile;
            
            if (File.Exists(outputFile))
            {
                try
                {
                    File.Delete(outputFile);
                }
                catch
                {
                    // Any exception from the delete is replaced by FileLockedCannotWriteException
                    // carrying the path, and the original exception is not kept.
                    throw new FileLockedCannotWriteException(outputFile);
                }
            }

            using (var stream = FileUtils.CreateWithDirectories(outputFile))
            {
                using (var writer = new StreamWriter(stream, Configuration.Encoding))
                {
                    await WriteHeader(writer, grid)
                        .ConfigureAwait(false);
                    await WriteData(writer, grid)
                        .ConfigureAwait(false);
                    // The path is returned only after both sections are written. The using blocks
                    // then flush and close the writer and the stream.
                    return new[] {outputFile};
                }
            }
        }

        public override bool SupportsTemplate => false;

        /// <summary>
        /// Identity by default, so plain text values pass through unchanged apart from the
        /// surrounding quotes added in WriteData.
        /// </summary>
        protected virtual string EscapeValue(string value) => value;

        private async Task WriteHeader(TextWriter writer, BomGrid grid)
        {
            var stringBuilder = new StringBuilder();
            foreach (var column in grid.Columns)
            {
                // The divider goes before every caption except the first, so with a comma divider,
                // captions A, B and C give A,B,C.
                if (stringBuilder.Length > 0)
                    stringBuilder.Append(parameterDivider);
                stringBuilder.Append(column.Caption);
            }
            // WriteLineAsync appends its own newline after the explicit CRLF, so an empty line
            // follows the header row.
            await writer.WriteLineAsync(stringBuilder + "\r\n").ConfigureAwait(false);
        }

        private async Task WriteData(TextWriter writer, BomGrid grid)
        {
            foreach (var row in grid.Rows)
            {
                var stringBuilder = new StringBuilder();
                foreach (var rowValue in row.Values)
                {
                    if (stringBuilder.Length > 0)
                        stringBuilder.Append(parameterDivider);
                    // Unlike header captions, each value is converted to a string, escaped and
                    // quoted; a value 5 becomes "5" and a value of 2.5 becomes "2.5".
                    stringBuilder.Append("\"" + EscapeValue(ConvertFrom<object>.ToString(rowValue.Value)) + "\"");
                }
                await writer.WriteLineAsync(stringBuilder.ToString()).ConfigureAwait(false);
            }
        }
    }
}
