// Stand-in for the host's interop enum Rt_Util.TPaintScaleMode.
namespace Rt_Util
{
    public enum TPaintScaleMode
    {
        ePaintScaleMode_UseFixedScale
    }
}
