// Stand-in for the host's interop enum RT_PCB.TNormalMaskDimKind.
namespace RT_PCB
{
    public enum TNormalMaskDimKind
    {
        eMaskDimNormalVisible,
        eMaskDimMasked,
        eMaskDimDimmed
    }
}
