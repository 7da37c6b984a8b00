// Stand-in for the host's interop enum RT_PCB.TPlaneKind.
namespace RT_PCB
{
    public enum TPlaneKind
    {
        eXYKind,
        eXZKind,
        eYZKind,
        eUVKind,
        ePlaneKind_XY,
        ePlaneKind_XZ,
        ePlaneKind_YZ,
        ePlaneKind_UV
    }
}
