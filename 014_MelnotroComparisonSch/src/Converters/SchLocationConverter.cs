/*
 * Formats a location in the document's unit when a schematic document context is present. The unit
 * may be mils or millimetres, and the text has the shape "{X=...,Y=...}". Any other case goes
 * through the static ToString, which renders the location's point.
 */
using rt_basic;
using Melnotro.Comparison.Contracts;
using EDP;
using Melnotro.Comparison.Sch.Context;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchLocationConverter : IValueConverter<TLocation>
    {
        public static string ToString(TLocation value)
        {
            return Helper.ToPoint(value).ToString();
        }

        string IValueConverter<TLocation>.ToString(TLocation value, IComparisonContext context)
        {
            // The cast assumes the caller passes a SchComparisonContext; any other context type
            // throws InvalidCastException at this line.
            var documentContext = ((SchComparisonContext)context).DocumentContext;
            if (documentContext != null)
            {
                var unit = documentContext.Unit;
                switch (unit)
                {
                    case TUnit.eMils:
                        // Both coordinates go through the same unit helper, so X and Y always
                        // appear in the same unit inside the braces.
                        string x = Utils.CoordToMilStr(value.X);
                        string y = Utils.CoordToMilStr(value.Y);
                        return "{X=" + x + ",Y=" + y + "}";
                    case TUnit.eMM:
                        string x2 = Utils.CoordToMMStrNoUnit(value.X, 0);
                        string y2 = Utils.CoordToMMStrNoUnit(value.Y, 0);
                        return "{X=" + x2 + ",Y=" + y2 + "}";
                }
            }

            // Reached when there is no document context or when the unit is neither mils nor
            // millimetres.
            return ToString(value);
        }
    }
}
