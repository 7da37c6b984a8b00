/*
 * Gives the report text for a line end shape, with short names for the seven listed shapes and the
 * enum's own ToString for any other value.
 */
using Rt_Schematic;
using Melnotro.Comparison.Contracts;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchLineShapeConverter : IValueConverter<TLineShape>
    {
        string IValueConverter<TLineShape>.ToString(TLineShape value, IComparisonContext context)
        {
            switch (value)
            {
                // This is not a plain prefix strip: eNoLineShape reads "None", and the two eShape
                // members lose "Shape", so eShapeCircle gives "Circle".
                case TLineShape.eNoLineShape:
                    return "None";
                case TLineShape.eArrow:
                    return "Arrow";
                case TLineShape.eSolidArrow:
                    return "SolidArrow";
                case TLineShape.eTail:
                    return "Tail";
                case TLineShape.eSolidTail:
                    return "SolidTail";
                case TLineShape.eShapeCircle:
                    return "Circle";
                case TLineShape.eShapeSquare:
                    return "Square";
                default:
                    return value.ToString();
            }
        }
    }
}
