// Stand-in for the host's interop interface RT_Importer_PCAD.IPCADImporter_AsciiFile.
namespace RT_Importer_PCAD
{
    public interface IPCADImporter_AsciiFile
    {
        TAsciiFileType Get_FileType();
    }
}
