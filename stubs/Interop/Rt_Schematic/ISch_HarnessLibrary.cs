// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessLibrary.
namespace Rt_Schematic
{
    public interface ISch_HarnessLibrary : ISch_Lib
    {
    }
}
