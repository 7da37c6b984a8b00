/*
 * Formats a byte count as text in the largest unit from bytes to GB that keeps the number below
 * 1024, scaling by powers of 1024.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Melnotro.Edp.ComponentSearch.View.ViewModels
{
    class SizeCalculator
    {
        public enum SizeUnits
        {
            Byte, kB, MB, GB
        }
        private static int kbyteSize = 1024;

        private static SizeUnits GetFormat(long value)
        {
            SizeUnits result = SizeUnits.Byte;
            List<SizeUnits> sizes = Enum.GetValues(typeof(SizeUnits)).Cast<SizeUnits>().ToList();
            for (int i = 0; i < sizes.Count; i++)
            {
                result = sizes[i];
                // Unit i fits while value is below 1024^(i+1); for example 1536 passes bytes and
                // stops at kB, and values of 1024^4 or more stay on GB.
                if (value < Math.Pow(kbyteSize, i + 1))
                {
                    break;
                }
            }
            return result;
        }
        public static string GetFormattedSize(long value)
        {
            SizeUnits size = GetFormat(value);
            // The unit's enum position is the exponent: 1536 / 1024^1 = 1.5, printed "1.50 kB".
            return string.Format("{0:0.00} {1}", value / Math.Pow(kbyteSize, (int)size), size.ToString());
        }

    }
}
