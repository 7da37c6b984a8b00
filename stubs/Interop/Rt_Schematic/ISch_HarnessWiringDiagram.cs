// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessWiringDiagram.
namespace Rt_Schematic
{
    public interface ISch_HarnessWiringDiagram : ISch_HarnessDocument
    {
    }
}
