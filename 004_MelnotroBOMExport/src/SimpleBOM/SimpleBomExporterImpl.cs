/*
 * Writes a fixed-width plain-text bill of materials: a title block with the document name and
 * creation time, a column header, then rows for each schema component. A group component lists its
 * children's designators, wrapped onto continuation lines under the Components column. A single
 * component uses its own Designator parameter. The header and then the data go through the same
 * writer, and the file path is returned once both are done.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Melnotro.BOM;
using Melnotro.BOM.Schema;

namespace Melnotro.BOM.Export.SimpleBOM
{
    internal sealed class SimpleBomExporterImpl : BomExporterAsyncImpl
    {
        public override async Task<string[]> ExportAsync()
        {
            // No encoding is passed, so the writer uses StreamWriter's default UTF-8 encoding.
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
            var header = "Bill of Material for " + schema.DocumentFileName + "\r\n"
                + "On " + schema.CreatedAt.ToShortDateString() + " at " + schema.CreatedAt.ToLongTimeString() + "\r\n"
                + "\r\n"
                + " Comment             Pattern     Quantity  Components                   Description\r\n"
                + "-----------------------------------------------------------------------------------\r\n";
            // The header string already ends in a line break, so WriteLineAsync adds one empty
            // line between the dashed rule and the first data row.
            await writer.WriteLineAsync(header).ConfigureAwait(false);
        }

        private async Task WriteData(TextWriter writer, IBomSchema schema)
        {
            foreach (var component in schema.Components)
            {
                var designatorLines = new List<string>();
                string line;

                if (component.IsGroup())
                {
                    line = "";
                    foreach (var child in component.AsGroup().Components)
                    {
                        var designator = child.Parameters.StrValue["Designator"];
                        // The check counts only the designator, not the ", " separator, so a kept
                        // line can reach 29 characters. E.g. a line of 25 characters plus "C10"
                        // gives 28 > 27, so the line is flushed and C10 starts a new one.
                        if (line.Length + designator.Length > 27)
                        {
                            designatorLines.Add(line);
                            line = "";
                        }
                        if (line != "")
                        {
                            line += ", ";
                        }
                        line += designator;
                    }
                }
                else
                {
                    line = component.Parameters.StrValue["Designator"];
                }

                // An empty line here (a group with no children, or an empty designator) adds
                // nothing to designatorLines, so that component writes no row at all.
                if (line != "")
                {
                    designatorLines.Add(line);
                }

                for (var i = 0; i < designatorLines.Count; i++)
                {
                    if (i == 0)
                    {
                        // Column widths are: comment 19, footprint 13, quantity right-aligned in
                        // 4, then four spaces and designators in 28. PadRight never truncates, so
                        // a longer value pushes every later column to the right.
                        await writer.WriteLineAsync(
                            " " + component.Parameters.StrValue["Comment"].PadRight(19)
                            + " " + component.Parameters.StrValue["Footprint"].PadRight(13)
                            + " " + component.Quantity.ToString().PadLeft(4)
                            + "    " + designatorLines[i].PadRight(28)
                            + " " + component.Parameters.StrValue["Description"]).ConfigureAwait(false);
                    }
                    else
                    {
                        // The 43 spaces match the first row's prefix: 1+19+1+13+1+4+4 = 43. This
                        // puts continuation designators directly under the first line's
                        // designators.
                        await writer.WriteLineAsync(new string(' ', 43) + designatorLines[i]).ConfigureAwait(false);
                    }
                }
            }
        }
    }
}
