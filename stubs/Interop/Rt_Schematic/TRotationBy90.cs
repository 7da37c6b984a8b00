// Stand-in for the host's interop enum Rt_Schematic.TRotationBy90.
namespace Rt_Schematic
{
    public enum TRotationBy90
    {
        eRotate0,
        eRotate180,
        eRotate270,
        eRotate90
    }
}
