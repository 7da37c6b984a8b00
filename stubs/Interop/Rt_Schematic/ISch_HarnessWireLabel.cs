// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessWireLabel.
namespace Rt_Schematic
{
    public interface ISch_HarnessWireLabel : ISch_NetLabel
    {
    }
}
