/*
 * Turns a port arrow style into a short display name by dropping the PAS_ prefix; values outside
 * the listed cases fall back to the enum's own ToString, so new members still produce text.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchPortArrowStyleConverter : IValueConverter<TPortArrowStyle>
    {
        string IValueConverter<TPortArrowStyle>.ToString(TPortArrowStyle value, IComparisonContext context)
        {
            switch (value)
            {
                case TPortArrowStyle.PAS_None:
                    return "None";
                case TPortArrowStyle.PAS_Left:
                    return "Left";
                case TPortArrowStyle.PAS_Right:
                    return "Right";
                case TPortArrowStyle.PAS_LeftRight:
                    return "LeftRight";
                case TPortArrowStyle.PAS_NoneVertical:
                    return "NoneVertical";
                case TPortArrowStyle.PAS_Top:
                    return "Top";
                // PAS_Buttom and PAS_TopButtom map to Bottom and TopBottom in the displayed text.
                case TPortArrowStyle.PAS_Buttom:
                    return "Bottom";
                case TPortArrowStyle.PAS_TopButtom:
                    return "TopBottom";
                default:
                    return value.ToString();
            }
        }
    }
}
