// Stand-in for the host's interop enum RT_IntegratedLibrary.TModelEditContext.
namespace RT_IntegratedLibrary
{
    public enum TModelEditContext
    {
        eModelEditContext_Schematic,
        eModelEditContext_SchLib,
        eModelEditContext_IntLib
    }
}
