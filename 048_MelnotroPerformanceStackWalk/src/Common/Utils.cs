using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Melnotro.Performance
{
    public static class Utils
    {
        /// <summary>
        /// Names of window messages that the monitor reports; WM_USER and WM_APP ranges are given
        /// as offsets.
        /// </summary>
        private static readonly Dictionary<uint, string> MessageNames = new Dictionary<uint, string>
        {
            { 0x0002, "WM_DESTROY" }, { 0x0005, "WM_SIZE" }, { 0x000F, "WM_PAINT" }, { 0x0010, "WM_CLOSE" },
            { 0x0014, "WM_ERASEBKGND" }, { 0x0020, "WM_SETCURSOR" }, { 0x0084, "WM_NCHITTEST" },
            { 0x0100, "WM_KEYDOWN" }, { 0x0101, "WM_KEYUP" }, { 0x0102, "WM_CHAR" }, { 0x0111, "WM_COMMAND" },
            { 0x0112, "WM_SYSCOMMAND" }, { 0x0113, "WM_TIMER" }, { 0x0200, "WM_MOUSEMOVE" },
            { 0x0201, "WM_LBUTTONDOWN" }, { 0x0202, "WM_LBUTTONUP" }, { 0x0203, "WM_LBUTTONDBLCLK" },
            { 0x0204, "WM_RBUTTONDOWN" }, { 0x0205, "WM_RBUTTONUP" }, { 0x020A, "WM_MOUSEWHEEL" },
        };

        public static void CheckIndex(int index, int count)
        {
            if (index < 0 || index >= count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), $"Index {index} is out of range [0, {count}).");
            }
        }

        /// <summary>
        /// The current local time in 100 ns ticks, as DateTime counts them.
        /// </summary>
        public static long GetCurrentTimestamp() => DateTime.Now.Ticks;

        public static string GetEntryAssemblyDirectory()
        {
            return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }

        /// <summary>
        /// Returns " (NAME)" for a known window message, else an empty string.
        /// </summary>
        public static string GetMessageDetails(uint message)
        {
            string name;
            if (message >= 0x8000 && message < 0xC000)
            {
                name = "WM_APP+" + (message - 0x8000);
            }
            else if (message >= 0x0400 && message < 0x8000)
            {
                name = "WM_USER+" + (message - 0x0400);
            }
            else if (!MessageNames.TryGetValue(message, out name))
            {
                return string.Empty;
            }
            return " (" + name + ")";
        }
    }
}
