// Stand-in for the host's interop enum Rt_Util.TStringToArrayOption.
namespace Rt_Util
{
    public enum TStringToArrayOption
    {
    }
}
