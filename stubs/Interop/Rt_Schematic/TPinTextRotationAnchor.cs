// Stand-in for the host's interop enum Rt_Schematic.TPinTextRotationAnchor.
namespace Rt_Schematic
{
    public enum TPinTextRotationAnchor
    {
        ptra_Pin,
        ptra_Component,
        Pin = ptra_Pin
    }
}
