// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Common.UI.HelperClasses.Drawing.AlphanumericComparator: natural text order.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Melnotro.Designer.SystemDesign.Common.UI.HelperClasses.Drawing
{
    public class AlphanumericComparator : IComparer<string>
    {
        /// <summary>Compares runs of digits by number and other runs as text, so "X2" comes before "X10".</summary>
        public int Compare(string x, string y)
        {
            var a = Regex.Split(x ?? string.Empty, "([0-9]+)");
            var b = Regex.Split(y ?? string.Empty, "([0-9]+)");
            for (var i = 0; i < Math.Min(a.Length, b.Length); i++)
            {
                var result = i % 2 == 1 && a[i].Length + b[i].Length < 36
                    ? decimal.Parse(a[i]).CompareTo(decimal.Parse(b[i]))
                    : string.Compare(a[i], b[i], StringComparison.CurrentCulture);
                if (result != 0)
                    return result;
            }
            return a.Length.CompareTo(b.Length);
        }
    }
}
