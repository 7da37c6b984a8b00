/*
 * Builds an exception-report block: a version header line, the first callstack rendered by its own
 * ToString, a line holding only a dot, then the Base64 exporter's text for the whole list. An
 * empty list yields an empty string, not even the header.
 */
using System.Text;

namespace Melnotro.Performance.ExportImport
{
    /// <summary>
    /// The class for export callstacks as Base64 encoded text and machine readable comment.
    /// </summary>
    public sealed class ExceptionReportCallstackExporter: CallstackTextExporter
    {
        private const int CallstackVersion = 2;

        public override string ExportToText(ICallstackList callstacks, IParameters parameters)
        {
            if (callstacks.Count < 1)
                return string.Empty;

            var result = new StringBuilder();
            result.AppendLine(string.Format("Callstack v{0}", CallstackVersion));
            result.AppendLine(callstacks[0].ToString(false, false));
            result.AppendLine(".");
            var exporter = new Base64MelnotroCallstackExporter();
            result.AppendLine(exporter.ExportToText(callstacks, parameters));

            return result.ToString();
        }
    }
}
