/*
 * Supplies a single tolerance, 0.00001, for comparisons of double values.
 */
namespace RT_PolyShapeUtils_Interfaces
{
    public class Consts
    {
        public const double cEpsilon = 0.00001;
    }
}
