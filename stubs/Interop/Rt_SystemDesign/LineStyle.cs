// Stand-in for the host's interop enum Rt_SystemDesign.LineStyle.
namespace Rt_SystemDesign
{
    public enum LineStyle
    {
    }
}
