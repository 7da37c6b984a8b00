namespace Melnotro.Ansys.Exporter
{
    /// <summary>
    /// The unit in which coordinates and sizes are written to the EDB.
    /// </summary>
    public enum LengthUnit
    {
        Mils,
        Millimeters
    }
}
