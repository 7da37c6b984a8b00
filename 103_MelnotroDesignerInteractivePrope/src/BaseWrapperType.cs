namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    ///     Base presentation model wrapper type
    /// </summary>
    public enum BaseWrapperType
    {
        /// <summary>
        /// Unknown is first, so default(BaseWrapperType) is Unknown.
        /// </summary>
        Unknown,
        PcbNet,
        PcbNetWithLength,
        PcbDiffPairWithLength,
        PcbLayer,
        PcbDrillPair, // It is not possible to process PadHole1 and PadHole2 separately
        SchHarnessType,
        // Other names of the harness-type wrapper that the schematic view models ask for.
        eSchHarnessType = SchHarnessType,
        HarnessType = SchHarnessType,
        Element = SchHarnessType,
        // The routing panel's name for the layer it routes on.
        Swimlane = PcbLayer
    } ;
}
