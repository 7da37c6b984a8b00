// Stand-in for the host's interop enum Rt_SystemDesign.FillStyle.
namespace Rt_SystemDesign
{
    public enum FillStyle
    {
    }
}
