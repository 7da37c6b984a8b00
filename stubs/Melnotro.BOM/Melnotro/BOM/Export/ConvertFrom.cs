// Stand-in for the host BOM engine's Melnotro.BOM.Export.ConvertFrom: parameter values as text.
using System;
using System.Globalization;

namespace Melnotro.BOM.Export
{
    public static class ConvertFrom<T>
    {
        public static string ToString(T value) => Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
    }
}
