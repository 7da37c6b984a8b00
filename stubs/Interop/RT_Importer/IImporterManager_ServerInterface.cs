// Stand-in for the host's interop interface RT_Importer.IImporterManager_ServerInterface.
namespace RT_Importer
{
    public interface IImporterManager_ServerInterface
    {
        string GetDocKindForDocument(string path);
    }
}
