/*
 * Serializes the callstacks to bytes with MelnotroCallstackExporter, Base64-encodes them into
 * lines of at most 80 characters, and wraps the block between a Begin marker line and an End
 * marker line; the stream export inherited from the text exporter base writes this same string.
 */
using System;
using System.Text;

namespace Melnotro.Performance.ExportImport
{
    /// <summary>
    /// Represents a melnotro callstack exporter by using base64 encoding.
    /// </summary>
    public sealed class Base64MelnotroCallstackExporter : CallstackTextExporter
    {
        /// <summary>
        /// This is the width of each Base64 line, so a 200-character encoding is split into lines
        /// of 80, 80 and 40.
        /// </summary>
        private const int MaxLineLength = 80;

        public override string ExportToText(ICallstackList callstacks, IParameters parameters)
        {
            MelnotroCallstackExporter melnotroCallstackExporter = new MelnotroCallstackExporter();
            return AddBoundary(Base64Encode(melnotroCallstackExporter.ExportToBytes(callstacks, parameters)));
        }

        private static string AddBoundary(string value)
        {
            return "====== Melnotro Callstack Begin ======\r\n" + value + "\r\n====== Melnotro Callstack End ======";
        }

        private static string Base64Encode(byte[] bytes)
        {
            string base64Text = Convert.ToBase64String(bytes);
            StringBuilder builder = new StringBuilder();
            while (!string.IsNullOrEmpty(base64Text))
            {
                int length = base64Text.Length > MaxLineLength ? MaxLineLength : base64Text.Length;
                builder.AppendLine(base64Text.Substring(0, length));
                base64Text = base64Text.Remove(0, length);
            }
            // AppendLine leaves a line break after the last chunk, and Trim drops it so that
            // AddBoundary's own CRLF separators do not add a blank line before the End marker.
            return builder.ToString().Trim();
        }
    }
}
