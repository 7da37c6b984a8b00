namespace Melnotro.Sch.DataModel.Utils
{
    /// <summary>
    /// Schematic line widths in internal units, indexed by line size: smallest, small, medium,
    /// large.
    /// </summary>
    internal static class RtSchematicExt
    {
        public static readonly int[] LineWidthArray = { 0, 100000, 300000, 500000 };

        public static readonly int[] BusLineWidthArray = { 400000, 600000, 800000, 900000 };
    }
}
