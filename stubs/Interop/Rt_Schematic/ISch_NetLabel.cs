// Stand-in for the host's interop interface Rt_Schematic.ISch_NetLabel.
namespace Rt_Schematic
{
    public interface ISch_NetLabel : ISch_Label
    {
    }
}
