// Stand-in for the host's Melnotro.Controls.Wpf.Helpers.OrderPropertyHelper: sort keys for natural ordering.
using System.Text.RegularExpressions;

namespace Melnotro.Controls.Wpf.Helpers
{
    public static class OrderPropertyHelper
    {
        /// <summary>Pads each run of digits, so that an ordinal sort puts "2" before "10".</summary>
        public static string FormatForNaturalOrdering(string value)
        {
            return value == null ? string.Empty : Regex.Replace(value, @"\d+", m => m.Value.PadLeft(20, '0'));
        }
    }
}
