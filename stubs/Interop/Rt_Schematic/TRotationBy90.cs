// Stand-in for the host's interop enum Rt_Schematic.TRotationBy90.
namespace Rt_Schematic
{
    // Quarter turns in order 0..3: callers add and wrap them (057 EnumsExtensions).
    public enum TRotationBy90
    {
        eRotate0,
        eRotate90,
        eRotate180,
        eRotate270,
        eRotate0Degrees = eRotate0,
        eRotate90Degrees = eRotate90,
        eRotate270Degrees = eRotate270,
        Rot0 = eRotate0,
        Rot90 = eRotate90,
        Rot180 = eRotate180,
        Rot270 = eRotate270,
        sr0 = eRotate0
    }
}
