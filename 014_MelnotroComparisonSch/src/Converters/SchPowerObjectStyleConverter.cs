/*
 * Maps power object styles to display names: the plain styles keep their member names, while the
 * POS_GOST members lose the POS_ prefix, so POS_GOSTBar becomes GOSTBar.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchPowerObjectStyleConverter : IValueConverter<TPowerObjectStyle>
    {
        string IValueConverter<TPowerObjectStyle>.ToString(TPowerObjectStyle value, IComparisonContext context)
        {
            switch (value)
            {
                case TPowerObjectStyle.Circle:
                    return "Circle";
                case TPowerObjectStyle.Arrow:
                    return "Arrow";
                case TPowerObjectStyle.Bar:
                    return "Bar";
                case TPowerObjectStyle.Wave:
                    return "Wave";
                case TPowerObjectStyle.GndPower:
                    return "GndPower";
                case TPowerObjectStyle.GndSignal:
                    return "GndSignal";
                case TPowerObjectStyle.GndEarth:
                    return "GndEarth";
                case TPowerObjectStyle.POS_GOSTArrow:
                    return "GOSTArrow";
                case TPowerObjectStyle.POS_GOSTGndPower:
                    return "GOSTGndPower";
                case TPowerObjectStyle.POS_GOSTGndEarth:
                    return "GOSTGndEarth";
                case TPowerObjectStyle.POS_GOSTBar:
                    return "GOSTBar";
                // Any style not listed falls back to the enum's ToString, which yields the member
                // name or, for a value with no named member, its number.
                default:
                    return value.ToString();
            }
        }
    }
}
