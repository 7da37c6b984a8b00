/*
 * Formats an internal coordinate as text in mils or millimetres, with the unit suffix taken from
 * Consts.cUnits.
 */
using System.Globalization;

namespace Melnotro.Sch.Base.Utils;

public static class UnitConverter
{
    private static readonly string MilsUnit = Rt_Schematic.Consts.cUnits[Rt_Schematic.TUnit.eUnitMils];
    private static readonly string MmUnit = Rt_Schematic.Consts.cUnits[Rt_Schematic.TUnit.eUnitMM];

    private const double Inch2Meter = 0.0254; // m, inch in meter

    /// <summary>
    /// Ten thousand coordinate units make one mil, and one mil is 0.0254 mm. So 100000 gives 10
    /// plus the mils suffix, or 0.25 plus the millimetre suffix in metric, since millimetres keep
    /// at most two decimals and mils three.
    /// </summary>
    public static string CoordUnitToString(int coord, Rt_Schematic.TUnitSystem unit)
    {
        if (unit == Rt_Schematic.TUnitSystem.eMetric)
            return CoordToMMs(coord).ToString("0.##", CultureInfo.InvariantCulture) + MmUnit;

        return CoordToMils(coord).ToString("0.###", CultureInfo.InvariantCulture) + MilsUnit;
    }

    private static double CoordToMils(int coord)
    {
        return coord / 10_000.0;
    }

    private static double CoordToMMs(int coord)
    {
        return coord * Inch2Meter / 10_000;
    }
}
