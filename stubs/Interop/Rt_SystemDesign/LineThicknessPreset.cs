// Stand-in for the host's interop class Rt_SystemDesign.LineThicknessPreset.
namespace Rt_SystemDesign
{
    public class LineThicknessPreset
    {
    }
}
