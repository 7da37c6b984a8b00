// Stand-in for the host's interop enum RT_PCB.TDimensionUnit.
namespace RT_PCB
{
    public enum TDimensionUnit
    {
        eDimensionUnitMil,
        eDimensionUnitInch,
        eDimensionUnitMillimeter,
        eDimensionUnitCenimeter,
        eDimensionUnitDegree,
        eDimensionUnitRadian,
        eDimensionUnitAutomatic,
        eDimensionUnitMillimeters,
        eDimensionUnitInches,
        eDimensionUnitDD,
        eDimensionUnitDMS,
        eDimensionUnitRadians,
        eDimensionUnitDegrees,
        eDimRadians,
        eDegrees,
        eRadians,
        eMils,
        eInches,
        eMillimeters,
        eCentimeters,
        eAutomaticUnit
    }
}
