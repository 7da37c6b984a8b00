/*
 * Gives the leader dimension arrow styles, and Dot is zero and so the default.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public enum PcbLeaderDimensionArrowStyle
    {
        Dot,

        Arrow
    }
}
