// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessLayoutDrawing.
namespace Rt_Schematic
{
    public interface ISch_HarnessLayoutDrawing : ISch_HarnessDocument
    {
    }
}
