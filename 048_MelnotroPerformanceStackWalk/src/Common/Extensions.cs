using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Melnotro.Performance
{
    public static class Extensions
    {
        private static readonly string[] ByteSizeUnits = { "B", "KB", "MB", "GB", "TB" };

        /// <summary>
        /// Milliseconds with three decimals below one second, else seconds with three decimals.
        /// </summary>
        public static string ToStringRounded(this TimeSpan value)
        {
            return value.TotalSeconds < 1
                ? value.TotalMilliseconds.ToString("0.000", CultureInfo.InvariantCulture) + "ms"
                : value.TotalSeconds.ToString("0.000", CultureInfo.InvariantCulture) + "s";
        }

        public static string ToStringYesNo(this bool value) => value ? "Yes" : "No";

        /// <summary>
        /// Scales by 1024 to the largest unit that keeps the value at least 1, e.g. 1536 gives
        /// "1.50 KB".
        /// </summary>
        public static string ToStringByteSize(this long value)
        {
            double size = value;
            var unit = 0;
            while (Math.Abs(size) >= 1024 && unit < ByteSizeUnits.Length - 1)
            {
                size /= 1024;
                unit++;
            }
            return unit == 0
                ? value + " B"
                : size.ToString("0.00", CultureInfo.InvariantCulture) + " " + ByteSizeUnits[unit];
        }

        /// <summary>
        /// Decodes a UTF-16 buffer up to its first NUL character.
        /// </summary>
        public static string ByteArrayToUnicodeStr(this byte[] bytes)
        {
            var value = Encoding.Unicode.GetString(bytes);
            var end = value.IndexOf('\0');
            return end >= 0 ? value.Substring(0, end) : value;
        }

        /// <summary>
        /// The raw bytes of a structure as it is laid out for native code.
        /// </summary>
        public static byte[] AsByteArray<T>(this T value)
            where T : struct
        {
            var size = Marshal.SizeOf<T>();
            var bytes = new byte[size];
            var pointer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(value, pointer, false);
                Marshal.Copy(pointer, bytes, 0, size);
            }
            finally
            {
                Marshal.FreeHGlobal(pointer);
            }
            return bytes;
        }

        public static string GetProcessNameWithExt(this Process process) => Path.GetFileName(process.MainModule.FileName);
    }
}
