// Stand-in for the host's interop enum Melnotro.Dxp.PcbPanel.TClassificationField.
namespace Melnotro.Dxp.PcbPanel
{
    /// <summary>
    /// Field kinds, numbered from zero in declared order.
    /// </summary>
    public enum TClassificationField
    {
        cfToolSize,
        cfLength,
        cfHoleType,
        cfPlated,
        cfLayerPair,
        cfViaorPad,
        cfPadShape,
        cfTemplate,
        cfDescription,
        cfHoleTolerance,
        cfPTHTolerancePlus,
        cfPTHToleranceMinus,
        cfDrillType,
        cfViaStructureType,
        cfCounterHoleDepth,
        cfCounterHoleAngle,
        cfHoleCombinedTolerance
    }
}
