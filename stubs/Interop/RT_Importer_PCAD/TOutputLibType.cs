// Stand-in for the host's interop enum RT_Importer_PCAD.TOutputLibType.
namespace RT_Importer_PCAD
{
    public enum TOutputLibType
    {
        None,
        DBLib_ACCESS,
        DBLib_CSV
    }
}
