namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Generic footprint.
    /// </summary>
    public interface ISchGenericFootprint
    {
        /// <summary>
        /// Footprint implementation.
        /// </summary>
        Rt_Schematic.ISch_Implementation FootPrintImplementation { get; }
    }
}
