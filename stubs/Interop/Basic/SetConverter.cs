// Stand-in for the host interop helper that packs Delphi-style sets of enum values into bytes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Basic
{
    public static class SetConverter<T> where T : struct, IConvertible
    {
        // A set holds one bit per ordinal; it takes 1, 2 or 4 bytes, or one byte per eight ordinals past that.
        static int ByteCount()
        {
            int max = Enum.GetValues(typeof(T)).Cast<object>().Select(Convert.ToInt32).DefaultIfEmpty(0).Max();
            int count = max / 8 + 1;
            return count == 3 ? 4 : count;
        }

        public static byte[] SetToByteArray(IEnumerable<T> values)
        {
            byte[] data = new byte[ByteCount()];
            foreach (T value in values ?? Enumerable.Empty<T>())
                SetValue(value, ref data);
            return data;
        }

        public static void SetValue(T value, ref byte[] data)
        {
            if (data == null) data = new byte[ByteCount()];
            int ordinal = Convert.ToInt32(value);
            data[ordinal / 8] |= (byte)(1 << (ordinal % 8));
        }

        public static bool ContainsValue(byte value, byte[] data)
        {
            return data != null && value / 8 < data.Length && (data[value / 8] & (1 << (value % 8))) != 0;
        }

        public static T[] ByteArrayToSet(byte[] data)
        {
            return Enum.GetValues(typeof(T)).Cast<T>()
                .Where(value => ContainsValue((byte)Convert.ToInt32(value), data)).ToArray();
        }
    }
}
