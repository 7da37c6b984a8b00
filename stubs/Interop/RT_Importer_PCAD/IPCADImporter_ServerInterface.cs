// Stand-in for the host's interop interface RT_Importer_PCAD.IPCADImporter_ServerInterface.
namespace RT_Importer_PCAD
{
    public interface IPCADImporter_ServerInterface
    {
        IPCADImporter_AsciiFile ConstructAsciiFile(string path);
        void DestroyAsciiFile(ref IPCADImporter_AsciiFile asciiFile);
    }
}
