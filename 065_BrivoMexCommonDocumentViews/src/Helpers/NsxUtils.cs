using System;
using System.Linq;

namespace BrivoMex.Common.DocumentViews.Helpers
{
    /// <summary>
    /// A text frame on a sheet is a block of simulator text when its first line is ".NSX"; the
    /// block runs to a ".ENDNSX" line or to the end of the text.
    /// </summary>
    public static class NsxUtils
    {
        private const string BlockStart = ".NSX";
        private const string BlockEnd = ".ENDNSX";

        private static string[] GetLines(string text)
        {
            return (text ?? string.Empty).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
        }

        public static bool IsNsxBlock(string text)
        {
            return string.Equals(GetLines(text).First().Trim(), BlockStart, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The lines of the block without its start and end lines.
        /// </summary>
        public static string GetNsxText(string text)
        {
            var lines = GetLines(text).Skip(1).TakeWhile(x => !string.Equals(x.Trim(), BlockEnd, StringComparison.OrdinalIgnoreCase));
            return string.Join(Environment.NewLine, lines);
        }
    }
}
