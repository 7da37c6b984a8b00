// Stand-in for the host's interop enum RT_PCB.TModelSource.
namespace RT_PCB
{
    // Where a 3D body's model comes from; an embedded or file model is named under several names in
    // the files, which are names of one value here.
    public enum TModelSource
    {
        Embedded,
        File,
        Undefined,
        eModelSource_Component,
        eVaultSource,
        eEmbolded = Embedded,
        eModelSource_Embedded = Embedded,
        eExternalFile = File
    }
}
