// Stand-in for the host's interop enum RT_PCB.TModelSource.
namespace RT_PCB
{
    public enum TModelSource
    {
        Embedded,
        File,
        Undefined,
        eEmbolded,
        eExternalFile,
        eModelSource_Component,
        eModelSource_Embedded,
        eVaultSource
    }
}
