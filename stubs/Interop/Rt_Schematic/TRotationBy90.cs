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
        sr0 = eRotate0,
        bRotate0 = eRotate0,
        bRotate90 = eRotate90,
        bRotate180 = eRotate180,
        bRotate270 = eRotate270,
        rBy90None = eRotate0,
        rBy90One = eRotate90,
        rBy90Two = eRotate180,
        rBy90Three = eRotate270,
        r0 = eRotate0,
        r90 = eRotate90,
        r180 = eRotate180,
        r270 = eRotate270
    }
}
