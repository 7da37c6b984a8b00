/*
 * Finds a Begin marker followed by an End marker, takes the text from the start of the first to
 * the end of the second, strips both markers and all line breaks, Base64-decodes what is left and
 * passes the bytes to MelnotroCallstackImporter. The static IsBase64Callstack overloads only check
 * that both markers are present in that order, so callers can probe a string or stream before
 * choosing this importer. Marker searches ignore case.
 */
using System;
using System.IO;
using System.Text;

namespace Melnotro.Performance.ExportImport
{
    /// <summary>
    /// Represents a melnotro callstack importer by using base64 decoding.
    /// </summary>
    public sealed class Base64MelnotroCallstackImporter : CallstackTextImporter
    {
        /// <summary>
        /// This caps the bytes read when probing a stream at 1 MiB, so only the start of a larger
        /// input is searched for the markers.
        /// </summary>
        private const int MaxFileSize = 1048576;

        public static bool IsBase64Callstack(Stream stream)
        {
            // The leaveOpen argument is true, and the position is saved and restored, so after
            // probing the caller can pass the same stream to an importer.
            using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8, true))
            {
                long startPosition = stream.Position;
                byte[] bytes = reader.ReadBytes(Math.Min((int)stream.Length, MaxFileSize));
                stream.Position = startPosition;
                return IsBase64Callstack(Encoding.UTF8.GetString(bytes));
            }
        }

        public static bool IsBase64Callstack(string value)
        {
            int startIndex;
            int endIndex;
            return TryGetBase64Indexes(value, out startIndex, out endIndex);
        }

        public override void ImportFromText(string value, out ICallstackList callstacks, out IParameters parameters)
        {
            // A null or empty input raises ArgumentNullException, and text without both markers
            // raises InvalidDataException.
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException();
            }

            string base64Text;
            if (!TryGetBase64Text(value, out base64Text))
            {
                throw new InvalidDataException();
            }

            ImportFromBase64Text(base64Text, out callstacks, out parameters);
        }

        private static bool TryGetBase64Indexes(string value, out int startIndex, out int endIndex)
        {
            startIndex = value.IndexOf("====== Melnotro Callstack Begin ======", StringComparison.OrdinalIgnoreCase);
            if (startIndex == -1)
            {
                endIndex = -1;
                return false;
            }

            // The search for the End marker starts after the whole Begin marker, so an End marker
            // counts only when it follows the Begin marker.
            endIndex = value.IndexOf("====== Melnotro Callstack End ======", startIndex + "====== Melnotro Callstack Begin ======".Length, StringComparison.OrdinalIgnoreCase);
            if (endIndex > 0)
            {
                // This moves endIndex past the End marker so that the substring taken in
                // TryGetBase64Text includes it, which RemoveBoundary needs because it cuts a fixed
                // marker length from each end.
                endIndex += "====== Melnotro Callstack End ======".Length;
            }

            return endIndex != -1;
        }

        private static bool TryGetBase64Text(string value, out string base64Text)
        {
            int startIndex;
            int endIndex;
            if (!TryGetBase64Indexes(value, out startIndex, out endIndex))
            {
                base64Text = null;
                return false;
            }

            base64Text = value.Substring(startIndex, endIndex - startIndex);
            return true;
        }

        private static string RemoveBoundary(string valueWithBoundary)
        {
            string value = valueWithBoundary.Trim().Remove(0, "====== Melnotro Callstack Begin ======".Length);
            value = value.Remove(value.Length - "====== Melnotro Callstack End ======".Length);
            // This removes the line breaks left by the exporter's 80-character wrapping, so
            // FromBase64String receives one continuous string.
            value = value.Replace("\r", "").Replace("\n", "");
            return value;
        }

        private static byte[] Base64Decode(string base64EncodedData)
        {
            // Convert.FromBase64String throws FormatException when the remaining text is not valid
            // Base64.
            return Convert.FromBase64String(base64EncodedData);
        }

        private void ImportFromBase64Text(string base64Text, out ICallstackList callstacks, out IParameters parameters)
        {
            MelnotroCallstackImporter melnotroCallstackImporter = new MelnotroCallstackImporter();
            melnotroCallstackImporter.ImportFromBytes(Base64Decode(RemoveBoundary(base64Text)), out callstacks, out parameters);
        }
    }
}
