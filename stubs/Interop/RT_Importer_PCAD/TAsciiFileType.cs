// Stand-in for the host's interop enum RT_Importer_PCAD.TAsciiFileType.
namespace RT_Importer_PCAD
{
    public enum TAsciiFileType
    {
        PCAD_ASCII_X2PCBNETLIST
    }
}
