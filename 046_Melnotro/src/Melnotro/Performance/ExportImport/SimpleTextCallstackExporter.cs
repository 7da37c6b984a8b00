/*
 * Debug text export: callstacks are sorted by timestamp, and each kept frame name goes on its own
 * line, one callstack after another with no separator.
 */
using System.Collections.Generic;
using System.Text;

namespace Melnotro.Performance.ExportImport
{
    /// <summary>
    /// The class for export callstacks as text. Created only for debugging purpose.
    /// </summary>
    public sealed class SimpleTextCallstackExporter: CallstackTextExporter
    {
        private static void WriteStacksText(StringBuilder sb, IList<ICallstack> callstacks)
        {
            foreach (var callstack in callstacks)
            {
                foreach (var frame in callstack.Frames)
                {
                    // Managed frames are written only when named; unmanaged frames are always
                    // written, so an unnamed one produces a blank line.
                    if (!frame.IsManaged || !string.IsNullOrEmpty(frame.Name))
                        sb.AppendLine(frame.Name);
                }
            }
        }

        public override string ExportToText(ICallstackList callstacks, IParameters parameters)
        {
            if (callstacks.Count == 0)
                return string.Empty;

            var sb = new StringBuilder();
            if (callstacks != null)
            {
                var sortedCallstacksList = GetSortedCallstacks(callstacks);
                WriteStacksText(sb, sortedCallstacksList);
            }

            return sb.ToString();
        }
    }
}
