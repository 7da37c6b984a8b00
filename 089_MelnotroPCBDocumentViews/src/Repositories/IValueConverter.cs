using RT_PCB;

namespace Melnotro.PCB.DocumentViews.Repositories
{
    /// <summary>
    /// Converts lengths between the board's internal coordinates and millimetres or mils, for the
    /// length converters of the panels.
    /// </summary>
    public interface IValueConverter
    {
        string GetMeasurementUnitName(TUnit argUnit);

        double CoordToMMs(int value);

        double CoordToMils(int value);

        int MMsToCoord(double value);

        int MilsToCoord(double value);
    }
}
