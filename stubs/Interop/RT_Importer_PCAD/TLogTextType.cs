// Stand-in for the host's interop enum RT_Importer_PCAD.TLogTextType.
namespace RT_Importer_PCAD
{
    public enum TLogTextType
    {
    }
}
