// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Helpers.MeasurementUnitsHelper: unit conversion to points (1/72 inch).
namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Helpers
{
    public static class MeasurementUnitsHelper
    {
        public static double MmsToPoints(double mms) => mms / 25.4 * 72;

        public static double MilsToPoints(double mils) => mils / 1000 * 72;
    }
}
